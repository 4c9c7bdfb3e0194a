// Stand-in for the part of the Unity engine that the game's scripts call (Unity is not on these
// machines): objects and components, one frame step with coroutines, 2D physics, input, audio that
// prints what it plays, scene loads, JSON over System.Text.Json and web requests over HttpClient.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static T Instantiate<T>(T original) where T : Object
		{
			// Only a GameObject works as the original here; Unity also accepts a component and
			// clones that component's whole object.
			var transform = (original as GameObject).transform;
			return Instantiate(original, transform.position, transform.rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var clone = (original as GameObject).Clone(null);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			clone.Wake();
			return clone as T;
		}

		public static void Destroy(Object obj)
		{
			// Takes effect at once, not at the end of the frame as in Unity, so the object is gone
			// for the rest of this frame's calls.
			obj.destroyed = true;
			if (obj is Component component)
			{
				component.gameObject.components.Remove(component);
				return;
			}
			var go = (GameObject)obj;
			Engine.objects.Remove(go);
			go.transform.parent?.children.Remove(go.transform);
			foreach (var child in go.transform.children.ToArray())
				Destroy(child.gameObject);
			foreach (var c in go.components)
				c.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((target as Component)?.gameObject ?? (GameObject)target).keep = true;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		internal Component CopyTo(GameObject go)
		{
			var copy = (Component)MemberwiseClone();
			copy.gameObject = go;
			if (copy is MonoBehaviour behaviour)
				behaviour.awoken = behaviour.started = false;
			return copy;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal void Wake()
		{
			if (awoken || !gameObject.activeInHierarchy)
				return;
			awoken = true;
			Send("Awake");
			if (enabled)
				Send("OnEnable");
		}

		// Messages are found by name, of any access, as the engine finds them.
		internal void Send(string message, params object[] args)
		{
			var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null)
				Engine.Try(() => method.Invoke(this, args));
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(coroutine);
			coroutine.Next();
			return coroutine;
		}

		public void StopAllCoroutines()
		{
			foreach (var coroutine in Engine.coroutines)
				if (coroutine.owner == this)
					coroutine.done = true;
		}

		public void Invoke(string methodName, float time)
		{
			StartCoroutine(InvokeLater(methodName, time));
		}

		IEnumerator InvokeLater(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Send(methodName);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		// A prefab: kept out of the scene, so that only its clones take part.
		internal bool asset;

		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; }

		public bool activeInHierarchy
		{
			get { return activeSelf && !asset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject(string name)
		{
			this.name = name;
			// Every object gets a RectTransform here, where Unity gives plain objects a Transform.
			transform = new RectTransform { gameObject = this };
			Engine.objects.Add(this);
		}

		public static GameObject Find(string name)
		{
			// Matches the name only; Unity's Find also takes a path with slashes, which finds
			// nothing here.
			return Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			if (value)
				Wake();
		}

		/// <summary>
		/// The Transform is not in the components list, so GetComponent&lt;Transform&gt;() gives
		/// null here, unlike Unity.
		/// </summary>
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			(component as MonoBehaviour)?.Wake();
			return component;
		}

		internal void Wake()
		{
			foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
				behaviour.Wake();
			foreach (var child in transform.children.ToArray())
				child.gameObject.Wake();
		}

		internal GameObject Clone(Transform parent)
		{
			var clone = new GameObject(parent == null ? name + "(Clone)" : name) { activeSelf = activeSelf };
			clone.transform.parent = parent;
			clone.transform.localPosition = transform.localPosition;
			clone.transform.rotation = transform.rotation;
			clone.transform.localScale = transform.localScale;
			foreach (var component in components)
				clone.components.Add(component.CopyTo(clone));
			foreach (var child in transform.children)
				child.gameObject.Clone(clone.transform);
			return clone;
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position
		{
			// World position is the sum of the parents' offsets; unlike Unity, parent rotation and
			// scale play no part in it.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				var world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// Looks at direct children only: a path such as "a/b" finds nothing here, where Unity
		/// walks it.
		/// </summary>
		public Transform Find(string name) { return children.FirstOrDefault(child => child.name == name); }
		public Transform FindChild(string name) { return Find(name); }
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y) : this(x, y, 0) { }
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 right { get { return new Vector3(1, 0); } }
		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	// A 2D game's rotation: an angle about z, in degrees.
	public struct Quaternion
	{
		internal float angle;

		public static Quaternion identity { get { return new Quaternion(); } }

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			var radians = Math.Atan2(toDirection.y, toDirection.x) - Math.Atan2(fromDirection.y, fromDirection.x);
			return new Quaternion { angle = (float)(radians * 180 / Math.PI) };
		}
	}

	public static class Mathf
	{
		public static float Max(float a, float b) { return Math.Max(a, b); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) { return random.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime, smoothDeltaTime, time;
	}

	public enum KeyCode { Escape = 27 }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static bool held, released;

		public static Vector3 mousePosition;

		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		/// <summary>
		/// The button argument is ignored: held and released stand for every button, unlike Unity.
		/// </summary>
		public static bool GetMouseButton(int button) { return held; }
		public static bool GetMouseButtonUp(int button) { return released; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1920 by 1080 here, while Unity reports the real window size.
		/// </summary>
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			// Gives the first live camera in creation order; Unity picks an enabled camera tagged
			// MainCamera.
			get { return Engine.Live<Camera>().FirstOrDefault(); }
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			var centre = transform.position;
			return new Vector3(centre.x + (position.x * 2 - 1) * orthographicSize * aspect, centre.y + (position.y * 2 - 1) * orthographicSize, position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
		}
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		/// <summary>
		/// Values live only in memory for this process; Unity keeps them on disk between runs. A
		/// missing key gives 0 in both.
		/// </summary>
		public static int GetInt(string key) { return values.GetValueOrDefault(key); }
		public static void SetInt(string key, int value) { values[key] = value; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		object wait;
		float until;

		// WaitForSeconds counts scaled time; a custom instruction is asked once a frame.
		internal bool ready
		{
			get
			{
				var custom = wait as CustomYieldInstruction;
				return custom != null ? !custom.keepWaiting : Time.time >= until;
			}
		}

		internal void Next()
		{
			Engine.Try(() =>
			{
				done = !routine.MoveNext();
				wait = routine.Current;
				until = Time.time + ((wait as WaitForSeconds)?.seconds ?? 0);
			});
		}
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Unity has no public constructor for AudioClip; here a clip is only a name.
		/// </summary>
		public AudioClip(string name) { this.name = name; }
	}

	// No sound device: an unmuted source prints what it plays.
	public class AudioSource : Behaviour
	{
		public bool mute, loop;
		public AudioClip clip;

		/// <summary>
		/// Prints once even with loop set; Unity keeps a looping clip playing.
		/// </summary>
		public void Play() { PlayOneShot(clip); }

		public void PlayOneShot(AudioClip clip)
		{
			if (!mute)
				Console.WriteLine("audio: " + clip.name);
		}
	}

	public class SpriteRenderer : Behaviour { }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1;
	}

	public class Collider2D : Behaviour { }

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
	}

	public class SerializeField : Attribute { }
	public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	public class ExecuteInEditMode : Attribute { }
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	// Public fields and [SerializeField] private ones; a key that is missing leaves its field as it was.
	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { SerializedFields } }
		};

		static void SerializedFields(JsonTypeInfo info)
		{
			if (info.Kind != JsonTypeInfoKind.Object)
				return;
			info.Properties.Clear();
			foreach (var field in info.Type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!field.IsPublic && !field.IsDefined(typeof(SerializeField)))
					continue;
				var property = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
				property.Get = field.GetValue;
				property.Set = field.SetValue;
				info.Properties.Add(property);
			}
		}

		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
		public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	// Gets, or posts the form url-encoded.
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<string> request;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			request = Task.Run(async () =>
			{
				var response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
				return await response.EnsureSuccessStatusCode().Content.ReadAsStringAsync();
			});
		}

		// Frames are not paced to real time, so each one gives the request up to 10 ms.
		public override bool keepWaiting { get { return !Task.WhenAny(request).Wait(10); } }
		public string error { get { return request.IsFaulted ? request.Exception.InnerException.Message : null; } }
		public string text { get { return request.IsCompletedSuccessfully ? request.Result : ""; } }
	}

	// The engine's loop: one frame of a fixed 1/60 s, stepped by the player and by the tests.
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
		internal static string scene, pendingScene;

		internal static List<T> Live<T>()
		{
			return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToList();
		}

		internal static void Step()
		{
			Time.deltaTime = Time.smoothDeltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			var behaviours = Live<MonoBehaviour>().Where(behaviour => behaviour.awoken && behaviour.enabled).ToList();
			foreach (var behaviour in behaviours)
			{
				if (!behaviour.started)
				{
					behaviour.started = true;
					behaviour.Send("Start");
				}
			}
			foreach (var behaviour in behaviours)
				if (behaviour && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
					behaviour.Send("Update");
			Physics();
			foreach (var coroutine in coroutines.ToArray())
				if (!coroutine.done && coroutine.owner && coroutine.ready)
					coroutine.Next();
			coroutines.RemoveAll(coroutine => coroutine.done || !coroutine.owner);
			if (pendingScene != null)
				Load();
		}

		// Rigidbodies fall under gravity; when one's box starts to overlap another box, both objects hear of it.
		static void Physics()
		{
			foreach (var body in Live<Rigidbody2D>())
			{
				// Moves bodies once per frame, where Unity steps physics on its own fixed
				// timestep.
				body.velocity.y -= 9.81f * body.gravityScale * Time.deltaTime;
				body.transform.position += (Vector3)body.velocity * Time.deltaTime;
			}
			var boxes = Live<BoxCollider2D>();
			for (int i = 0; i < boxes.Count; i++)
			{
				for (int j = i + 1; j < boxes.Count; j++)
				{
					BoxCollider2D a = boxes[i], b = boxes[j];
					if (!a || !b || !a.GetComponent<Rigidbody2D>() && !b.GetComponent<Rigidbody2D>())
						continue;
					var d = a.transform.position - b.transform.position;
					// Any overlap counts as a trigger here, with no isTrigger flag and no push
					// apart. Unity sends OnTriggerEnter2D only when one of the colliders is a
					// trigger, and otherwise resolves the collision.
					if (Math.Abs(d.x) * 2 >= a.size.x + b.size.x || Math.Abs(d.y) * 2 >= a.size.y + b.size.y)
						contacts.Remove((a, b));
					else if (contacts.Add((a, b)))
					{
						TriggerEnter(a.gameObject, b);
						TriggerEnter(b.gameObject, a);
					}
				}
			}
		}

		static void TriggerEnter(GameObject go, Collider2D other)
		{
			foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToArray())
				behaviour.Send("OnTriggerEnter2D", other);
		}

		// At the end of the frame every object not kept by DontDestroyOnLoad goes, and the scene is built.
		static void Load()
		{
			scene = pendingScene;
			pendingScene = null;
			foreach (var go in objects.ToArray())
				if (!go.keep && go.transform.parent == null)
					Object.Destroy(go);
			contacts.Clear();
			Console.WriteLine("scene: " + scene);
			Scenes.Build(scene);
		}

		// A script's exception is printed and the frame goes on.
		internal static void Try(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Console.WriteLine((e as TargetInvocationException)?.InnerException ?? e);
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
	}
}
