using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in's scene is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets the example's scene over a save folder of its own, on a device with a network,
/// and drives it with the example's commands.
/// </summary>
public abstract class SceneTest : IDisposable
{
	readonly StringWriter output = new StringWriter();
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "scene-test-" + Guid.NewGuid().ToString("N"));

	protected SceneTest()
	{
		Console.SetOut(output);
		Application.persistentDataPath = dataPath;
		iPhoneSettings.device = iPhoneNetworkReachability.ReachableViaLocalAreaNetwork;
		Input.axes.Clear();
		Input.acceleration = Vector3.zero;
		Program.BuildScene();
	}

	/// <summary>Everything printed since the scene was built.</summary>
	protected string Output { get { return output.ToString(); } }

	/// <summary>Runs the example's commands and gives what they printed.</summary>
	protected string Run(params string[] lines)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string line in lines) Program.Run(line);
		return output.ToString().Substring(from);
	}

	/// <summary>Quits the scene and starts the example's scene again, as a new run does.</summary>
	protected void Restart()
	{
		Engine.Quit();
		Program.BuildScene();
	}

	protected static GameObject Object(string name) { return Engine.objects.First(o => o.name == name); }
	protected static T Get<T>(string name) where T : Component { return Object(name).GetComponent<T>(); }

	public void Dispose()
	{
		Engine.Quit();
		iPhoneSettings.device = null;
		Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}
}
