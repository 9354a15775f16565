// Stand-in for the Unity engine's platform side (Application, Time, Input, Screen, Camera,
// QualitySettings, Debug, Resources, PlayerPrefs) and what is only drawn or played (Sprite,
// SpriteRenderer, Material, ParticleSystem, AudioSource): values are held, sound and URLs print a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public enum SystemLanguage { English, Japanese }

	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Application {
		public static int targetFrameRate;

		public static SystemLanguage systemLanguage {
			get { return CultureInfo.CurrentCulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English; }
		}

		// The scene is swapped at the end of the frame.
		public static void LoadLevel(string name) {
			Engine.pendingLevel = name;
		}

		public static void OpenURL(string url) {
			Debug.Log("[url] " + url);
		}
	}

	public static class QualitySettings {
		public static int vSyncCount;
	}

	public static class Time {
		public static float deltaTime;
	}

	/// <summary>
	/// Set by the start each frame.
	/// </summary>
	public static class Input {
		public static Vector3 acceleration;
		public static Touch[] touches = new Touch[0];
		public static KeyCode[] keys = new KeyCode[0];

		public static int touchCount { get { return touches.Length; } }

		public static Touch GetTouch(int index) {
			return touches[index];
		}

		public static bool GetKey(KeyCode key) {
			return keys.Contains(key);
		}
	}

	public static class Screen {
		public static int width { get { return 1136; } }
		public static int height { get { return 640; } }
	}

	/// <summary>
	/// Orthographic: orthographicSize is half the screen's height in world units.
	/// </summary>
	public class Camera : Component {
		public float orthographicSize = 5;

		public static Camera main {
			get {
				foreach (GameObject go in Engine.objects) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && go.activeInHierarchy) return c;
				}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p) {
			float unit = 2 * orthographicSize / Screen.height;
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / unit + Screen.width / 2f, (p.y - c.y) / unit + Screen.height / 2f, p.z - c.z);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public static class Resources {
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		public static Object Load(string path) {
			GameObject prefab;
			return prefabs.TryGetValue(path, out prefab) ? prefab : null;
		}
	}

	/// <summary>
	/// Kept in a text file, one "key=value" a line, written on each Set and read at the first use;
	/// the environment variable PLAYERPREFS names the file (default PlayerPrefs.txt).
	/// </summary>
	public static class PlayerPrefs {
		private static Dictionary<string, string> values;

		private static string file {
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt"; }
		}

		private static Dictionary<string, string> load() {
			if (values == null) {
				values = new Dictionary<string, string>();
				if (File.Exists(file)) {
					foreach (string line in File.ReadAllLines(file)) {
						int i = line.IndexOf('=');
						if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
					}
				}
			}
			return values;
		}

		private static void set(string key, string value) {
			load()[key] = value;
			File.WriteAllLines(file, values.Select(kv => kv.Key + "=" + kv.Value));
		}

		public static int GetInt(string key, int defaultValue) {
			int v;
			return int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue) {
			float v;
			return float.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static string GetString(string key, string defaultValue) {
			string v;
			return load().TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) {
			set(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value) {
			set(key, value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static void SetString(string key, string value) {
			set(key, value);
		}

		public static void DeleteAll() {
			load().Clear();
			File.WriteAllText(file, string.Empty);
		}
	}

	public class Sprite : Object {
		public Sprite(string name) {
			this.name = name;
		}
	}

	public class Material {
		public Color color = Color.white;
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
		public Material material = new Material();

		internal override Component copy() {
			SpriteRenderer r = (SpriteRenderer)base.copy();
			r.material = new Material { color = material.color };
			return r;
		}
	}

	public class ParticleSystem : Component {
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public bool loop;

		public void Play() {
			Debug.Log("[audio] play " + clip.name);
		}

		public void PlayOneShot(AudioClip clip) {
			Debug.Log("[audio] play one shot " + clip.name);
		}

		public void Stop() {
			Debug.Log("[audio] stop " + clip.name);
		}
	}
}
