// Stand-in for Unity 4.6's UI (UnityEngine.UI): texts, images, buttons and a scroll view that hold
// their state. Nothing is drawn; the host calls a button's handler itself.
namespace UnityEngine.UI {

	public class Graphic : Behaviour {
		public Color color = Color.white;
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic {
		public Sprite sprite;
	}

	public struct SpriteState {
		public Sprite highlightedSprite;
		public Sprite pressedSprite;
		public Sprite disabledSprite;
	}

	public class Selectable : Behaviour {
		public bool interactable = true;
		public Image image;
		public SpriteState spriteState;
	}

	public class Button : Selectable { }

	public class ScrollRect : Behaviour {
		public float verticalNormalizedPosition = 1f;
	}
}
