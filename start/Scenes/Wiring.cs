using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// The inspector's part of a scene: each reference field of a scene component that its builder left empty gets the
// plainest object for it, a child named after the field (a GameObject, or one holding the field's component, whose
// own fields are filled the same way); an empty list or array field is empty, as Unity loads it. Art stays empty.
public static class Wiring
{
	public static T Fill<T>(T component) where T : Component { Fill(component, 3); return component; }

	static void Fill(Component component, int depth)
	{
		for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				bool inspector = f.IsPublic ? !f.IsNotSerialized && f.GetCustomAttribute<HideInInspector>() == null : f.GetCustomAttribute<SerializeField>() != null;
				object value = f.GetValue(component);
				if (!inspector || value is UnityEngine.Object && (UnityEngine.Object)value || value != null && !(value is UnityEngine.Object)) continue;
				Type t = f.FieldType;
				if (typeof(IList).IsAssignableFrom(t))
					f.SetValue(component, t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t));
				else if (t == typeof(GameObject))
					f.SetValue(component, MatchScene.Make(f.Name, component.transform));
				else if (t == typeof(Transform) || t == typeof(RectTransform))
					f.SetValue(component, MatchScene.Make(f.Name, component.transform).transform);
				else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && depth > 0 && (t.Namespace == null || t.Namespace.StartsWith("UnityEngine") || t.Namespace == "TMPro"))
				{
					GameObject child = MatchScene.Make(f.Name, component.transform);
					child.SetActive(false);
					Component made = child.AddComponent(t);
					if (t.Namespace == null) Fill(made, depth - 1);
					f.SetValue(component, made);
					child.SetActive(true);
				}
			}
	}

	// count objects under parent, named name and their number (a row of stars, of slots).
	public static GameObject[] Items(string name, Transform parent, int count)
	{
		GameObject[] items = new GameObject[count];
		for (int i = 0; i < count; i++) items[i] = MatchScene.Make(name + i, parent);
		return items;
	}

	// A button under parent, named name, whose tap calls action.
	public static Button Button(string name, Transform parent, UnityAction action)
	{
		Button button = MatchScene.Ui<Button>(name, parent);
		button.onClick.AddListener(action);
		return button;
	}
}
