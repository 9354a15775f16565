using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: the engine's part and no more. Registers the scene loaders, loads "title" and runs
/// frames of 1/60 s, taking commands from a script file (argument) or standard input, one a line.
/// </summary>
public static class Program {
	private const float FRAME = 1f / 60f;

	public static void Main(string[] args) {
		Scenes.register();
		Engine.LoadLevel("title");

		TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
		string line;
		while (!Engine.quit && (line = input.ReadLine()) != null) {
			string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			run(words);
		}
	}

	private static void run(string[] words) {
		string arg = words.Length > 1 ? words[1] : string.Empty;
		switch (words[0]) {
		case "wait":
			int frames = (int)Math.Round(number(arg) * 60);
			for (int i = 0; i < frames && !Engine.quit; i++) Engine.Frame(FRAME);
			break;
		case "tilt":
			Input.acceleration = new Vector3(number(arg), 0, 0);
			break;
		case "tap":
			Vector2 position;
			if (words.Length > 2) {
				position = new Vector2(number(words[1]), number(words[2]));
			}
			else {
				GameObject target = find(arg);
				if (target == null) return;
				position = Camera.main.WorldToScreenPoint(target.transform.position);
			}
			Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = position } };
			Engine.Frame(FRAME);
			Input.touches = new Touch[0];
			break;
		case "press":
			GameObject button = find(arg);
			if (button != null && words.Length > 2) button.SendMessage(words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
			break;
		case "key":
			Input.keys = new[] { KeyCode.Escape };
			Engine.Frame(FRAME);
			Input.keys = new KeyCode[0];
			break;
		case "pause":
		case "resume":
			Engine.Pause(words[0] == "pause");
			break;
		case "show":
			string name = string.Join(" ", words.Skip(1));
			foreach (GameObject go in Engine.objects.ToArray()) {
				if (go.name == name) show(go.transform, string.Empty);
			}
			break;
		default:
			Console.WriteLine("unknown command: " + words[0]);
			break;
		}
	}

	private static GameObject find(string name) {
		GameObject go = GameObject.Find(name);
		if (go == null) Console.WriteLine("no active object: " + name);
		return go;
	}

	private static float number(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// One line an object: active, position, z angle, scale, sprite, text; then its children.
	private static void show(Transform t, string indent) {
		GameObject go = t.gameObject;
		SpriteRenderer renderer = go.GetComponent<SpriteRenderer>();
		Image image = go.GetComponent<Image>();
		Text text = go.GetComponent<Text>();
		Sprite sprite = renderer != null ? renderer.sprite : image != null ? image.sprite : null;
		Console.WriteLine(indent + go.name + " active=" + go.activeInHierarchy + " position=" + t.position
			+ " z=" + t.eulerAngles.z.ToString("F1", CultureInfo.InvariantCulture) + " scale=" + t.localScale
			+ (sprite != null ? " sprite=" + sprite.name : string.Empty) + (text != null ? " text=" + text.text.Replace("\n", "\\n") : string.Empty));
		for (int i = 0; i < t.childCount; i++) show(t.GetChild(i), indent + "  ");
	}
}
