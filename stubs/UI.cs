// Stand-in for the Unity engine's UI (UnityEngine.UI: Image, Text, Button): values are held.
namespace UnityEngine.UI {

	public class Image : Component {
		public Sprite sprite;
		public Color color = Color.white;

		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Text : Component {
		public string text = string.Empty;
	}

	public class Button : Component {
	}
}
