// Plain stand-in for the Unity engine: time, screen, input, levels and the frame loop that the host calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Time {
		public static float time, deltaTime;
	}

	public static class Screen {
		public static int width, height;
	}

	public enum KeyCode { Tab = 9, Escape = 27 }

	// The host sets what is down for the next frame; the frame clears it.
	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseDown, mouseUp;
		public static KeyCode key;

		public static bool GetMouseButtonDown(int button){ return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button){ return button == 0 && mouseUp; }
		public static bool GetKeyDown(KeyCode code){ return key == code; }
	}

	public static class Application {
		internal static string levelToLoad;
		public static string loadedLevelName { get; internal set; }
		public static bool quit { get; internal set; }

		public static void LoadLevel(string name){
			levelToLoad = name;
		}

		public static void Quit(){
			quit = true;
		}
	}

	public static class Engine {
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> doomed = new List<GameObject>();
		static List<(MonoBehaviour owner, IEnumerator routine, float resumeAt)> _routines = new List<(MonoBehaviour, IEnumerator, float)>();
		static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();
		static Action<string> _buildLevel;

		// Starts afresh: no objects, time 0, then the host's builder makes the first level.
		public static void Boot(Action<string> buildLevel, string level){
			objects.Clear();
			doomed.Clear();
			_routines.Clear();
			_touching.Clear();
			Time.time = 0;
			Application.quit = false;
			Application.levelToLoad = null;
			_buildLevel = buildLevel;
			Load(level);
		}

		public static void Frame(float step){
			Time.deltaTime = step;
			Time.time += step;
			List<MonoBehaviour> behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			foreach(MonoBehaviour behaviour in behaviours.Where(b => !b.started)){
				behaviour.started = true;
				behaviour.Call("Start");
			}
			foreach(MonoBehaviour behaviour in behaviours){
				behaviour.Call("Update");
			}
			foreach(var waiting in _routines.ToList()){
				if(Time.time >= waiting.resumeAt && _routines.Remove(waiting)){
					Run(waiting.owner, waiting.routine);
				}
			}
			foreach(GameObject o in objects){
				Rigidbody body = (Rigidbody)o.GetComponent("Rigidbody");
				if(body){
					// Velocity alone moves a body, with no gravity or drag, unlike Unity's
					// Rigidbody, which uses gravity by default.
					o.transform.position += body.velocity * step;
				}
			}
			List<Collider> colliders = objects.Select(o => (Collider)o.GetComponent("Collider")).Where(c => c).ToList();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			foreach(Collider a in colliders){
				foreach(Collider b in colliders){
					if(a != b && a.Overlaps(b)){
						if(_touching.Add((a, b))){
							entered.Add((a, b));
						}
					}else{
						_touching.Remove((a, b));
					}
				}
			}
			foreach((Collider a, Collider b) in entered){
				// Every overlapping pair of colliders gets OnTriggerEnter, in both directions,
				// with no trigger flag or Rigidbody needed. Unity needs one of the pair to be a
				// trigger and a Rigidbody on at least one.
				a.SendMessage("OnTriggerEnter", b);
			}
			Kill(doomed.SelectMany(o => Tree(o.transform)).Distinct().ToList());
			doomed.Clear();
			if(Application.levelToLoad != null){
				string level = Application.levelToLoad;
				Application.levelToLoad = null;
				Load(level);
			}
			Input.mouseDown = Input.mouseUp = false;
			Input.key = default;
		}

		internal static void Run(MonoBehaviour owner, IEnumerator routine){
			if(routine.MoveNext()){
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				_routines.Add((owner, routine, Time.time + (wait == null ? 0 : wait.seconds)));
			}
		}

		static IEnumerable<GameObject> Tree(Transform t){
			return t.children.SelectMany(Tree).Prepend(t.gameObject);
		}

		static void Load(string level){
			Kill(objects.Where(o => !o.transform.root.gameObject.kept).ToList());
			Application.loadedLevelName = level;
			_buildLevel(level);
		}

		// Gone at once for everyone, then each hears OnDestroy.
		static void Kill(List<GameObject> victims){
			victims.RemoveAll(o => o.destroyed);
			foreach(GameObject o in victims){
				o.destroyed = true;
				o.components.ForEach(c => c.destroyed = true);
				objects.Remove(o);
			}
			_routines.RemoveAll(waiting => !waiting.owner);
			foreach(GameObject o in victims){
				o.SendMessage("OnDestroy");
			}
		}
	}
}
