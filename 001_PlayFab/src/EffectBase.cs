using UnityEngine;

/// <summary>
/// Base of the pooled visual effects. Time runs from 0 to duration through the phases START (one
/// frame: Initialize and Update_START), FADEIN (the first fadeInDuration seconds, fadeInCurve read on
/// normalized time), LOOP and FADEOUT (the last fadeOutDuration seconds); then END. Each phase hook is
/// called every frame of its phase, after the eval values are set. A plain effect is driven: its
/// owner writes time (an EffectInstance, a multiple-instances step) and gives it back to the pool.
/// AutoUpdateEffect and StateEffect keep their own clock and go back to the pool at their END.
/// </summary>
public class EffectBase : MonoBehaviour, IPoolable
{
	public enum EffectState
	{
		START,
		FADEIN,
		LOOP,
		FADEOUT,
		END
	}

	public AnimationCurve fadeInCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
	public float fadeInDuration = 0.2f;
	public AnimationCurve fadeOutCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
	public float fadeOutDuration = 0.2f;
	public float duration = 1f;

	// Curve values of the current frame, and the seconds spent in each fade.
	protected float fadeInEvalValue;
	protected float fadeOutEvalValue;
	protected float fadeInCurrentTime;
	protected float fadeOutCurrentTime;

	protected float _time = 0f;
	protected EffectState _state = EffectState.START;

	// Name the EffectManager's pool keeps this effect under.
	[System.NonSerialized] public string poolName;

	private bool _inPool = true;
	private int _useCount = 0;
	private bool _defaultsSaved = false;
	private Vector3 _defaultScale = Vector3.one;
	private AnimationCurve _defaultFadeInCurve;
	private AnimationCurve _defaultFadeOutCurve;
	private float _defaultFadeInDuration;
	private float _defaultFadeOutDuration;
	private float _defaultDuration;

	public float time
	{
		get { return _time; }
		set { _time = value; }
	}

	public EffectState state
	{
		get { return _state; }
	}

	public bool isInPool
	{
		get { return _inPool; }
	}

	// Counts the pulls, so an owner can tell that the effect went on to another use.
	public int useCount
	{
		get { return _useCount; }
	}

	private void Awake()
	{
		SaveDefaults();
	}

	public virtual void Update()
	{
		if (_inPool)
			return;

		if (_state == EffectState.START)
		{
			Initialize();
			Update_START();
			if (_state == EffectState.START)
				ChangeState(EffectState.FADEIN);
		}

		if (_state == EffectState.END)
			return;

		float fadeOutStart = duration - fadeOutDuration;
		if (_time < fadeInDuration && _time < fadeOutStart)
		{
			ChangeState(EffectState.FADEIN);
			fadeInCurrentTime = Mathf.Max(0f, _time);
			fadeInEvalValue = fadeInCurve.Evaluate(fadeInCurrentTime / fadeInDuration);
			Update_FADEIN();
		}
		else if (_time < fadeOutStart)
		{
			ChangeState(EffectState.LOOP);
			Update_LOOP();
		}
		else
		{
			// The frame that passes the end still shows the last fade-out value.
			ChangeState(EffectState.FADEOUT);
			fadeOutCurrentTime = Mathf.Min(_time - fadeOutStart, fadeOutDuration);
			fadeOutEvalValue = fadeOutCurve.Evaluate(fadeOutDuration > 0f ? fadeOutCurrentTime / fadeOutDuration : 1f);
			Update_FADEOUT();

			if (_time >= duration && _state == EffectState.FADEOUT)
			{
				ChangeState(EffectState.END);
				OnEffectEnd();
			}
		}
	}

	/// <summary>
	/// Called on the first frame of each use, before Update_START: subclasses cache and reset their
	/// parts here.
	/// </summary>
	protected virtual void Initialize()
	{
		fadeInEvalValue = fadeInCurve.Evaluate(0f);
		fadeOutEvalValue = fadeOutCurve.Evaluate(0f);
		fadeInCurrentTime = 0f;
		fadeOutCurrentTime = 0f;
	}

	protected void ChangeState(EffectState newState)
	{
		_state = newState;
	}

	// Phase hooks: the base keeps only the timing, subclasses draw.
	protected virtual void Update_START()
	{
	}

	protected virtual void Update_FADEIN()
	{
	}

	protected virtual void Update_LOOP()
	{
	}

	protected virtual void Update_FADEOUT()
	{
	}

	/// <summary>
	/// Reached END. A driven effect waits for its owner to push it; self-timed ones push themselves.
	/// </summary>
	protected virtual void OnEffectEnd()
	{
	}

	/// <summary>
	/// Back to START with the clock at zero, shown at the prefab's scale. Overrides set their own
	/// values (duration, rotation...) before chaining here.
	/// </summary>
	public virtual IPoolable PullFromPool()
	{
		SaveDefaults();
		_inPool = false;
		_useCount++;
		_time = 0f;
		ChangeState(EffectState.START);
		transform.localScale = _defaultScale;
		if (!gameObject.activeSelf)
			gameObject.SetActive(true);
		return this;
	}

	/// <summary>
	/// Hidden and handed to the EffectManager's pool with the prefab's timing restored; destroyed
	/// when the pool is off. A second push of the same use does nothing.
	/// </summary>
	public virtual IPoolable PushInPool()
	{
		if (_inPool)
			return this;
		_inPool = true;

		fadeInCurve = _defaultFadeInCurve;
		fadeOutCurve = _defaultFadeOutCurve;
		fadeInDuration = _defaultFadeInDuration;
		fadeOutDuration = _defaultFadeOutDuration;
		duration = _defaultDuration;

		EffectManager manager = EffectManager.instance;
		if (manager != null && manager.pool.enabled)
			manager.pool.Put(this);
		else
			Destroy(gameObject);
		return this;
	}

	private void SaveDefaults()
	{
		if (_defaultsSaved)
			return;
		_defaultsSaved = true;
		_defaultScale = transform.localScale;
		_defaultFadeInCurve = fadeInCurve;
		_defaultFadeOutCurve = fadeOutCurve;
		_defaultFadeInDuration = fadeInDuration;
		_defaultFadeOutDuration = fadeOutDuration;
		_defaultDuration = duration;
	}
}
