using UnityEngine;

/// <summary>
/// An effect shown on a unit or summoner while a state or buff lasts (shield, immobilize, poison,
/// attack buff...). ApplyTo puts it on its bearer; it fades in, loops until its duration ends or
/// Abort is called, fades out and goes back to the pool. It keeps its own clock: each frame adds
/// the frame time, unless a subclass or an owner already moved the time this frame.
/// </summary>
public class StateEffect : EffectBase
{
	private float _clockMark = 0f;

	public override void Update()
	{
		if (!isInPool && _time == _clockMark)
			_time += Time.deltaTime;
		base.Update();
		_clockMark = _time;
	}

	/// <summary>
	/// Puts the effect on gameObject, at its origin; it follows it until it is pushed in the pool.
	/// </summary>
	public virtual void ApplyTo(GameObject gameObject)
	{
		transform.SetParent(gameObject.transform, false);
		transform.localPosition = Vector3.zero;
	}

	/// <summary>
	/// Ends the state now: the fade-out starts from this frame. An effect not shown yet goes back
	/// to the pool at once.
	/// </summary>
	public void Abort()
	{
		if (isInPool)
			return;

		if (_state == EffectState.START)
		{
			PushInPool();
			return;
		}

		if (_time < duration - fadeOutDuration)
			duration = _time + fadeOutDuration;
	}

	protected override void OnEffectEnd()
	{
		PushInPool();
	}

	public override IPoolable PullFromPool()
	{
		IPoolable pulled = base.PullFromPool();
		_clockMark = _time;
		return pulled;
	}
}
