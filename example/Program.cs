/*
 * Drives the game from text: Start builds level 0 for a given platform, and Do turns each input
 * line into presses, axis values or frames of Engine, answered by Show's one-line summary of what
 * is on screen.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;

// Does the engine's part: loads level 0, then reads one command a line and prints what the screen shows.
// Usage: dotnet run --project example [-- PLATFORM]   (a RuntimePlatform name; Android when none is given)
public static class Program {
	public static void Main(string[] args) {
		// An unknown platform name makes Enum.Parse throw before anything loads.
		System.Console.WriteLine(Start(args.Length > 0 ? System.Enum.Parse<RuntimePlatform>(args[0]) : RuntimePlatform.Android));
		string line;
		while (!Application.quitRequested && (line = System.Console.ReadLine()) != null)
			System.Console.WriteLine(Do(line));
	}

	/// <summary>
	/// LoadLevel only marks the level as pending: the first frame builds and wakes it at its end,
	/// and the second runs Start and Update, so Show reports the level after both.
	/// </summary>
	public static string Start(RuntimePlatform platform) {
		Application.platform = platform;
		Application.quitRequested = false;
		Levels.Register();
		Application.LoadLevel(0);
		Engine.Frame();
		Engine.Frame();
		return Show();
	}

	public static string Do(string line) {
		// Splits into the command and the rest, so "tap StartButton" gives what = "StartButton";
		// with no argument, what is empty.
		string[] words = line.Trim().Split(' ', 2);
		string what = words.Length > 1 ? words[1].Trim() : "";
		GameObject target = GameObject.Find(what);
		float number;
		// A number that fails to parse leaves 0, so "wait x" runs no frames.
		float.TryParse(what, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		KeyCode key;
		switch (words[0]) {
			case "tap":
				if (target == null) return "no " + what + " in this level";
				// A tap is a press frame and a release frame at the target's screen point, then
				// half a second, which is 15 frames at 1/30 s.
				Input.Press(Camera.main.WorldToScreenPoint(target.transform.position));
				Engine.Frame();
				Input.Release();
				Engine.Frame();
				Engine.Run(0.5f);
				break;
			case "hold":
				Input.Press(new Vector2(1, 1));
				Engine.Frame();
				break;
			case "release":
				Input.Release();
				Engine.Frame();
				break;
			case "key":
				if (!System.Enum.TryParse(what, out key)) return "no key " + what;
				Input.Press(key);
				Engine.Frame();
				break;
			case "steer":
				// steer and tilt run no frame, and the value holds until it is set again.
				Input.horizontal = number;
				break;
			case "tilt":
				Input.acceleration = new Vector3(0, number, 0);
				break;
			case "wait":
				Engine.Run(number);
				break;
			case "background":
				foreach (bool leaving in new[] { true, false }) {
					Engine.SendToAll("OnApplicationPause", leaving);
					Engine.Frame();
				}
				break;
			case "look":
				if (target == null) return "no " + what + " in this level";
				Renderer r = target.renderer;
				return what + " at " + target.transform.position + " angles " + target.transform.eulerAngles
					+ (r == null ? "" : (r.enabled ? " shown" : " hidden") + (r.material == null ? "" : " " + r.material.name));
			default:
				return "unknown command: " + line;
		}
		return Application.quitRequested ? "quit" : Show();
	}

	// level N | each enabled GUIText | icons: each enabled GUITexture | seen: each object whose renderer is on
	static string Show() {
		GameObject[] all = (GameObject[])Object.FindObjectsOfType(typeof(GameObject));
		var texts = all.Select(g => g.GetComponent<GUIText>()).Where(t => t != null && t.enabled).Select(t => t.name + "=" + t.text);
		var icons = all.Select(g => g.guiTexture).Where(t => t != null && t.enabled).Select(t => t.name);
		// Objects with the same name and material are counted as one: three shown "Coin(Clone)"
		// copies with no material appear as Coin(Clone)x3.
		var seen = all.Where(g => g.renderer != null && g.renderer.enabled)
			.GroupBy(g => g.name + (g.renderer.material == null ? "" : "[" + g.renderer.material.name + "]"))
			.Select(s => s.Count() > 1 ? s.Key + "x" + s.Count() : s.Key);
		return "level " + Application.loadedLevel + " | " + string.Join(" ", texts) + " | icons: " + string.Join(" ", icons)
			+ " | seen: " + string.Join(" ", seen);
	}
}
