// Stand-in for the Unity engine's immediate-mode GUI and gizmos (nothing is drawn): GUI, GUIElement, GUIText,
// GUITexture, GUIStyle, GUIContent, Gizmos, ScaleMode, TextAnchor, Font.
namespace UnityEngine
{
	public enum ScaleMode
	{
		StretchToFill,
		ScaleAndCrop,
		ScaleToFit
	}

	public enum TextAnchor
	{
		UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
	}

	public class Font : Object
	{
	}

	public class GUIStyle
	{
		public int fontSize;
		public Font font;
		public TextAnchor alignment;
		public bool wordWrap;
	}

	public class GUIContent
	{
		public string text;
		public Texture image;

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
	}

	/// <summary>OnGUI drawing: there is no screen to draw on, so draws do nothing and buttons are never pressed.</summary>
	public static partial class GUI
	{
		public static int depth;
		public static Color color = Color.white;
		public static bool enabled = true;

		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Box(Rect position, string text) { }
		public static bool Button(Rect position, string text) { return false; }
	}

	public class GUIElement : Behaviour
	{
	}

	public class GUIText : GUIElement
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public int fontSize;
		public Font font;
		public TextAnchor anchor;
		public Vector2 pixelOffset;
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = Color.gray;
		public Rect pixelInset;
	}

	/// <summary>Editor-only drawing of scene helpers: nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
