/*
 * Serializable settings for a single effect entry: what to spawn, its fade curves and durations,
 * and its time span. It owns at most one EffectInstance at a time. Reset destroys the current
 * instance and records the owning group. Exec is then called with the group's time; it creates the
 * instance on the first call at or after startTime, and from the next call on it forwards the time
 * to that instance.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


[Serializable]
public class EffectDefinition  {
	public enum CONTENT_TYPE
    {
        EFFECT_PREFAB,
        SOURCE_GAMEOBJECT,
        TARGET_GAMEOBJECT,
        EVENT,
        SFX
    };

    public CONTENT_TYPE contentType = CONTENT_TYPE.EFFECT_PREFAB;
    public string contentValue;
    public AnimationCurve fadeInCurve = new AnimationCurve();
    public float fadeInDuration = 0.2f;
    public AnimationCurve fadeOutCurve = new AnimationCurve();
    public float fadeOutDuration = 0.2f;
    public EffectTimeSpan timeSpan = new EffectTimeSpan();
    public string eventName;
    public string sfxName;

    [SerializeField]
    public List<EffectSequenceElement> elements = new List<EffectSequenceElement>();

    private EffectsGroup parentEffectGroup;

    public void EditorClampValues()
{
    // Keeps both fades within the span. For example, with duration 1 and fadeOut 0.2, fadeIn is
    // capped at 0.8.
    fadeInDuration = Mathf.Clamp(fadeInDuration, 0f, timeSpan.duration - fadeOutDuration);
    fadeOutDuration = Mathf.Clamp(fadeOutDuration, 0f, timeSpan.duration - fadeInDuration);
}

    public EffectDefinition()
	{
		// Default fade-in rises from 0 to 1 and fade-out falls from 1 to 0 over normalized time
		// 0..1.
		fadeInCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

		fadeOutCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
	}

	public void Reset(EffectsGroup parentGroup)
	{
		if (instance != null)
		{
			instance.Destroy();
		}
		instance = null;
		parentEffectGroup = parentGroup;
	}

	private EffectInstance instance;
    public enum INPUT_NAME
    {
		TARGET_GAMEOBJECT,
		TARGET_POSITION,
		TARGET_OFFSET,
		TARGETS_POSITION_LIST,
		SOURCE_GAMEOBJECT,
		COLOR,
		DIRECTION
	}

    public void Exec(float time)
	{
		if (instance == null)
		{
			if (time >= timeSpan.startTime)
			{
				// The call that creates the instance does not pass it this time; forwarding starts
				// on the next Exec.
				instance = new EffectInstance(parentEffectGroup, this);
			}
		}
		else
		{
			instance.Exec(time);
		}
	}
}
