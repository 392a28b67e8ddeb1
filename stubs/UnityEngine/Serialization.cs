// Stand-in for Unity's serialization: which fields Unity keeps (public or [SerializeField], not
// [NonSerialized]), the copy that Instantiate makes of a GameObject tree (references inside the tree
// re-pointed to the copy), and the filling of objects from JSON (JsonUtility, Resources assets).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	internal static class Serialization
	{
		internal static IEnumerable<FieldInfo> Fields(Type type)
		{
			List<FieldInfo> fields = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						fields.Insert(0, f);
			return fields;
		}

		// Unity's serializer leaves no serialized field null: strings are empty, arrays and lists
		// empty, [Serializable] classes built (to a limited depth).
		internal static void InitSerialized(object o, int depth = 0)
		{
			// Nested [Serializable] objects are built only down to depth 6, so seven levels
			// counting the starting object. Unity's serializer stops at a depth limit of 10.
			if (depth > 6) return;
			foreach (FieldInfo f in Fields(o.GetType()))
			{
				if (f.GetValue(o) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(o, "");
				else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
				else if (!typeof(Object).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
				{
					object v = Activator.CreateInstance(t);
					InitSerialized(v, depth + 1);
					f.SetValue(o, v);
				}
			}
		}

		internal static object Clone(Object original, Transform parent, bool worldPositionStays, bool place = false, Vector3 position = default(Vector3), Quaternion rotation = default(Quaternion))
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject source = comp != null ? comp.gameObject : original as GameObject;
			if (source == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>();
			EngineLoop.suspend++;
			GameObject root;
			try
			{
				root = CloneTree(source, map);
				foreach (KeyValuePair<object, object> pair in map.ToArray())
					if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
				root.name = source.name + "(Clone)";
				if (parent != null) root.transform.SetParent(parent, worldPositionStays);
				if (place) { root.transform.position = position; root.transform.rotation = rotation; }
			}
			finally { EngineLoop.suspend--; }
			EngineLoop.Refresh(root);
			return comp != null ? (Object)map[comp] : root;
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name, false);
			go.tag = source.tag;
			go.layer = source.layer;
			if (!source.activeSelf) go.SetActive(false);
			map[source] = go;
			if (source.transform is RectTransform) go.AddComponent(source.transform.GetType());
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
				if (!c.destroyed && !(c is Transform))
				{
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.Attach(go);
					go.components.Add(copy);
					map[c] = copy;
				}
			CopyFields(source.transform, go.transform, map);
			foreach (Transform child in source.transform.children)
			{
				GameObject cc = CloneTree(child.gameObject, map);
				cc.transform.m_Parent = go.transform;
				go.transform.children.Add(cc.transform);
			}
			return go;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map));
		}

		static object CopyValue(object v, Type type, Dictionary<object, object> map)
		{
			if (v == null || v is string || type.IsPrimitive || type.IsEnum) return v;
			if (v is Object)
			{
				object mapped;
				return map.TryGetValue(v, out mapped) ? mapped : v;
			}
			if (v is Array)
			{
				Array a = (Array)v, copy = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), type.GetElementType(), map), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)v) list.Add(CopyValue(item, type.GetGenericArguments()[0], map));
				return list;
			}
			if (type.IsValueType) return v;
			// A public or [SerializeField] field whose class is not [Serializable] becomes null in
			// the copy, overwriting what the copy's field initializers set. Unity does not
			// serialize such a field, so its clone keeps the value the constructor gave.
			if (!type.IsDefined(typeof(SerializableAttribute), false)) return null;
			object o = Activator.CreateInstance(v.GetType(), true);
			CopyFields(v, o, map);
			return o;
		}

		// JSON as Unity reads and writes it: the serialized fields only.
		internal static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new FieldResolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
		};

		class FieldResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				return Fields(objectType).Cast<MemberInfo>().ToList();
			}
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
			{
				JsonProperty p = base.CreateProperty(member, ms);
				p.Readable = p.Writable = true;
				if (typeof(Object).IsAssignableFrom(p.PropertyType)) p.Converter = new AssetReference();
				Type item = p.PropertyType.IsArray ? p.PropertyType.GetElementType()
					: p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(List<>) ? p.PropertyType.GetGenericArguments()[0] : null;
				if (item != null && typeof(Object).IsAssignableFrom(item)) p.ItemConverter = new AssetReference();
				return p;
			}
			protected override JsonContract CreateContract(Type objectType)
			{
				JsonContract c = base.CreateContract(objectType);
				if (c is JsonObjectContract && typeof(Object).IsAssignableFrom(objectType)) c.DefaultCreator = () => Activator.CreateInstance(objectType, true);
				return c;
			}
		}

		// A field that refers to another asset holds that asset's Resources path; "#Child/Path" and
		// "#Child/Path:Type" name an object inside the prefab being built.
		class AssetReference : JsonConverter
		{
			public override bool CanConvert(Type t) { return typeof(Object).IsAssignableFrom(t); }
			public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer s)
			{
				if (reader.TokenType == JsonToken.StartObject)
				{
					Object inline = (Object)Activator.CreateInstance(t, true);
					s.Populate(reader, inline);
					return inline;
				}
				if (reader.TokenType != JsonToken.String) { JToken.Load(reader); return null; }
				string path = (string)reader.Value;
				if (path.StartsWith("#")) return null;
				return Resources.Load(path, t);
			}
			public override void WriteJson(JsonWriter writer, object value, JsonSerializer s)
			{
				// An object reference is written as the referenced object's name. Unity's
				// JsonUtility writes it as an instance ID.
				writer.WriteValue(value == null ? null : ((Object)value).name);
			}
		}

		internal static void Populate(object target, JObject json)
		{
			using (JsonReader r = json.CreateReader()) JsonSerializer.Create(settings).Populate(r, target);
		}

		// Builds a prefab from its JSON tree: { name, tag, layer, active, position, rotation, scale, components:
		// [ { type, fields... } ], children: [ ... ] }.
		internal static GameObject BuildPrefab(JObject json)
		{
			List<Action> links = new List<Action>();
			bool was = EngineLoop.buildingAsset;
			EngineLoop.buildingAsset = true;
			try
			{
				GameObject root = BuildNode(json, null, links, null);
				foreach (Action link in links) link();
				return root;
			}
			finally { EngineLoop.buildingAsset = was; }
		}

		static GameObject BuildNode(JObject json, Transform parent, List<Action> links, GameObject root)
		{
			GameObject go = new GameObject((string)json["name"] ?? "GameObject", true);
			root = root ?? go;
			if (json["tag"] != null) go.tag = (string)json["tag"];
			if (json["layer"] != null) go.layer = (int)json["layer"];
			if (json["active"] != null && !(bool)json["active"]) go.SetActive(false);
			if (parent != null) { go.transform.m_Parent = parent; parent.children.Add(go.transform); }
			if (json["position"] != null) go.transform.m_LocalPosition = json["position"].ToObject<Vector3>(JsonSerializer.Create(settings));
			if (json["rotation"] != null) go.transform.m_LocalRotation = Quaternion.Euler(json["rotation"].ToObject<Vector3>(JsonSerializer.Create(settings)));
			if (json["scale"] != null) go.transform.m_LocalScale = json["scale"].ToObject<Vector3>(JsonSerializer.Create(settings));
			foreach (JObject cj in (json["components"] as JArray ?? new JArray()).Cast<JObject>())
			{
				Type type = FindType((string)cj["type"]);
				Component c = typeof(Transform).IsAssignableFrom(type) ? go.AddComponent(type) : (Component)Activator.CreateInstance(type, true);
				if (!(c is Transform)) { c.Attach(go); go.components.Add(c); }
				InitSerialized(c);
				JObject fields = (JObject)cj.DeepClone();
				fields.Remove("type");
				Populate(c, fields);
				foreach (JProperty p in fields.Properties())
					if (p.Value.Type == JTokenType.String && ((string)p.Value).StartsWith("#"))
					{
						FieldInfo f = Fields(type).FirstOrDefault(x => x.Name == p.Name);
						string path = (string)p.Value;
						GameObject r = root;
						if (f != null) links.Add(() => f.SetValue(c, Resolve(r, path, f.FieldType)));
					}
			}
			foreach (JObject child in (json["children"] as JArray ?? new JArray()).Cast<JObject>())
				BuildNode(child, go.transform, links, root);
			return go;
		}

		static object Resolve(GameObject root, string path, Type type)
		{
			string[] parts = path.Substring(1).Split(':');
			Transform t = parts[0] == "" ? root.transform : root.transform.Find(parts[0]);
			if (t == null) return null;
			if (parts.Length > 1) return t.gameObject.GetComponent(FindType(parts[1]));
			if (type == typeof(GameObject)) return t.gameObject;
			return type == typeof(Transform) ? t : t.gameObject.GetComponent(type);
		}

		internal static Type FindType(string name)
		{
			foreach (Type t in typeof(Serialization).Assembly.GetTypes())
				if (t.Name == name || t.FullName == name) return t;
			throw new ArgumentException("No type named " + name);
		}
	}
}
