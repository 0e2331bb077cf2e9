// Stand-in for the Unity engine's UI: images, buttons and texts.
namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Color color = Color.white;
		public float fillAmount = 1;
		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Button : Behaviour { }

	public class Text : Behaviour
	{
		public string text = "";
	}
}
