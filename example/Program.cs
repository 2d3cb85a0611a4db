// The host's part of the game, which Unity would do: it sets up the screen, registers the scenes,
// loads the first one and runs the frame loop, fed by typed commands (see README.md).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : "MainScreen");
		string line;
		while (!Engine.hasQuit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
			Run(line);
	}

	/// <summary>The device of the example: an 800x480 Android phone at 240 dpi.</summary>
	public static void Start(string scene)
	{
		Screen.width = 800;
		Screen.height = 480;
		Screen.dpi = 240;
		Application.platform = RuntimePlatform.Android;
		// The phone's runtime formats dates and numbers the same in every language; the language
		// itself still comes from the UI culture (Application.systemLanguage).
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		Engine.Load(scene);
		Engine.Frame();
	}

	public static void Run(string line)
	{
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
		string name = string.Join(" ", words.Skip(1));
		switch (words[0]) {
		case "tap":
			Touch(TouchPhase.Began, numbers[0], numbers[1], 0, 0);
			Touch(TouchPhase.Ended, numbers[0], numbers[1], 0, 0);
			break;
		case "drag":
			Touch(TouchPhase.Began, numbers[0], numbers[1], 0, 0);
			for (int i = 1; i <= 10; i++)
				Touch(TouchPhase.Moved, numbers[0] + (numbers[2] - numbers[0]) * i / 10, numbers[1] + (numbers[3] - numbers[1]) * i / 10, (numbers[2] - numbers[0]) / 10, (numbers[3] - numbers[1]) / 10);
			Touch(TouchPhase.Ended, numbers[2], numbers[3], 0, 0);
			break;
		case "wait":
			for (int frames = (int)Math.Round(numbers[0] * 60); frames > 0; frames--) Engine.Frame();
			break;
		case "key":
			Engine.Key(KeyCode.Escape);
			Engine.Frame();
			break;
		case "hit":
			ToBall(name, "OnCollisionEnter", true);
			break;
		case "leave":
			ToBall(name, "OnCollisionExit", true);
			break;
		case "enter":
			ToBall(name, "OnTriggerEnter", false);
			break;
		case "exit":
			ToBall(name, "OnTriggerExit", false);
			break;
		case "send":
			GameObject receiver = Find(string.Join(" ", words.Skip(1).Take(words.Length - 2)));
			if (receiver != null) receiver.SendMessage(words.Last());
			break;
		case "screen":
			foreach (GuiControl control in Engine.Controls) Print(control.ToString());
			break;
		case "show":
			Show(Find(name));
			break;
		default:
			Print("unknown command " + words[0]);
			break;
		}
	}

	/// <summary>One frame with touch 0 at GUI pixel x, y, from the top left.</summary>
	static void Touch(TouchPhase phase, float x, float y, float dx, float dy)
	{
		Engine.Touch(new Touch(phase, new Vector2(x, Screen.height - y), new Vector2(dx, -dy)));
		Engine.Frame();
	}

	/// <summary>
	/// What the ball's solid collider does to an object, as the physics engine would tell it; in
	/// "NAME by OTHER", OTHER's solid collider instead of the ball's.
	/// </summary>
	static void ToBall(string name, string message, bool collision)
	{
		string[] names = name.Split(new[] { " by " }, StringSplitOptions.None);
		GameObject target = Find(names[0]), other = Find(names.Length > 1 ? names[1] : "Ball");
		if (target == null || other == null) return;
		Collider solid = other.GetComponents<Collider>().FirstOrDefault(c => !c.isTrigger);
		if (solid == null) { Print("no solid collider on " + other.name); return; }
		Engine.Send(target, message, collision ? (object)new Collision(solid) : solid);
	}

	static GameObject Find(string name)
	{
		GameObject found = Engine.Find(name);
		if (found == null) Print("no object " + name);
		return found;
	}

	static void Show(GameObject g)
	{
		if (g == null) return;
		Print(g.name + " active " + g.activeSelf + " position " + g.transform.position);
		Rigidbody body = g.rigidbody;
		if (body != null) Print("velocity " + body.velocity + " isKinematic " + body.isKinematic + " useGravity " + body.useGravity);
		foreach (Component c in g.GetComponents<Component>())
			Print(c.GetType().Name + (c is Behaviour ? " enabled " + ((Behaviour)c).enabled : ""));
	}

	static void Print(string line) { Engine.Output.WriteLine(line); }
}
