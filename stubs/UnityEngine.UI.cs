// Stand-in for the engine's UI (UnityEngine.UI): the widgets keep the values the scripts set; nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Color color = new Color(1, 1, 1, 1);
		public bool raycastTarget = true;
		public float fillAmount = 1;
	}

	public class RawImage : Behaviour
	{
	}

	public class Button : Behaviour
	{
	}

	public class InputField : Behaviour
	{
		public string text = "";
	}
}
