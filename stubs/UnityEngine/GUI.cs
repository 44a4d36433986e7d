// Stand-in for the Unity engine: immediate-mode GUI that draws nothing and keeps this frame's labels and buttons.
namespace UnityEngine
{
	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class GUI
	{
		public static Color color = Color.white;

		public static void Label(Rect position, string text) { Keep(position, text); }
		/// <summary>
		/// The style is ignored here; Unity draws the text with the style's font size and color.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) { Keep(position, text); }

		public static bool Button(Rect position, string text)
		{
			Keep(position, text);
			return Input.Clicked.HasValue && position.Contains(Input.Clicked.Value);
		}

		static void Keep(Rect position, string text)
		{
			EngineHost.GuiLabels.Add(new System.Collections.Generic.KeyValuePair<Rect, string>(position, text));
		}

		internal static void BeginFrame() { EngineHost.GuiLabels.Clear(); }
	}
}
