// Stand-in for the Unity engine's immediate-mode GUI and gizmos (nothing is drawn): GUI, GUIContent, Gizmos,
// ScaleMode.
namespace UnityEngine
{
	public enum ScaleMode
	{
		StretchToFill,
		ScaleAndCrop,
		ScaleToFit
	}

	public class GUIContent
	{
		public string text;

		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
	}

	/// <summary>OnGUI drawing: there is no screen to draw on, so draws do nothing and buttons are never pressed.</summary>
	public static partial class GUI
	{
		public static int depth;
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
	}

	/// <summary>Editor-only drawing of scene helpers: nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
