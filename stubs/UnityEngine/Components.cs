// Plain stand-in for the Unity engine: the built-in components and assets that the scripts use. No rendering, no sound.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum DepthTextureMode { None, Depth }

	public class Camera : Component {
		const float pixelsPerUnit = 40;
		public DepthTextureMode depthTextureMode;

		public static Camera main {
			// Takes the first object with any Camera and ignores tags, unlike Unity's Camera.main,
			// which wants the MainCamera tag.
			get { return (Camera)Engine.objects.Select(o => o.GetComponent("Camera")).FirstOrDefault(c => c); }
		}

		// A plain linear mapping: the camera's x and y are at the screen's centre.
		public Vector3 WorldToScreenPoint(Vector3 position){
			Vector3 d = position - transform.position;
			return new Vector3(Screen.width / 2 + d.x * pixelsPerUnit, Screen.height / 2 + d.y * pixelsPerUnit, d.z);
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
	}

	// A sphere, as Unity's SphereCollider.
	public class Collider : Component {
		public Vector3 center;
		public float radius = 0.5f;

		internal bool Overlaps(Collider other){
			return (WorldCenter() - other.WorldCenter()).magnitude < WorldRadius() + other.WorldRadius();
		}

		Vector3 WorldCenter(){
			Vector3 s = transform.localScale;
			return transform.position + transform.rotation * new Vector3(center.x * s.x, center.y * s.y, center.z * s.z);
		}

		float WorldRadius(){
			Vector3 s = transform.localScale;
			return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
		}
	}

	public class Animator : Component {
		public string state;

		public void CrossFade(string stateName, float transitionDuration){
			// Switches at once and ignores transitionDuration, unlike Unity, which blends over
			// that time.
			state = stateName;
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public static List<string> played = new List<string>();
		public AudioClip clip;

		public void Play(){
			played.Add(clip.name);
		}
	}

	public class GUIText : Component {
		public string text;
		public int fontSize;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds){
			this.seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type type;

		public RequireComponent(Type type){
			this.type = type;
		}
	}
}
