// Stand-in for UnityEngine's assets and their loading: Resources reads the output's Resources/ folder
// (ScriptableObjects from <path>.json, prefabs from <path>.prefab.json, animator controllers from
// <path>.controller.json, text assets from .txt/.csv/.json/.bytes); art has no file and loads as a blank
// placeholder of the asked type, named after its path. JsonUtility keeps Unity's field rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		[SerializeField] string m_Text = "";
		public TextAsset() { }
		public TextAsset(string text) { m_Text = text; }
		public string text { get { return m_Text; } }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(m_Text); } }
		public override string ToString() { return m_Text; }
	}

	public class Texture : Object
	{
		public virtual int width { get { return 1; } set { } }
		public virtual int height { get { return 1; } set { } }
	}
	public class Texture2D : Texture
	{
		public Texture2D() { }
		/// <summary>
		/// The size arguments are ignored: width and height always read 1 here, unlike Unity, where
		/// the new texture takes the given size.
		/// </summary>
		public Texture2D(int width, int height) { }
		// Four bytes (RGBA32) per pixel of the blank placeholder.
		public byte[] GetRawTextureData() { return new byte[width * height * 4]; }
	}
	public class Sprite : Object
	{
		public Texture2D texture = new Texture2D();
		public Rect rect { get { return new Rect(0, 0, 1, 1); } }
		public Rect textureRect { get { return rect; } }
		public Vector2 textureRectOffset { get { return Vector2.zero; } }
		public Bounds bounds { get { return new Bounds(Vector3.zero, Vector3.one); } }
		/// <summary>
		/// The rect and pivot arguments are ignored and rect always reads (0, 0, 1, 1), unlike
		/// Unity, where the sprite keeps the rectangle and pivot it was created with.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = texture.name }; }
	}
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader carrying that name, so this never returns null, unlike
		/// Unity, which returns null when no shader of that name exists.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
		public int renderQueue = 2000;
		[SerializeField] internal List<string> keys = new List<string>();
		[SerializeField] internal List<Vector4> values = new List<Vector4>();
		public Material() { }
		public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
		public Material(Material source) { name = source.name; shader = source.shader; color = source.color; mainTexture = source.mainTexture; mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale; keys = new List<string>(source.keys); values = new List<Vector4>(source.values); }
		public void SetFloat(string key, float value) { Set(key, new Vector4(value, 0, 0, 0)); }
		public float GetFloat(string key) { int i = keys.IndexOf(key); return i < 0 ? 0 : values[i].x; }
		public void SetColor(string key, Color value) { if (key == "_Color") color = value; else Set(key, value); }
		public Color GetColor(string key) { if (key == "_Color") return color; int i = keys.IndexOf(key); return i < 0 ? Color.clear : new Color(values[i].x, values[i].y, values[i].z, values[i].w); }
		public void SetVector(string key, Vector4 value) { Set(key, value); }
		public bool HasProperty(string key) { return key == "_Color" || keys.Contains(key); }
		void Set(string key, Vector4 value)
		{
			int i = keys.IndexOf(key);
			if (i < 0) { keys.Add(key); values.Add(value); } else values[i] = value;
		}
	}
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public Bounds bounds { get; set; }
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; }
	}
	public class AudioClip : Object
	{
		/// <summary>
		/// Always 0, unlike Unity, where length is the clip's duration in seconds.
		/// </summary>
		public float length { get { return 0; } }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static Resources() { EngineLoop.onReset += cache.Clear; }

		// The folder the game's data is read from: Resources/ beside the build output.
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		static readonly Type[] art = { typeof(Sprite), typeof(Texture), typeof(Texture2D), typeof(Material), typeof(Shader), typeof(Mesh), typeof(AudioClip) };

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type type)
		{
			string key = path + "|" + type.FullName;
			Object o;
			if (cache.TryGetValue(key, out o) && o != null) return o;
			o = Read(path, type);
			if (o != null) cache[key] = o;
			return o;
		}

		static Object Read(string path, Type type)
		{
			string file = Path.Combine(folder, path);
			if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject) || type == typeof(Object))
			{
				if (File.Exists(file + ".prefab.json"))
				{
					GameObject prefab = Serialization.BuildPrefab(JObject.Parse(File.ReadAllText(file + ".prefab.json")));
					prefab.name = Path.GetFileName(path);
					return type == typeof(GameObject) || type == typeof(Object) ? prefab : prefab.GetComponent(type);
				}
			}
			if (typeof(RuntimeAnimatorController).IsAssignableFrom(type) && File.Exists(file + ".controller.json"))
			{
				RuntimeAnimatorController c = (RuntimeAnimatorController)Activator.CreateInstance(type == typeof(Object) ? typeof(RuntimeAnimatorController) : type, true);
				Serialization.Populate(c, JObject.Parse(File.ReadAllText(file + ".controller.json")));
				c.name = Path.GetFileName(path);
				return c;
			}
			if (type == typeof(TextAsset) || type == typeof(Object))
				foreach (string ext in new[] { ".txt", ".csv", ".bytes" , ".json" })
					if (File.Exists(file + ext) && !(type == typeof(Object) && ext == ".json"))
						return new TextAsset(File.ReadAllText(file + ext)) { name = Path.GetFileName(path) };
			if (File.Exists(file + ".json") && (type == typeof(Object) || typeof(ScriptableObject).IsAssignableFrom(type)))
			{
				JObject json = JObject.Parse(File.ReadAllText(file + ".json"));
				Type t = json["$type"] != null ? Serialization.FindType((string)json["$type"]) : type;
				json.Remove("$type");
				if (!typeof(ScriptableObject).IsAssignableFrom(t)) return null;
				ScriptableObject so = (ScriptableObject)Activator.CreateInstance(t, true);
				Serialization.InitSerialized(so);
				so.name = Path.GetFileName(path);
				Serialization.Populate(so, json);
				EngineLoop.Call(so, "OnEnable", null);
				return so;
			}
			// Any path asked for as one of these types yields a fresh blank object named after the
			// path, so such loads never return null here, unlike Unity, which returns null when no
			// asset exists at the path.
			if (art.Any(a => a.IsAssignableFrom(type) && type != typeof(Object)))
			{
				Object placeholder = (Object)Activator.CreateInstance(type, true);
				placeholder.name = Path.GetFileName(path);
				return placeholder;
			}
			return null;
		}

		public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		// Every asset of the type in the folder (and its subfolders), by file name.
		public static Object[] LoadAll(string path, Type type)
		{
			string dir = Path.Combine(folder, path);
			if (!Directory.Exists(dir)) { Object one = Load(path, type); return one != null ? new[] { one } : new Object[0]; }
			List<Object> found = new List<Object>();
			foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
			{
				string rel = Path.GetRelativePath(folder, f).Replace('\\', '/');
				foreach (string ext in new[] { ".prefab.json", ".controller.json", ".json", ".txt", ".csv", ".bytes" })
					if (rel.EndsWith(ext)) { rel = rel.Substring(0, rel.Length - ext.Length); break; }
				Object o = Load(rel, type);
				if (o != null && !found.Contains(o)) found.Add(o);
			}
			return found.ToArray();
		}

	}

	public static class JsonUtility
	{
		public static string ToJson(object obj) { return ToJson(obj, false); }
		public static string ToJson(object obj, bool prettyPrint)
		{
			return obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, Serialization.settings);
		}
		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			object o = Activator.CreateInstance(type, true);
			FromJsonOverwrite(json, o);
			return o;
		}
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			Serialization.Populate(objectToOverwrite, JObject.Parse(json));
		}
	}
}
