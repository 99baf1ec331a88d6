// A plain stand-in for the Unity engine: only the members the scripts call, doing their work in this process.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Only GameObjects can be destroyed here: passing a component makes the cast throw, while
		/// Unity's Destroy also removes single components.
		/// </summary>
		public static void Destroy (Object obj) {
			Host.dead.Add((GameObject)obj);
		}

		/// <summary>
		/// The copy keeps the original name, whereas Unity appends "(Clone)".
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object>();
			var g = ((GameObject)original).copy(map);
			foreach (var c in map.Values.OfType<Component>())
				for (var t = c.GetType(); t != typeof(object); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						if (f.GetValue(c) is Object o && map.ContainsKey(o))
							f.SetValue(c, map[o]);
			g.transform.position = position;
			g.transform.rotation = rotation;
			return g;
		}
	}

	public class GameObject : Object {
		internal List<Component> comps = new List<Component>();
		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Host.scene.Add(this);
		}

		/// <summary>
		/// RequireComponent is ignored here, so no required component is added, unlike in Unity.
		/// </summary>
		public T AddComponent<T> () where T : Component, new() {
			var c = new T { gameObject = this };
			comps.Add(c);
			return c;
		}

		public T GetComponent<T> () where T : Component => comps.OfType<T>().FirstOrDefault();

		public T GetComponentInChildren<T> () where T : Component =>
			GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

		internal GameObject copy (Dictionary<Object, Object> map) {
			var g = new GameObject(name);
			map[this] = g;
			map[transform] = g.transform;
			g.transform.local = transform.local;
			g.transform.turn = transform.turn;
			foreach (var c in comps.Where(c => c != transform)) {
				var n = c.clone();
				g.comps.Add(n);
				map[c] = n;
			}
			foreach (var t in transform.children) {
				var k = t.gameObject.copy(map).transform;
				k.p = g.transform;
				g.transform.children.Add(k);
			}
			return g;
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
		public Animation animation => GetComponent<Animation>();
		public NetworkView networkView => GetComponent<NetworkView>();

		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T>();

		public T GetComponentInChildren<T> () where T : Component => gameObject.GetComponentInChildren<T>();

		internal Component clone () => (Component)MemberwiseClone();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void StartCoroutine (string methodName) {
			Host.run(this, (IEnumerator)Host.call(this, methodName));
		}
	}

	public class Transform : Component {
		internal Transform p;
		internal List<Transform> children = new List<Transform>();
		internal Vector3 local;
		internal N.Quaternion turn = N.Quaternion.Identity;
		N.Quaternion world => p == null ? turn : p.world * turn;

		public Transform parent {
			get => p;
			set {
				var (at, r) = (position, rotation);
				p?.children.Remove(this);
				p = value;
				p?.children.Add(this);
				position = at;
				rotation = r;
			}
		}

		public Vector3 position {
			get => p == null ? local : p.position + Vector3.of(N.Vector3.Transform(local.n, p.world));
			set => local = p == null ? value : Vector3.of(N.Vector3.Transform((value - p.position).n, N.Quaternion.Inverse(p.world)));
		}

		public Quaternion rotation {
			get => new Quaternion { q = world };
			set => turn = p == null ? value.q : N.Quaternion.Inverse(p.world) * value.q;
		}

		public Vector3 eulerAngles {
			get => rotation.eulerAngles;
			set => rotation = new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(value.y * MathF.PI / 180, value.x * MathF.PI / 180, value.z * MathF.PI / 180) };
		}

		/// <summary>
		/// Only a direct child's exact name matches here, whereas Unity's Find also takes
		/// slash-separated paths.
		/// </summary>
		public Transform Find (string name) => children.FirstOrDefault(c => c.gameObject.name == name);

		public void LookAt (Transform target) {
			var d = target.position - position;
			eulerAngles = new Vector3(Quaternion.degrees(MathF.Atan2(-d.y, MathF.Sqrt(d.x * d.x + d.z * d.z))), Quaternion.degrees(MathF.Atan2(d.x, d.z)), 0);
		}

		public Vector3 InverseTransformPoint (Vector3 position) =>
			Vector3.of(N.Vector3.Transform((position - this.position).n, N.Quaternion.Inverse(world)));
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 forward => new Vector3(0, 0, 1);
		internal N.Vector3 n => new N.Vector3(x, y, z);
		internal static Vector3 of (N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
		public static Vector3 operator + (Vector3 a, Vector3 b) => of(a.n + b.n);
		public static Vector3 operator - (Vector3 a, Vector3 b) => of(a.n - b.n);
		public static Vector3 operator * (Vector3 a, float d) => of(a.n * d);
		public static float Distance (Vector3 a, Vector3 b) => (a - b).n.Length();
		public override string ToString () => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Quaternion {
		internal N.Quaternion q;

		internal static float degrees (float a) => (a * 180 / MathF.PI + 360) % 360;

		public Vector3 eulerAngles {
			get {
				N.Vector3 f = N.Vector3.Transform(N.Vector3.UnitZ, q), r = N.Vector3.Transform(N.Vector3.UnitX, q), u = N.Vector3.Transform(N.Vector3.UnitY, q);
				return new Vector3(degrees(MathF.Asin(Math.Clamp(-f.Y, -1, 1))), degrees(MathF.Atan2(f.X, f.Z)), degrees(MathF.Atan2(r.Y, u.Y)));
			}
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Mathf {
		public static int CeilToInt (float f) => (int)MathF.Ceiling(f);
	}

	public static class Random {
		static System.Random r = new System.Random();
		public static int Range (int min, int max) => r.Next(min, max);
	}

	public static class Screen {
		/// <summary>
		/// The screen size is fixed here, whereas Unity reports the real screen.
		/// </summary>
		public const int width = 640, height = 480;
	}

	public static class Time {
		public static float time;
	}

	public static class Debug {
		public static void Log (object message) => Console.WriteLine(message);
		public static void LogError (object message) => Console.WriteLine(message);
	}

	public static class Gizmos {
		/// <summary>
		/// The icon's name and position are printed instead of drawn, whereas Unity draws the icon
		/// in the Scene view.
		/// </summary>
		public static void DrawIcon (Vector3 center, string name) => Console.WriteLine(name + " " + center);
	}

	public class RPCAttribute : Attribute { }

	public class RequireComponentAttribute : Attribute {
		public RequireComponentAttribute (Type requiredComponent) { }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer { }

	public class Material : Object {
		Dictionary<string, Vector2> scale = new Dictionary<string, Vector2>(), offset = new Dictionary<string, Vector2>();
		public Vector2 GetTextureScale (string propertyName) => scale.GetValueOrDefault(propertyName, new Vector2(1, 1));
		public void SetTextureScale (string propertyName, Vector2 value) => scale[propertyName] = value;
		public Vector2 GetTextureOffset (string propertyName) => offset.GetValueOrDefault(propertyName);
		public void SetTextureOffset (string propertyName, Vector2 value) => offset[propertyName] = value;
	}

	public class Animation : Behaviour {
		public string playing;
		public void Play (string animation) => playing = animation;
		/// <summary>
		/// This stays true for the last played name until the next Play, whereas Unity's IsPlaying
		/// turns false once a non-looping clip finishes.
		/// </summary>
		public bool IsPlaying (string name) => playing == name;
	}

	public class AudioSource : Behaviour {
		public bool mute;
	}

	public class Texture : Object {
		public int width, height;
	}

	public class Texture2D : Texture {
		public Texture2D (int width, int height) {
			this.width = width;
			this.height = height;
		}
	}

	public class GUISkin : Object { }

	public class Camera : Behaviour {
		public static Camera mainCamera;
	}

	public class BitStream {
		public bool isWriting = true;
		List<object> values = new List<object>();
		int read;

		void serialize<T> (ref T value) {
			if (isWriting)
				values.Add(value);
			else
				value = (T)values[read++];
		}

		public void Serialize (ref Vector3 value) => serialize(ref value);
		public void Serialize (ref float value) => serialize(ref value);
		public void Serialize (ref int value) => serialize(ref value);
	}

	public struct NetworkMessageInfo { }

	public class Rigidbody : Component {
		public float mass = 1;
		public Vector3 velocity;

		/// <summary>
		/// The velocity changes at the call by one 0.02-second step of force over mass, whereas
		/// Unity applies the force during the next physics step.
		/// </summary>
		public void AddRelativeForce (Vector3 force) {
			velocity += Vector3.of(N.Vector3.Transform(force.n, transform.rotation.q)) * (0.02f / mass);
		}
	}

	public class Collider : Component {
		public bool enabled = true, isTrigger;
		public float radius = 0.5f;
	}

	public class CharacterController : Collider { }

	public class Collision {
		public Collider collider;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Input {
		public static bool GetButton (string buttonName) => Host.held.Contains(buttonName);
		public static bool GetButtonDown (string buttonName) => Host.down.Contains(buttonName);
	}

	public static class GUI {
		public static GUISkin skin;
		public static void Label (Rect position, string text) => Host.gui.Add(text);
		public static void DrawTexture (Rect position, Texture image) => Host.gui.Add(image.name);
	}

	public static class GUILayout {
		static string label;
		public static void BeginArea (Rect screenRect) { }
		public static void EndArea () { }
		public static void BeginVertical () { }
		public static void EndVertical () { }
		public static void BeginHorizontal () { }
		public static void EndHorizontal () { }
		public static void Label (string text) => Host.gui.Add(label = text);

		/// <summary>
		/// The text comes from Host.typed under the last Label's text and is taken once, in place
		/// of keyboard editing.
		/// </summary>
		public static string TextField (string text) {
			if (Host.typed.Remove(label, out var typed))
				text = typed;
			Host.gui.Add("[" + text + "]");
			return text;
		}

		public static bool Button (string text) {
			Host.gui.Add("<" + text + ">");
			return Host.clicked.Remove(text);
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, string> prefs = new Dictionary<string, string>();
		/// <summary>
		/// Values are kept in memory for this process only, whereas Unity saves them between runs.
		/// </summary>
		public static string GetString (string key) => prefs.GetValueOrDefault(key, "");
		public static void SetString (string key, string value) => prefs[key] = value;
	}

	public static class Application {
		public static int loadedLevel;

		public static void LoadLevel (int index) {
			loadedLevel = index;
			Host.Clear();
			Host.levels[index]();
		}
	}
}
