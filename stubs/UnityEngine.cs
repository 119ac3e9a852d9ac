// Stand-in for Unity's engine (UnityEngine): a plain scene of named objects and their components,
// the messages that Unity sends to scripts, and the input that the host sets. It does no physics
// and no rendering: the host (the example) plays the device and the physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		/// <summary>Takes a component or a whole object out of the scene at once, OnDisable first.</summary>
		public static void Destroy(Object obj)
		{
			// Unity waits until the end of the current frame to destroy, but this stub takes the
			// object out of the scene at once.
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null)
			{
				foreach (Component part in go.components.ToArray()) Destroy(part);
				Engine.objects.Remove(go);
			}
			else if (c != null)
			{
				if (c.awake && c.gameObject.activeSelf) c.Call("OnDisable");
				c.gameObject.components.Remove(c);
			}
			obj.destroyed = true;
		}

		/// <summary>
		/// This stub does nothing here; Unity keeps the object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static Object[] FindObjectsOfType(Type type)
		{
			IEnumerable<Object> all = Engine.objects.Where(o => o.activeSelf).SelectMany(o => new Object[] { o }.Concat(o.components));
			return all.Where(type.IsInstanceOfType).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;
		/// <summary>
		/// Setting a tag that is not defined throws in Unity, but this stub accepts any string.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public bool activeSelf { get { return active; } }

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		/// <summary>On an active object Awake and OnEnable run at once; otherwise at its first activation.</summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (active) c.Wake();
			return c;
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			foreach (Component c in components.ToArray())
			{
				if (value) c.Wake();
				else if (c.awake) c.Call("OnDisable");
			}
		}

		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.active && o.name == name); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(o => o.active && o.tag == tag).ToArray(); }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		/// <summary>Calls the named method, private or public, on each component that has it.</summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in components.ToArray()) received |= c.Call(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogWarning("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		internal bool awake, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		internal void Wake()
		{
			if (!awake)
			{
				awake = true;
				Call("Awake");
				if (!this) return;
				Call("OnEnable");
				// Unity sends OnApplicationPause(false) as an object starts, after Awake.
				Call("OnApplicationPause", false);
			}
			else Call("OnEnable");
		}

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Calls a script's method by name, private or public, with as many of args as it takes.</summary>
		internal bool Call(string method, params object[] args)
		{
			MethodInfo m;
			string key = GetType().FullName + "." + method + args.Length;
			if (!methods.TryGetValue(key, out m))
			{
				m = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= args.Length);
				methods[key] = m;
			}
			if (m == null) return false;
			m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args.Take(m.GetParameters().Length).ToArray(), null);
			return true;
		}
	}

	public class Behaviour : Component { }

	public class Coroutine { }

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the coroutine, nested ones included, to its end at once.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			while (routine.MoveNext())
			{
				if (routine.Current is IEnumerator) StartCoroutine((IEnumerator)routine.Current);
			}
			return new Coroutine();
		}
	}

	/// <summary>The host's side of the engine: the scene's objects and its frame loop.</summary>
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		static float fixedTime;

		static void Send(string message)
		{
			foreach (Component c in objects.Where(o => o.activeSelf).SelectMany(o => o.components).ToArray())
			{
				if (!c || !c.gameObject.activeSelf) continue;
				if (message == "Start")
				{
					if (c.started) continue;
					c.started = true;
				}
				c.Call(message);
			}
		}

		/// <summary>One frame: Start once for each new component, FixedUpdate at the fixed step, Update, OnGUI.</summary>
		public static void Frame()
		{
			Send("Start");
			for (fixedTime += Time.frameTime; fixedTime >= Time.fixedDeltaTime; fixedTime -= Time.fixedDeltaTime)
			{
				Time.inFixedUpdate = true;
				Send("FixedUpdate");
				Time.inFixedUpdate = false;
			}
			Send("Update");
			Send("OnGUI");
		}

		public static void Pause(bool pause)
		{
			foreach (GameObject go in objects.ToArray()) go.SendMessage("OnApplicationPause", pause, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Ends the scene as a quit does: OnDisable for each component, every object destroyed.</summary>
		public static void Quit()
		{
			foreach (GameObject go in objects.ToArray()) Object.Destroy(go);
			fixedTime = 0f;
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		// Objects here have no parent, so the local position is the position.
		public Vector3 localPosition { get { return position; } set { position = value; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 centerOfMass, velocity, angularVelocity;
		public bool isKinematic;
		/// <summary>
		/// This stub leaves the body unchanged, whereas Unity wakes a sleeping body.
		/// </summary>
		public void WakeUp() { }
	}

	public class Collider : Component { }

	public class WheelCollider : Collider
	{
		public float motorTorque, brakeTorque, steerAngle, rpm, radius;
	}

	public struct SoftJointLimit
	{
		public float limit;
		public override string ToString() { return limit.ToString(); }
	}

	public class CharacterJoint : Component
	{
		public Vector3 anchor, axis, swingAxis;
		public SoftJointLimit lowTwistLimit, highTwistLimit;
		public Rigidbody connectedBody;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public float pitch = 1f, volume = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// No sound is played, and isPlaying stays true until Stop, whereas in Unity it turns false
		/// when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
			Debug.Log("PlayClipAtPoint " + clip + " at " + position + " volume " + volume);
		}
	}

	public class AssetBundle : Object
	{
		public readonly byte[] bytes;
		public AssetBundle(byte[] bytes) { this.bytes = bytes; }
		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static bool operator ==(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
		/// <summary>
		/// This stub prints the whole float value, such as "(0, 0, 0)", whereas Unity rounds each
		/// part to a fixed number of decimals.
		/// </summary>
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
		public static float Abs(float f) { return Math.Abs(f); }
	}

	public static class Time
	{
		public static float frameTime = 1f / 60f;
		public static float fixedDeltaTime = 0.02f;
		internal static bool inFixedUpdate;
		public static float deltaTime { get { return inFixedUpdate ? fixedDeltaTime : frameTime; } }
	}

	public static class Input
	{
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 acceleration;
		/// <summary>
		/// An axis that was never set reads as 0 here, whereas Unity throws an ArgumentException
		/// for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
	}

	public static class Screen
	{
		/// <summary>
		/// In Unity these values are read-only.
		/// </summary>
		public static int width = 1920, height = 1080;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
	}

	public static class Application
	{
		static string dataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "truck-parking");
		public static int targetFrameRate;
		/// <summary>
		/// The setter exists only in this stub, since Unity's persistentDataPath is read-only.
		/// </summary>
		public static string persistentDataPath
		{
			get { System.IO.Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; }
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public enum iPhoneNetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class iPhoneSettings
	{
		/// <summary>The device's state where the host sets one; else this machine's own.</summary>
		public static iPhoneNetworkReachability? device;
		public static iPhoneNetworkReachability internetReachability
		{
			get
			{
				if (device.HasValue) return device.Value;
				bool up = NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
				return up ? iPhoneNetworkReachability.ReachableViaLocalAreaNetwork : iPhoneNetworkReachability.NotReachable;
			}
		}
	}

	public class ExecuteInEditMode : Attribute { }

	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored here, so nothing is added, whereas Unity's AddComponent also adds
		/// the required component.
		/// </summary>
		public RequireComponent(Type requiredComponent) { }
	}
}
