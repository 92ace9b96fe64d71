// A plain stand-in for the Unity engine, which is a whole engine and can't be had here. It holds only the
// members that the project's scripts call, each doing what the scripts rely on, and one call of its own,
// Host.RunFrame, that runs a frame as Unity's player loop does. There is no renderer, sound device or touch
// screen: meshes keep what is assigned, a sound is written to the console, and the code that plays the
// device sets the touches of the next frame (Input.touches). A prefab is an inactive object of the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using BigGustave;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { Escape }
	public enum TextureFormat { RGB24, ARGB32 }

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 back { get { return new Vector3(0, 0, -1); } }
		public float this[int axis] { get { return axis == 0 ? x : axis == 1 ? y : z; } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Bounds
	{
		public Vector3 min, max;
		public bool Intersects(Bounds other)
		{
			return min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y
				&& min.z <= other.max.z && max.z >= other.min.z;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int value) { return Math.Abs(value); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}

	public static class Input
	{
		// The touch screen: whoever plays the device sets the touches of the next frame.
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		// A touch device has no keyboard.
		public static bool GetKeyDown(KeyCode key) { return false; }
	}

	public class Object
	{
		public virtual string name { get; set; }

		// Frees an asset's native memory; the stand-in's textures hold only managed memory, so nothing is left to free.
		public static void Destroy(Object obj) { }

		// Clones a game object with its components, copying their public fields as Unity copies a prefab's
		// serialized ones; the clone is active.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			GameObject clone = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
			clone.transform.localScale = source.transform.localScale;
			clone.transform.position = position;
			foreach (Component component in source.components)
			{
				Component copy = (Component)Activator.CreateInstance(component.GetType());
				foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					field.SetValue(copy, field.GetValue(component));
				clone.attach(copy);
			}
			return clone;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform { gameObject = this };
			Host.objects.Add(this);
		}

		public void SetActive(bool value) { activeSelf = value; }

		public static GameObject Find(string name)
		{
			return Host.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
		}

		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			attach(component);
			return component;
		}

		internal void attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
		}

		public void SendMessage(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			send(methodName, new object[0], options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			send(methodName, new[] { value }, options);
		}

		// Calls the method of that name, private ones included, on every component: with the value where it
		// takes one, or else with no argument.
		private void send(string methodName, object[] args, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component component in components.ToArray())
			{
				MethodInfo[] methods = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(m => m.Name == methodName).ToArray();
				MethodInfo method = methods.FirstOrDefault(m => args.Length == 1 && m.GetParameters().Length == 1
					&& (args[0] == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(args[0])));
				if (method == null)
					method = methods.FirstOrDefault(m => m.GetParameters().Length == 0);
				if (method == null)
					continue;
				received = true;
				method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				throw new MissingMethodException("SendMessage " + methodName + " has no receiver on " + name + "!");
		}
	}

	public class Component : Object
	{
		internal bool awake, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	// Position and local position are one here: the scripts use no parent.
	public class Transform : Component
	{
		public Vector3 localPosition { get; set; }
		public Vector3 position { get { return localPosition; } set { localPosition = value; } }
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);
	}

	public class MonoBehaviour : Component
	{
		public void StartCoroutine(string methodName)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			Host.step((IEnumerator)method.Invoke(this, null));
		}
	}

	public class WaitForEndOfFrame { }

	public class Camera : Component
	{
		public bool orthographic = true;
		public float orthographicSize = 5;
		public float nearClipPlane = 0.3f;

		public static Camera main
		{
			get { return Host.active<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera"); }
		}

		// The game's camera is orthographic, and so is this one's projection.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float height = orthographicSize * 2, width = height * Screen.width / Screen.height;
			Vector3 centre = transform.position;
			return new Vector3(centre.x + (position.x / Screen.width - 0.5f) * width,
			                   centre.y + (position.y / Screen.height - 0.5f) * height, centre.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float height = orthographicSize * 2, width = height * Screen.width / Screen.height;
			Vector3 centre = transform.position;
			return new Vector3(((position.x - centre.x) / width + 0.5f) * Screen.width,
			                   ((position.y - centre.y) / height + 0.5f) * Screen.height, position.z - centre.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), new Vector3(0, 0, 1));
		}
	}

	public class Collider : Component { }

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = new Vector3(1, 1, 1);

		public Bounds bounds
		{
			get
			{
				Vector3 scale = transform.localScale;
				Vector3 middle = transform.position + new Vector3(center.x * scale.x, center.y * scale.y, center.z * scale.z);
				Vector3 half = new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), Math.Abs(size.z * scale.z)) * 0.5f;
				return new Bounds { min = middle - half, max = middle + half };
			}
		}
	}

	public static class Physics
	{
		// The nearest box collider on the ray within the distance whose layer is in the mask.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float nearest = distance;
			foreach (BoxCollider box in Host.active<BoxCollider>())
			{
				if ((layerMask & (1 << box.gameObject.layer)) == 0)
					continue;
				Bounds bounds = box.bounds;
				float enter = 0, leave = nearest;
				for (int axis = 0; axis < 3 && enter <= leave; axis++)
				{
					float origin = ray.origin[axis], direction = ray.direction[axis];
					if (direction == 0)
					{
						if (origin < bounds.min[axis] || origin > bounds.max[axis])
							enter = float.MaxValue;
						continue;
					}
					float t1 = (bounds.min[axis] - origin) / direction, t2 = (bounds.max[axis] - origin) / direction;
					enter = Math.Max(enter, Math.Min(t1, t2));
					leave = Math.Min(leave, Math.Max(t1, t2));
				}
				if (enter > leave || (hitInfo.collider != null && enter >= nearest))
					continue;
				nearest = enter;
				hitInfo = new RaycastHit { collider = box, distance = enter, point = ray.origin + ray.direction * enter };
			}
			return hitInfo.collider != null;
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; }
		public int[] triangles { get; set; }
		public Vector3[] normals { get; set; }
		public Vector2[] uv { get; set; }

		public void Clear()
		{
			vertices = null;
			triangles = null;
			normals = null;
			uv = null;
		}
	}

	public class MeshFilter : Component
	{
		private Mesh _mesh;
		public Mesh mesh { get { return _mesh ?? (_mesh = new Mesh()); } set { _mesh = value; } }
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		// BGRA, 4 bytes a pixel; blank, as there is no renderer to draw into it.
		private readonly byte[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 4];
		}

		// The screen is blank: no renderer draws it, so the buffer read from it stays blank.
		public void ReadPixels(Rect source, int destX, int destY) { }

		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			return PngBuilder.FromBgra32Pixels(pixels, width, height, false).Save();
		}
	}

	// Kept in a file beside the program, so that what is saved survives a restart.
	public static class PlayerPrefs
	{
		private static string file { get { return Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json"); } }

		private static Dictionary<string, string> load()
		{
			return File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
		}

		private static void set(string key, string value)
		{
			Dictionary<string, string> prefs = load();
			prefs[key] = value;
			File.WriteAllText(file, JsonSerializer.Serialize(prefs));
		}

		private static string get(string key, string kind)
		{
			string value;
			return load().TryGetValue(key, out value) && value.StartsWith(kind) ? value.Substring(kind.Length) : null;
		}

		public static int GetInt(string key, int defaultValue = 0) { string value = get(key, "i:"); return value == null ? defaultValue : int.Parse(value); }
		public static void SetInt(string key, int value) { set(key, "i:" + value); }
		public static string GetString(string key, string defaultValue = "") { return get(key, "s:") ?? defaultValue; }
		public static void SetString(string key, string value) { set(key, "s:" + value); }
		public static bool HasKey(string key) { return load().ContainsKey(key); }
		public static void DeleteAll() { File.Delete(file); }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		// There is no sound device: the clip's name is written instead.
		public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound: " + clip.name); }
	}

	// Loads from the Resources folder beside the program: sound files as clips, other files as text.
	public static class Resources
	{
		public static Object Load(string path)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
			if (file == null)
				return null;
			if (new[] { ".wav", ".ogg", ".mp3" }.Contains(Path.GetExtension(file).ToLowerInvariant()))
				return new AudioClip { name = Path.GetFileName(path) };
			return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}
	}

	public class WWWForm
	{
		// What was added, kept for whoever receives the form.
		public readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		public readonly Dictionary<string, KeyValuePair<string, byte[]>> binaryData = new Dictionary<string, KeyValuePair<string, byte[]>>();

		public void AddField(string fieldName, string value) { fields[fieldName] = value; }

		public void AddBinaryData(string fieldName, byte[] contents, string fileName)
		{
			binaryData[fieldName] = new KeyValuePair<string, byte[]>(fileName, contents);
		}
	}

	// The stand-in's own: the scene, and the frame that Unity's player loop would run.
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		private static List<IEnumerator> endOfFrame = new List<IEnumerator>();
		private static HashSet<Tuple<BoxCollider, BoxCollider>> overlapping = new HashSet<Tuple<BoxCollider, BoxCollider>>();

		// Empties the scene, as a new start of the program does.
		public static void Reset()
		{
			objects.Clear();
			endOfFrame.Clear();
			overlapping.Clear();
			Input.touches = new Touch[0];
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
		}

		// Awake once for each component not yet awake, then Start once, again for what they create; then
		// Update; then the trigger messages; then the coroutines that wait for the frame's end (every yield
		// here does). The touches set for this frame are used up.
		public static void RunFrame(float deltaTime = 1 / 60f)
		{
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> fresh;
			while ((fresh = active<MonoBehaviour>().Where(c => !c.started).ToList()).Count > 0)
			{
				foreach (MonoBehaviour component in fresh.Where(c => !c.awake))
				{
					component.awake = true;
					call(component, "Awake");
				}
				foreach (MonoBehaviour component in fresh)
				{
					component.started = true;
					call(component, "Start");
				}
			}
			foreach (MonoBehaviour component in active<MonoBehaviour>())
				call(component, "Update");
			triggers();
			List<IEnumerator> waiting = endOfFrame;
			endOfFrame = new List<IEnumerator>();
			waiting.ForEach(step);
			Input.touches = new Touch[0];
		}

		internal static List<T> active<T>()
		{
			return objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().ToList();
		}

		internal static void step(IEnumerator routine)
		{
			if (routine.MoveNext())
				endOfFrame.Add(routine);
		}

		private static void call(Component component, string method)
		{
			MethodInfo info = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (info != null)
				info.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		// OnTriggerEnter and OnTriggerExit(Collider) to both objects of a pair that starts or stops overlapping.
		private static void triggers()
		{
			List<BoxCollider> boxes = active<BoxCollider>();
			HashSet<Tuple<BoxCollider, BoxCollider>> now = new HashSet<Tuple<BoxCollider, BoxCollider>>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
					if (boxes[i].bounds.Intersects(boxes[j].bounds))
						now.Add(Tuple.Create(boxes[i], boxes[j]));
			List<Tuple<BoxCollider, BoxCollider>> entered = now.Where(p => !overlapping.Contains(p)).ToList();
			List<Tuple<BoxCollider, BoxCollider>> left = overlapping.Where(p => !now.Contains(p)).ToList();
			overlapping = now;
			foreach (Tuple<BoxCollider, BoxCollider> pair in entered)
			{
				pair.Item1.gameObject.SendMessage("OnTriggerEnter", pair.Item2, SendMessageOptions.DontRequireReceiver);
				pair.Item2.gameObject.SendMessage("OnTriggerEnter", pair.Item1, SendMessageOptions.DontRequireReceiver);
			}
			foreach (Tuple<BoxCollider, BoxCollider> pair in left)
			{
				pair.Item1.gameObject.SendMessage("OnTriggerExit", pair.Item2, SendMessageOptions.DontRequireReceiver);
				pair.Item2.gameObject.SendMessage("OnTriggerExit", pair.Item1, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
