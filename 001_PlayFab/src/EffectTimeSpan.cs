using System;

/// <summary>
/// When a sequence step or effect definition runs, in seconds of its group's time.
/// </summary>
[Serializable]
public class EffectTimeSpan
{
	public float startTime = 0f;
	public float duration = 1f;

	public float endTime
	{
		get { return startTime + duration; }
	}
}
