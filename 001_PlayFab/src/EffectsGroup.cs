using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A timeline of effect definitions played against inputs (source, target, colour, direction...).
/// While exec is on, LateUpdate advances time (scaled by timeScale) and runs every definition of every
/// sequence. Callers chain SetInput and ListenEvent on it: each run raises "START", "HIT" and "END"
/// once. An EVENT definition raises its event at its start time; an event the sequences do not
/// declare is raised for them ("START" when the run begins, the others once time passes maxTime, in
/// the order START, HIT, END), so a caller's damage and queue callbacks always come. Listeners
/// added before a run belong to that run: a trigger during a run does not take its events.
/// </summary>
[ExecuteInEditMode]
public class EffectsGroup : MonoBehaviour
{
	public const string EVENT_START = "START";
	public const string EVENT_HIT = "HIT";
	public const string EVENT_END = "END";

	/// <summary>
	/// One track of the timeline.
	/// </summary>
	[Serializable]
	public class EffectSequence
	{
		public string name;
		public List<EffectDefinition> effects = new List<EffectDefinition>();
	}

	// Animator trigger and state of the owner that plays with this group.
	public string animationName = "Attack";

	public List<EffectSequence> sequences = new List<EffectSequence>();

	// Seconds into the current run, how fast it runs, and whether it runs.
	public float time = 0f;
	public float timeScale = 1f;
	public bool exec = false;

	private Dictionary<EffectDefinition.INPUT_NAME, object> _inputs = new Dictionary<EffectDefinition.INPUT_NAME, object>();
	// Listeners wait for the next run; when it begins they become that run's own.
	private Dictionary<string, List<Action>> _listeners = new Dictionary<string, List<Action>>();
	private Dictionary<string, List<Action>> _runListeners = new Dictionary<string, List<Action>>();
	private HashSet<string> _raised = new HashSet<string>();
	private bool _running = false;
	private Animator _animator;

	/// <summary>
	/// End of the last definition or step of any sequence: the run is over once time passes it.
	/// </summary>
	public float maxTime
	{
		get
		{
			float max = 0f;
			foreach (var sequence in sequences)
			{
				if (sequence == null || sequence.effects == null)
					continue;
				foreach (var effect in sequence.effects)
				{
					if (effect == null)
						continue;
					max = Mathf.Max(max, effect.timeSpan.endTime);
					foreach (var element in effect.elements)
					{
						if (element != null)
							max = Mathf.Max(max, element.timeSpan.endTime);
					}
				}
			}
			return max;
		}
	}

	protected virtual void LateUpdate()
	{
		if (!exec)
		{
			_running = false;
			return;
		}

		// A run begins on the first frame with exec switched on.
		if (!_running)
		{
			_running = true;
			_raised.Clear();
			_runListeners = _listeners;
			_listeners = new Dictionary<string, List<Action>>();
			if (!DeclaresEvent(EVENT_START))
				RaiseEvent(EVENT_START);
		}

		time += Time.deltaTime * timeScale;

		foreach (var sequence in sequences)
		{
			if (sequence == null || sequence.effects == null)
				continue;
			foreach (var effect in sequence.effects)
			{
				if (effect != null)
					effect.Exec(time);
			}
		}

		if (time > maxTime)
		{
			RaiseEvent(EVENT_START);
			RaiseEvent(EVENT_HIT);
			RaiseEvent(EVENT_END);
		}
	}

	/// <summary>
	/// The Animator of the owner (this object or the nearest parent that has one).
	/// </summary>
	public Animator GetAnimator()
	{
		if (_animator == null)
			_animator = GetComponentInParent<Animator>();
		return _animator;
	}

	/// <summary>
	/// Forgets the listeners waiting for the next run, before a new run is set up. A run still
	/// going keeps its own listeners.
	/// </summary>
	public void ResetEvents()
	{
		_listeners.Clear();
	}

	public EffectsGroup SetInput(EffectDefinition.INPUT_NAME inputName, object value)
	{
		_inputs[inputName] = value;
		return this;
	}

	/// <summary>
	/// The input as T, or defaultValue when it is unset, null, a destroyed object or of another type.
	/// Numbers convert between int and float (DIRECTION is set as either).
	/// </summary>
	public T GetInput<T>(EffectDefinition.INPUT_NAME inputName, T defaultValue = default(T))
	{
		object value;
		if (!_inputs.TryGetValue(inputName, out value) || value == null)
			return defaultValue;

		UnityEngine.Object unityObject = value as UnityEngine.Object;
		if ((object)unityObject != null && unityObject == null)
			return defaultValue;

		if (value is T)
			return (T)value;

		if ((value is int || value is float || value is double) &&
			(typeof(T) == typeof(int) || typeof(T) == typeof(float) || typeof(T) == typeof(double)))
			return (T)Convert.ChangeType(value, typeof(T));

		return defaultValue;
	}

	public EffectsGroup ListenEvent(string eventName, Action callback)
	{
		List<Action> list;
		if (!_listeners.TryGetValue(eventName, out list))
		{
			list = new List<Action>();
			_listeners[eventName] = list;
		}
		list.Add(callback);
		return this;
	}

	/// <summary>
	/// Calls the current run's listeners of eventName, in the order they were added; once per run.
	/// </summary>
	public void RaiseEvent(string eventName)
	{
		if (string.IsNullOrEmpty(eventName) || _raised.Contains(eventName))
			return;
		_raised.Add(eventName);

		List<Action> list;
		if (!_runListeners.TryGetValue(eventName, out list))
			return;
		foreach (Action callback in list.ToArray())
		{
			if (callback != null)
				callback();
		}
	}

	// True when an EVENT definition of the sequences raises eventName at its own time.
	private bool DeclaresEvent(string eventName)
	{
		foreach (var sequence in sequences)
		{
			if (sequence == null || sequence.effects == null)
				continue;
			foreach (var effect in sequence.effects)
			{
				if (effect != null && effect.contentType == EffectDefinition.CONTENT_TYPE.EVENT && effect.eventName == eventName)
					return true;
			}
		}
		return false;
	}
}
