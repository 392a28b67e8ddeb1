// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUILayout) and Handheld. Nothing is drawn: the buttons,
// labels and windows of the last frame's OnGUI are listed in GUI.drawn. A button answers true in the frame
// when the host presses it (GUI.press, its text); toggles and scroll views keep the value they are given.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIContent
	{
		public string text;
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public string tooltip;
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
	}
	public class GUIStyleState { public Color textColor = Color.black; }
	public class GUIStyle
	{
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyle() { }
		public GUIStyle(GUIStyle other) { fontSize = other.fontSize; normal.textColor = other.normal.textColor; }
	}
	public sealed class GUILayoutOption { }

	public static class GUI
	{
		public static Color color = Color.white, contentColor = Color.white, backgroundColor = Color.white;
		public delegate void WindowFunction(int id);
		public static readonly List<string> drawn = new List<string>();
		public static string press;
		internal static bool Draw(string kind, string text) { drawn.Add(kind + " " + text); return kind == "button" && text == press; }
		public static bool Button(Rect position, string text) { return Draw("button", text); }
		public static bool Button(Rect position, GUIContent content) { return Draw("button", content.text); }
		public static void Label(Rect position, string text) { Draw("label", text); }
		public static void Label(Rect position, string text, GUIStyle style) { Draw("label", text); }
		public static void DragWindow() { }
		public static void DragWindow(Rect position) { }
	}

	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Draw("button", text); }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GUI.Draw("button", content.text); }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Draw("label", text); }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value; }
		public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) { return value; }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }
		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options)
		{
			GUI.Draw("window", text);
			func(id);
			return screenRect;
		}
	}

	public enum FullScreenMovieControlMode { Full = 0, Minimal = 1, CancelOnInput = 2, Hidden = 3 }
	public enum FullScreenMovieScalingMode { None = 0, AspectFit = 1, AspectFill = 2, Fill = 3 }

	// No screen to play on: the movies the game asked for are kept, newest last.
	public static class Handheld
	{
		public static readonly System.Collections.Generic.List<string> playedMovies = new System.Collections.Generic.List<string>();
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			playedMovies.Add(path);
			return true;
		}
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return PlayFullScreenMovie(path, bgColor, controlMode, FullScreenMovieScalingMode.AspectFit); }
	}
}

namespace UnityEngine
{
	// One device screen: the primary display, always on.
	public class Display
	{
		public static Display[] displays = { new Display() };
		public bool active = true;
		public int systemWidth { get { return Screen.width; } }
		public void Activate() { active = true; }
	}

	// No renderer: the combined objects are marked static, which is what batching asks of them.
	public static class StaticBatchingUtility
	{
		public static void Combine(GameObject[] gos, GameObject staticBatchRoot)
		{
			foreach (GameObject go in gos) if (go != null) go.isStatic = true;
		}
	}
}
