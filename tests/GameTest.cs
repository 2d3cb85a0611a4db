using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example's scenes through its own commands, with fresh settings and reports for each
/// test, and the game's statics as a new run has them.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
	int read;

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
		Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", null);
		CultureInfo.CurrentUICulture = new CultureInfo("en");
		Engine.Output = output;
		Time.timeScale = 1;
		UniversalInAppPurchaseManager.isFullVersion = false;
		LevelSelectionGui.selectedWorld = null;
		foreach (string field in new[] { "xPosition", "xGoalPosition" })
			typeof(LevelSelectionGui).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0f);
		RateApp.initialized = false;
		RateApp.canRate = true;
	}

	public void Dispose() { File.Delete(prefs); }

	/// <summary>What was reported since the last call.</summary>
	protected string Said()
	{
		string all = output.ToString(), news = all.Substring(read);
		read = all.Length;
		return news;
	}

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands) Program.Run(command);
	}

	protected static GuiControl Control(string content) { return Engine.Controls.FirstOrDefault(c => c.content == content); }

	protected static void Tap(string content)
	{
		Rect r = Control(content).rect;
		Run(FormattableString.Invariant($"tap {r.x + r.width / 2} {r.y + r.height / 2}"));
	}

	protected static T Get<T>(string name) where T : Component { return Engine.Find(name).GetComponent<T>(); }

	/// <summary>Opens a level and touches the screen to end the fly-through.</summary>
	protected static void Play(string level)
	{
		Program.Start(level);
		Run("tap 400 240", "wait 0.5");
	}

	/// <summary>Drags from the ball, in the middle of the screen, toward the camera.</summary>
	protected static void Shoot() { Run("drag 400 240 400 340"); }
}
