// The host's part that Unity plays for the game's scripts: it lays out the scene in code as the
// scene file would, runs the frame loop, and turns typed lines into the keyboard, the tilt sensor,
// touches, physics contacts and the app's pause and quit. The game's own code does the rest.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// The scene has to exist before the first command, since each command looks its objects up by
	/// name; at end of input Quit destroys every object, so each awake component on an active
	/// object gets OnDisable.
	/// </summary>
	public static void Main()
	{
		BuildScene();
		string line;
		while ((line = Console.ReadLine()) != null) Run(line);
		Engine.Quit();
	}

	/// <summary>Lays out the scene; Global comes first, since GameMain reads it in Awake.</summary>
	public static void BuildScene()
	{
		// float.Parse and Convert.ChangeType in Value follow the current culture, so this makes
		// "0.5" parse the same on every machine and makes printed numbers use a dot.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Screen.width = 1920;
		Screen.height = 1080;
		// At 60 frames a second, "frames 60" moves the scene on by one second of game time.
		Time.frameTime = 1f / 60f;

		GameObject global = new GameObject("Global");
		global.AddComponent<AudioSource>();
		Globals globals = global.AddComponent<Globals>();
		globals.MessagePanel = new GameObject("MessagePanel");
		globals.msgHelper = globals.MessagePanel.AddComponent<MessageBoxHelper>();
		globals.msgHelper.textlabel = globals.MessagePanel.AddComponent<UILabel>();
		// The MessagePanel was active when its components were added, so their Awake and OnEnable
		// have already run; turning it off here sends them OnDisable.
		globals.MessagePanel.SetActive(false);
		globals.DownloadScreen = new GameObject("DownloadScreen");
		globals.DownloadScreen.SetActive(false);
		// Nothing here keeps a reference to these two objects, so they can be reached only by
		// their names.
		new GameObject("DProgressBar").AddComponent<UISlider>();
		new GameObject("alsoFelirat").AddComponent<UILabel>();
		// A file URI for allResources.unity3d beside the program; AssetBundleManager sees that it
		// is a file and reads it from disk instead of over HTTP.
		globals.url = new Uri(Path.Combine(AppContext.BaseDirectory, "allResources.unity3d")).AbsoluteUri;
		// Every entry gets the same three values.
		for (int i = 0; i < globals.gameLeagueSpeed.Length; i++) globals.gameLeagueSpeed[i] = new Vector3(60f, 90f, 120f);

		// AddComponent on an active object runs Awake at once, so these lines set the order in
		// which the scripts wake.
		GameMain gameMain = new GameObject("Player").AddComponent<GameMain>();

		GameObject truck = new GameObject("Truck");
		truck.AddComponent<Rigidbody>();
		truck.AddComponent<AudioSource>();
		CarControll car = truck.AddComponent<CarControll>();
		car.GearRatio = new float[] { 4.3f, 2.7f, 1.9f, 1.4f };
		car.MassCenter = new GameObject("MassCenter");
		car.MassCenter.transform.localPosition = new Vector3(0f, -0.8f, 0.2f);
		// These names must match CarControll's public fields exactly: for a name with no such
		// field, GetField returns null and the SetValue call throws a NullReferenceException.
		foreach (string wheel in new string[] { "FrontLeftWheel", "FrontRightWheel", "BackLeftWheel", "BackRightWheel" })
		{
			WheelCollider collider = new GameObject(wheel).AddComponent<WheelCollider>();
			collider.radius = 0.5f;
			typeof(CarControll).GetField(wheel).SetValue(car, collider);
		}
		carCollisonHelper hitHelper = truck.AddComponent<carCollisonHelper>();
		hitHelper.gMain = gameMain;
		// Each unset public AudioClip field gets a clip named after the field, so the sound log
		// shows field names: a field fem_kontenerHit is logged as "PlayClipAtPoint
		// fem_kontenerHit".
		Fill(hitHelper, name => new AudioClip { name = name });
		// These are separate objects that hold only a Collider; "enter Target BackCollider" finds
		// them by these names.
		new GameObject("FrontCollider").AddComponent<Collider>();
		new GameObject("BackCollider").AddComponent<Collider>();

		GameObject trailer = new GameObject("Trailer");
		trailer.AddComponent<Rigidbody>();
		trailer.AddComponent<CgOffset>();
		new GameObject("Target").AddComponent<TargetColliderHelper>();
		new GameObject("Lamps").AddComponent<LampHandler>();
		foreach (string color in new string[] { "Green", "Red" })
		{
			GameObject lamp = new GameObject(color + "Lamp");
			// This gives the tags "greenLamp" and "redLamp".
			lamp.tag = color.ToLower() + "Lamp";
			lamp.AddComponent<Renderer>();
		}

		GameObject finishPanel = new GameObject("FinishPanel");
		FinishPanelHandler finish = finishPanel.AddComponent<FinishPanelHandler>();
		// Each unset GameObject field of FinishPanelHandler becomes a new object named after the
		// field, with a UIButtonMessage on it.
		Fill(finish, name => { GameObject button = new GameObject(name); button.AddComponent<UIButtonMessage>(); return button; });
		finish.SuccesStringLabel = finishPanel.AddComponent<UILabel>();
		Fill(finishPanel.AddComponent<finishPanelHelper>(), name => new GameObject(name));
		sebvaltoHelp lever = new GameObject("Sebvalto").AddComponent<sebvaltoHelp>();
		// This is set before Fill, which fills only null fields, so receiver keeps pointing at the
		// Player.
		lever.receiver = gameMain.gameObject;
		Fill(lever, name => new GameObject(name));
		SwichImage switchImage = new GameObject("Switch").AddComponent<SwichImage>();
		Fill(switchImage, name => new GameObject(name));
		// sp02 exists only once Fill has run, so this line must come after it.
		switchImage.sp02.SetActive(false);

		GameObject hud = new GameObject("Hud");
		hud.AddComponent<GuiHelper>();
		hud.AddComponent<HudHelper>();
		hud.AddComponent<GuiHelperBoxtransform>();
		GameObject version = new GameObject("Version");
		version.AddComponent<DebugHelper>().versionLabel = version.AddComponent<UILabel>();
	}

	/// <summary>Gives each unset public field of type T the value made from its name, as the editor's references would.</summary>
	static void Fill<T>(Component script, Func<string, T> make)
	{
		// GetFields with no flags returns only public fields, inherited ones included.
		foreach (FieldInfo field in script.GetType().GetFields())
		{
			// The field type has to equal T exactly, so a field of a subclass of T is not filled;
			// a field that is already set keeps its value.
			if (field.FieldType == typeof(T) && field.GetValue(script) == null) field.SetValue(script, make(field.Name));
		}
	}

	/// <summary>Carries out one typed command; what it has to say goes to the output.</summary>
	public static void Run(string line)
	{
		// Splitting on spaces and dropping empty entries means that a blank line does nothing and
		// that runs of spaces count as one.
		string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		// Any failure is printed as "command: message" and the loop goes on, including a missing
		// word (IndexOutOfRangeException), a bad number and exceptions thrown by game code.
		try
		{
			switch (words[0])
			{
				// A count of zero or less runs no frame.
				case "frames": for (int i = int.Parse(words[1]); i > 0; i--) Engine.Frame(); break;
				case "axis": Input.axes[words[1]] = float.Parse(words[2]); break;
				// "tilt 0 0 -1" is joined into "0,0,-1" for Value, so "tilt 0,0,-1" works too.
				case "tilt": Input.acceleration = (Vector3)Value(string.Join(",", words.Skip(1)), typeof(Vector3)); break;
				case "send": Send(Find(words[1]), words[2], words.Skip(3).ToArray()); break;
				case "hold":
					// Each round makes one call with no arguments and then runs one frame, so the
					// method acts as if it were held down for that many frames.
					for (int i = int.Parse(words[3]); i > 0; i--)
					{
						Send(Find(words[1]), words[2], new string[0]);
						Engine.Frame();
					}
					break;
				case "set": Set(Find(words[1]), words[2], words[3]); break;
				// The Collision carries only the other object; Other creates that object if the
				// scene has none with the name.
				case "collide": Find(words[1]).SendMessage("OnCollisionEnter", new Collision { gameObject = Other(words[2]) }, SendMessageOptions.DontRequireReceiver); break;
				case "enter": Find(words[1]).SendMessage("OnTriggerEnter", Other(words[2]).GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver); break;
				case "exit": Find(words[1]).SendMessage("OnTriggerExit", Other(words[2]).GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver); break;
				// Any word other than "pause" resumes.
				case "app": Engine.Pause(words[1] == "pause"); break;
				// "off" makes the device unreachable; any other word clears the override, so this
				// machine's own network state is used again.
				case "network": iPhoneSettings.device = words[1] == "off" ? iPhoneNetworkReachability.NotReachable : (iPhoneNetworkReachability?)null; break;
				case "show": Show(Find(words[1])); break;
				default: Console.WriteLine("unknown command: " + words[0]); break;
			}
		}
		catch (Exception e)
		{
			Console.WriteLine(words[0] + ": " + e.Message);
		}
	}

	static GameObject Find(string name)
	{
		// This searches Engine.objects, inactive objects included, unlike GameObject.Find, and
		// takes the first object with that name.
		GameObject found = Engine.objects.FirstOrDefault(o => o.name == name);
		if (found == null) throw new ArgumentException("no object named " + name);
		return found;
	}

	/// <summary>The object that a contact comes from: the scene's, or a new one with that name.</summary>
	static GameObject Other(string name)
	{
		// An object created here stays in the scene, so later contacts with the same name reuse
		// it.
		GameObject other = Engine.objects.FirstOrDefault(o => o.name == name) ?? new GameObject(name);
		if (!other.GetComponent<Collider>()) other.AddComponent<Collider>();
		return other;
	}

	/// <summary>
	/// Turns command text into a parameter or member value: "x,y,z" into a Vector3, a name into a
	/// scene object, and anything else through Convert.ChangeType, as with "false" for a bool or
	/// "9" for an int.
	/// </summary>
	static object Value(string text, Type type)
	{
		if (type == typeof(Vector3))
		{
			float[] xyz = text.Split(',').Select(float.Parse).ToArray();
			return new Vector3(xyz[0], xyz[1], xyz[2]);
		}
		if (type == typeof(GameObject)) return Find(text);
		return Convert.ChangeType(text, type);
	}

	/// <summary>Calls the method, private or public, of the first component that has it; the last text argument takes the rest of the line.</summary>
	static void Send(GameObject target, string method, string[] args)
	{
		foreach (Component script in target.GetComponents<Component>())
		{
			// When a method has overloads, whichever one GetMethods returns first is used,
			// whatever its parameter count.
			MethodInfo m = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == method);
			if (m == null) continue;
			ParameterInfo[] parameters = m.GetParameters();
			// For example, a method taking (int, string) sent "3 hello world" gets "3" and "hello
			// world".
			if (args.Length > parameters.Length && parameters.Length > 0 && parameters[parameters.Length - 1].ParameterType == typeof(string))
				args = args.Take(parameters.Length - 1).Concat(new string[] { string.Join(" ", args.Skip(parameters.Length - 1)) }).ToArray();
			if (args.Length != parameters.Length) throw new ArgumentException(method + " takes " + parameters.Length + " arguments");
			// DoNotWrapExceptions lets a game exception reach Run's catch with its own message
			// instead of inside a TargetInvocationException.
			object result = m.Invoke(script, BindingFlags.DoNotWrapExceptions, null, parameters.Select((p, i) => Value(args[i], p.ParameterType)).ToArray(), null);
			if (m.ReturnType != typeof(void)) Console.WriteLine(method + " returned " + result);
			return;
		}
		throw new ArgumentException(target.name + " has no method " + method);
	}

	static void Set(GameObject target, string member, string value)
	{
		foreach (Component script in target.GetComponents<Component>())
		{
			// A public field is tried before a property; a component with neither, or with only a
			// property that cannot be written, is passed over for the next.
			FieldInfo field = script.GetType().GetField(member);
			PropertyInfo property = script.GetType().GetProperty(member);
			if (field != null) field.SetValue(script, Value(value, field.FieldType));
			else if (property != null && property.CanWrite) property.SetValue(script, Value(value, property.PropertyType));
			else continue;
			return;
		}
		throw new ArgumentException(target.name + " has no member " + member);
	}

	/// <summary>Whether the object is active, then each component's own public fields and properties.</summary>
	static void Show(GameObject target)
	{
		Console.WriteLine(target.name + (target.activeSelf ? " (active)" : " (inactive)"));
		foreach (Component script in target.GetComponents<Component>())
		{
			Console.WriteLine("  " + script.GetType().Name);
			foreach (MemberInfo m in script.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public))
			{
				// This skips members declared on MonoBehaviour or on its base classes, such as
				// gameObject and transform, so only the script's own members are shown; the own
				// fields of a Transform are still listed.
				if (m.DeclaringType.IsAssignableFrom(typeof(MonoBehaviour))) continue;
				if (m is FieldInfo) Console.WriteLine("    " + m.Name + " = " + Text(((FieldInfo)m).GetValue(script)));
				if (m is PropertyInfo) Console.WriteLine("    " + m.Name + " = " + Text(((PropertyInfo)m).GetValue(script)));
			}
		}
	}

	static string Text(object value)
	{
		// A string is excluded because it enumerates as characters; other collections print their
		// items and nest, so GearRatio prints as "[4.3, 2.7, 1.9, 1.4]".
		if (value is IEnumerable && !(value is string)) return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Text)) + "]";
		return value == null ? "null" : value.ToString();
	}
}
