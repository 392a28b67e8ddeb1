// Stand-in for UnityEngine.UI's controls: Selectable, Button, Toggle, Slider, Dropdown and InputField. They keep
// their values in serialized fields (so Instantiate copies them); a tap (OnPointerClick, or
// Button.onClick.Invoke() from the host) does what it does in Unity when the control is active and interactable.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Selectable : UIBehaviour
	{
		[SerializeField] bool m_Interactable = true;

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

		// Interactable itself and not blocked by a CanvasGroup above it, as in Unity.
		public virtual bool IsInteractable()
		{
			if (!m_Interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
				{
					if (!g.enabled) continue;
					if (!g.interactable) return false;
					if (g.ignoreParentGroups) return true;
				}
			}
			return true;
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable()) m_OnClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[SerializeField] bool m_IsOn;
		public bool isOn { get { return m_IsOn; } set { m_IsOn = value; } }
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable()) m_IsOn = !m_IsOn;
		}
	}

	public class Slider : Selectable
	{
		[SerializeField] float m_MinValue, m_MaxValue = 1, m_Value;
		[SerializeField] bool m_WholeNumbers;
		public float value
		{
			get { return m_Value; }
			set { m_Value = Mathf.Clamp(value, m_MinValue, m_MaxValue); if (m_WholeNumbers) m_Value = Mathf.Round(m_Value); }
		}
	}

	// A tap opens its list ("Dropdown List", an "Item N" with the option's text for each option); a tap on an item
	// picks it and closes the list.
	public class Dropdown : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class OptionData
		{
			[SerializeField] string m_Text;
			public OptionData() { }
			public OptionData(string text) { m_Text = text; }
			public string text { get { return m_Text; } set { m_Text = value; } }
		}

		[SerializeField] Text m_CaptionText;
		[SerializeField] List<OptionData> m_Options = new List<OptionData>();
		[SerializeField] int m_Value;

		public List<OptionData> options { get { return m_Options; } }
		public Text captionText { get { return m_CaptionText; } set { m_CaptionText = value; RefreshShownValue(); } }
		public int value
		{
			get { return m_Value; }
			set
			{
				if (m_Options.Count == 0) return;
				m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
				RefreshShownValue();
			}
		}
		// The caption shows the chosen option.
		public void RefreshShownValue()
		{
			if (m_CaptionText != null) m_CaptionText.text = m_Options.Count > 0 ? m_Options[Mathf.Clamp(m_Value, 0, m_Options.Count - 1)].text : "";
		}
		public void AddOptions(List<string> options)
		{
			foreach (string s in options) m_Options.Add(new OptionData(s));
			RefreshShownValue();
		}
		public void ClearOptions() { m_Options.Clear(); m_Value = 0; RefreshShownValue(); }

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!IsActive() || !IsInteractable() || transform.Find("Dropdown List") != null) return;
			GameObject list = new GameObject("Dropdown List");
			list.transform.SetParent(transform, false);
			for (int i = 0; i < m_Options.Count; i++)
			{
				GameObject item = new GameObject("Item " + i);
				item.transform.SetParent(list.transform, false);
				item.AddComponent<Text>().text = m_Options[i].text;
				item.AddComponent<DropdownItem>().index = i;
			}
		}

		public class DropdownItem : MonoBehaviour, IPointerClickHandler
		{
			public int index;
			public void OnPointerClick(PointerEventData eventData)
			{
				Dropdown dropdown = GetComponentInParent<Dropdown>();
				dropdown.value = index;
				Destroy(transform.parent.gameObject);
			}
		}
	}

	public class InputField : Selectable
	{
		[SerializeField] protected string m_Text = "";
		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
	}
}
