// Stand-in for UnityEngine's attributes and static services: Debug (prints to the console), Application,
// PlayerPrefs (a JSON file in Application.persistentDataPath), Random (seedable), Input and Screen
// (no device: nothing is pressed), SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class PropertyAttribute : Attribute { public int order { get; set; } }
	public sealed class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	public sealed class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
	public sealed class SpaceAttribute : PropertyAttribute { public readonly float height; public SpaceAttribute(float height) { this.height = height; } }
	public sealed class RangeAttribute : PropertyAttribute
	{
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}

	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		/// <summary>
		/// Always true here, unlike Unity, where a release build gives false.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static bool developerConsoleVisible { get; set; }
		public static void Log(object message) { Write(LogType.Log, message); }
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
		public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
		/// <summary>
		/// Only logs a line, unlike Unity, where Debug.Break pauses the editor.
		/// </summary>
		public static void Break() { Write(LogType.Log, "Debug.Break"); }
		public static void DebugBreak() { Write(LogType.Log, "Debug.DebugBreak"); }
		public static void ClearDeveloperConsole() { }

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			if (type == LogType.Error || type == LogType.Exception) EngineLoop.errorCount++;
			Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
			Application.Raise(text, type == LogType.Exception ? message.ToString() : "", type);
		}
	}

	public enum SystemLanguage { English = 10, French = 14, German = 15, Italian = 21, Japanese = 22, Portuguese = 28, Russian = 30, Spanish = 34, Unknown = 42 }
	public enum RuntimePlatform { Android = 11, IPhonePlayer = 8, LinuxPlayer = 13 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		// The one handler that RegisterLogCallback keeps: a new one replaces it, null unhooks it.
		static LogCallback registered;
		public static void RegisterLogCallback(LogCallback handler) { registered = handler; }
		internal static void Raise(string condition, string stackTrace, LogType type)
		{
			if (logMessageReceived != null) logMessageReceived(condition, stackTrace, type);
			if (registered != null) registered(condition, stackTrace, type);
		}

		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(EngineLoop.persistentDataPath); return EngineLoop.persistentDataPath; }
		}
		/// <summary>
		/// These are fixed values. Unity gives the version set in the player settings and the
		/// platform the game actually runs on.
		/// </summary>
		public static string version { get { return "1.0"; } }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		// What the game asked the device to open, newest last (no browser here).
		public static readonly List<string> openedUrls = new List<string>();
		public static void OpenURL(string url) { openedUrls.Add(url); Debug.Log("OpenURL " + url); }
		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
		/// <summary>
		/// Only logs the request, unlike Unity, where Quit closes the player.
		/// </summary>
		public static void Quit() { Debug.Log("Application.Quit"); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string file;

		static Dictionary<string, object> Values
		{
			get
			{
				string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
				if (values == null || file != path)
				{
					file = path;
					values = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) : new Dictionary<string, object>();
				}
				return values;
			}
		}
		static PlayerPrefs() { EngineLoop.onReset += () => values = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is long ? (int)(long)v : defaultValue; }
		public static void SetFloat(string key, float value) { Values[key] = (double)value; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is double ? (float)(double)v : defaultValue; }
		// Unity writes the prefs at Save and when the player quits; the stand-in writes at Save and after each change.
		public static void Save() { File.WriteAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"), JsonConvert.SerializeObject(Values)); }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static void InitState(int seed) { rng = new System.Random(seed); }
		public static float value { get { return (float)rng.NextDouble(); } }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		/// <summary>
		/// The maximum is never returned because NextDouble stays below 1, unlike Unity's float
		/// Range, which includes both ends.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		public static Vector3 insideUnitSphere { get { return new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)).normalized * value; } }
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, BackQuote = 96, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow = 273, DownArrow, RightArrow, LeftArrow, F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// No device: no key, button or touch is down, and the pointer rests where the host put it.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static Touch[] touches { get { return new Touch[0]; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
	}

	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
	}

	public static class SystemInfo
	{
		// Each persistent folder is a device of its own (two starts that share a server are two devices).
		public static string deviceUniqueIdentifier { get { return Environment.MachineName + "-" + Environment.UserName + "-" + Path.GetFullPath(EngineLoop.persistentDataPath ?? ""); } }
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public struct LayerMask
	{
		/// <summary>
		/// Only Unity's built-in layer names are known here, so a name the project defines gives -1
		/// instead of the index that Unity would return.
		/// </summary>
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public int value;
		public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
		public static implicit operator int(LayerMask m) { return m.value; }
	}
}
