// Stand-in for UnityEngine.EventSystems: UIBehaviour (the base of the UI components), EventSystem, the event
// data, the pointer and drag handler interfaces, and EventTrigger, which raises the entries of the matching
// type. There is no input module: the host delivers a tap by calling a handler's method (or Button.onClick).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	// The scene's event system: the last one enabled is current.
	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();
		static EventSystem() { EngineLoop.onReset += systems.Clear; }
		public static EventSystem current { get { return systems.Count > 0 ? systems[systems.Count - 1] : null; } }
		protected virtual void OnEnable() { systems.Add(this); }
		protected virtual void OnDisable() { systems.Remove(this); }
	}

	public class BaseEventData
	{
		readonly EventSystem m_EventSystem;
		public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
	}
	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public enum EventTriggerType { PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, BeginDrag = 13, EndDrag = 14 }

	// Raises, for each pointer or drag event it receives, the callbacks of the entries of that type.
	public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		[Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		[SerializeField] List<Entry> m_Delegates;
		public List<Entry> triggers
		{
			get { if (m_Delegates == null) m_Delegates = new List<Entry>(); return m_Delegates; }
			set { m_Delegates = value; }
		}

		void Execute(EventTriggerType id, BaseEventData eventData)
		{
			foreach (Entry e in triggers.ToArray())
				if (e.eventID == id && e.callback != null) e.callback.Invoke(eventData);
		}
		public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
		public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
		public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
		public virtual void OnBeginDrag(PointerEventData eventData) { Execute(EventTriggerType.BeginDrag, eventData); }
		public virtual void OnDrag(PointerEventData eventData) { Execute(EventTriggerType.Drag, eventData); }
		public virtual void OnEndDrag(PointerEventData eventData) { Execute(EventTriggerType.EndDrag, eventData); }
	}
}
