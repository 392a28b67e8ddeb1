using UnityEngine;

/// <summary>
/// An effect that runs on its own clock: each frame adds the frame time, and at its END it goes
/// back to the pool. For effects spawned and left alone (the copies an effect drops on a row or a
/// loop).
/// </summary>
public class AutoUpdateEffect : EffectBase
{
	public override void Update()
	{
		if (!isInPool)
			_time += Time.deltaTime;
		base.Update();
	}

	protected override void OnEffectEnd()
	{
		PushInPool();
	}
}
