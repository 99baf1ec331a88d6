// A plain stand-in for the program that hosts the Unity engine: it runs frames, holds buttons, keeps the GUI's text and builds levels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		public static List<GameObject> scene = new List<GameObject>();
		public static HashSet<string> held = new HashSet<string>(), clicked = new HashSet<string>();
		public static Dictionary<string, string> typed = new Dictionary<string, string>();
		public static List<string> gui = new List<string>();
		public static Dictionary<int, Action> levels = new Dictionary<int, Action>();
		internal static HashSet<string> down = new HashSet<string>();
		internal static List<GameObject> dead = new List<GameObject>();
		static HashSet<string> before = new HashSet<string>();
		static List<(MonoBehaviour b, IEnumerator e, float until)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static double now;

		public static void Frame (float seconds) {
			Time.time = (float)(now += seconds);
			down = new HashSet<string>(held.Except(before));
			before = new HashSet<string>(held);
			// Due coroutines resume here, ahead of Start and Update, whereas Unity resumes
			// WaitForSeconds coroutines after Update.
			foreach (var c in coroutines.ToArray())
				if (Time.time >= c.until) {
					coroutines.Remove(c);
					run(c.b, c.e);
				}
			foreach (var b in behaviours(null).Where(b => b.enabled && !b.started)) {
				b.started = true;
				call(b, "Start");
			}
			physics(seconds);
			foreach (var b in behaviours(null).Where(b => b.enabled && b.started))
				call(b, "Update");
			gui.Clear();
			// OnGUI runs once per frame here, whereas Unity may call it several times per frame,
			// once per GUI event.
			foreach (var b in behaviours(null).Where(b => b.enabled && b.started))
				call(b, "OnGUI");
			typed.Clear();
			clicked.Clear();
			dead.ForEach(Remove);
			dead.Clear();
			coroutines.RemoveAll(c => !scene.Contains(c.b.gameObject));
		}

		public static void Send (GameObject g, string message, params object[] args) {
			foreach (var b in behaviours(g))
				call(b, message, args);
		}

		public static void Remove (GameObject g) {
			scene.Remove(g);
			foreach (var c in g.transform.children)
				Remove(c.gameObject);
		}

		public static void Clear () {
			scene.Clear();
			dead.Clear();
			coroutines.Clear();
			touching.Clear();
		}

		static MonoBehaviour[] behaviours (GameObject g) =>
			(g == null ? scene.ToArray() : new[] { g }).SelectMany(o => o.comps.OfType<MonoBehaviour>()).ToArray();

		internal static object call (MonoBehaviour b, string name, params object[] args) {
			for (var t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
				var m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
				if (m != null)
					return m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			return null;
		}

		internal static void run (MonoBehaviour b, IEnumerator e) {
			if (e.MoveNext())
				coroutines.Add((b, e, Time.time + ((e.Current as WaitForSeconds)?.seconds ?? 0)));
		}

		static void physics (float seconds) {
			// Bodies move by their velocity alone, whereas Unity's Rigidbody also falls under
			// gravity by default.
			foreach (var r in scene.Select(g => g.GetComponent<Rigidbody>()).Where(r => r != null))
				r.transform.position += r.velocity * seconds;
			var colliders = scene.Select(g => g.GetComponent<Collider>()).Where(c => c != null && c.enabled).ToArray();
			for (int i = 0; i < colliders.Length; i++)
				for (int j = i + 1; j < colliders.Length; j++) {
					Collider a = colliders[i], b = colliders[j];
					bool moving = a is CharacterController || b is CharacterController || a.rigidbody != null || b.rigidbody != null;
					// Each collider counts as a sphere of its radius, unlike Unity's shaped
					// colliders.
					if (!moving || Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
						touching.Remove((a, b));
					else if (touching.Add((a, b))) {
						var trigger = a.isTrigger || b.isTrigger;
						object other (Collider c) => trigger ? c : new Collision { collider = c };
						Send(a.gameObject, trigger ? "OnTriggerEnter" : "OnCollisionEnter", other(b));
						Send(b.gameObject, trigger ? "OnTriggerEnter" : "OnCollisionEnter", other(a));
					}
				}
		}
	}
}
