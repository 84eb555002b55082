// Plain stand-in for the Unity engine: objects, components and the messages between them. No rendering, no sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o){
			return o != null && !o.destroyed;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation){
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			GameObject copy = new GameObject(source.name + "(Clone)");
			// Copies only this object's own components, shallowly, and no children, unlike Unity,
			// which clones the whole hierarchy. Skip(1) passes over the Transform, as the new
			// object already has one.
			foreach(Component c in source.components.Skip(1)){
				Component clone = (Component)c.MemberwiseClone();
				clone.gameObject = copy;
				if(clone is MonoBehaviour behaviour){
					behaviour.started = false;
				}
				copy.components.Add(clone);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return original is GameObject ? copy : copy.transform;
		}

		public static void Destroy(Object obj){
			// Takes only a GameObject, so a component fails the cast, unlike Unity, where Destroy
			// removes just that component.
			Engine.doomed.Add((GameObject)obj);
		}

		public static void DontDestroyOnLoad(Object target){
			((GameObject)target).kept = true;
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool kept;
		public Transform transform;

		public GameObject(string name){
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			Engine.objects.Add(this);
		}

		public Component GetComponent(string type){
			return components.Find(c => c.GetType().Name == type);
		}

		public Component AddComponent(string type){
			return AddComponent(AppDomain.CurrentDomain.GetAssemblies()
				.Select(a => a.GetType(type) ?? a.GetType("UnityEngine." + type))
				.First(t => t != null && t.IsSubclassOf(typeof(Component))));
		}

		Component AddComponent(Type type){
			foreach(RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true)){
				if(!components.Exists(c => c.GetType() == required.type)){
					AddComponent(required.type);
				}
			}
			Component added = (Component)Activator.CreateInstance(type);
			added.gameObject = this;
			components.Add(added);
			return added;
		}

		public void SendMessage(string methodName, object value = null){
			foreach(MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()){
				behaviour.Call(methodName, value);
			}
		}

		public static GameObject Find(string name){
			return Engine.objects.Find(o => o.name == name && o);
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return (Rigidbody)GetComponent("Rigidbody"); } }
		public Camera camera { get { return (Camera)GetComponent("Camera"); } }

		public Component GetComponent(string type){
			return gameObject.GetComponent(type);
		}

		public void SendMessage(string methodName, object value = null){
			gameObject.SendMessage(methodName, value);
		}
	}

	public class MonoBehaviour : Component {
		internal bool started;

		internal void Call(string methodName, object value = null){
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if(method != null){
				object result = method.Invoke(this, method.GetParameters().Length == 0 ? null : new[]{ value });
				if(result is IEnumerator routine){
					Engine.Run(this, routine);
				}
			}
		}
	}

	public class Transform : Component {
		Transform _parent;
		Vector3 _localPosition;
		internal List<Transform> children = new List<Transform>();
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent {
			get { return _parent; }
			set { _parent = value; value.children.Add(this); }
		}

		public Vector3 position {
			// Adds the parents' offsets only and ignores their rotation and scale, unlike Unity.
			get { return _parent == null ? _localPosition : _parent.position + _localPosition; }
			set { _localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Transform root {
			get { return _parent == null ? this : _parent.root; }
		}

		public Transform Find(string path){
			return path.Split('/').Aggregate(this, (found, part) => found == null ? null : found.children.Find(c => c.gameObject.name == part));
		}

		public void LookAt(Vector3 target){
			Vector3 d = target - position;
			float toDegrees = 180 / Mathf.PI;
			rotation = Quaternion.Euler(new Vector3(-(float)Math.Asin(d.y / d.magnitude) * toDegrees, (float)Math.Atan2(d.x, d.z) * toDegrees, 0));
		}

		public void Rotate(Vector3 eulerAngles){
			rotation = rotation * Quaternion.Euler(eulerAngles);
		}
	}
}
