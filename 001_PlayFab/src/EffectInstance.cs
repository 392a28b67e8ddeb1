using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One play of an EffectDefinition, made when its group's time reaches the definition's start.
/// By content type it pulls the effect prefab from the EffectManager (placed on the group, tinted
/// with COLOR, mirrored by DIRECTION), works on the SOURCE or TARGET game object, raises an event
/// on the group, or starts a sound. Its sequence steps are run with the group's time while their
/// span lasts, and once with their end time when it has passed.
/// </summary>
public class EffectInstance
{
	public EffectsGroup effectGroup;
	public EffectDefinition definition;

	private GameObject _gameObject;
	private EffectBase _effect;
	private int _effectUse;
	private bool _finished = false;
	private HashSet<EffectSequenceElement> _doneElements = new HashSet<EffectSequenceElement>();

	public EffectInstance(EffectsGroup effectGroup, EffectDefinition definition)
	{
		this.effectGroup = effectGroup;
		this.definition = definition;

		switch (definition.contentType)
		{
			case EffectDefinition.CONTENT_TYPE.EFFECT_PREFAB:
				SpawnEffect();
				break;
			case EffectDefinition.CONTENT_TYPE.SOURCE_GAMEOBJECT:
				_gameObject = effectGroup.GetInput<GameObject>(EffectDefinition.INPUT_NAME.SOURCE_GAMEOBJECT);
				break;
			case EffectDefinition.CONTENT_TYPE.TARGET_GAMEOBJECT:
				_gameObject = effectGroup.GetInput<GameObject>(EffectDefinition.INPUT_NAME.TARGET_GAMEOBJECT);
				break;
			case EffectDefinition.CONTENT_TYPE.EVENT:
				effectGroup.RaiseEvent(definition.eventName);
				break;
			case EffectDefinition.CONTENT_TYPE.SFX:
				if (!string.IsNullOrEmpty(definition.sfxName))
					FMODUnity.RuntimeManager.CreateInstance(definition.sfxName).start();
				break;
		}

		foreach (var element in definition.elements)
		{
			if (element != null)
				element.SetEffectInstance(this);
		}
	}

	/// <summary>
	/// What the steps work on: the spawned effect, or the source/target object (null for events
	/// and sounds).
	/// </summary>
	public GameObject GetGameObject()
	{
		return _gameObject;
	}

	public void Exec(float time)
	{
		if (_finished)
			return;

		float localTime = time - definition.timeSpan.startTime;

		// A driven effect follows the group's clock; the self-timed ones keep their own.
		if (IsDriven() && OwnsEffect())
			_effect.time = localTime;

		bool stepsDone = true;
		foreach (var element in definition.elements)
		{
			if (element == null || _doneElements.Contains(element))
				continue;
			if (time < element.timeSpan.startTime)
			{
				stepsDone = false;
				continue;
			}
			if (time >= element.timeSpan.endTime)
			{
				// The last call lands exactly on the end, so a move finishes on its target.
				element.Exec(element.timeSpan.endTime);
				_doneElements.Add(element);
			}
			else
			{
				element.Exec(time);
				stepsDone = false;
			}
		}

		if (stepsDone && localTime >= definition.timeSpan.duration)
		{
			_finished = true;
			if (IsDriven())
				ReleaseEffect();
		}
	}

	/// <summary>
	/// Stops this play: its effect goes back to the pool if it is still the one this play took.
	/// </summary>
	public void Destroy()
	{
		_finished = true;
		ReleaseEffect();
	}

	private void SpawnEffect()
	{
		if (EffectManager.instance == null)
		{
			Debug.LogError("EffectInstance: no EffectManager for '" + definition.contentValue + "'");
			return;
		}

		_effect = EffectManager.instance.GetEffect(definition.contentValue);
		if (_effect == null)
			return;
		_effectUse = _effect.useCount;
		_gameObject = _effect.gameObject;

		// The definition's fades and span time the effect.
		_effect.fadeInCurve = definition.fadeInCurve;
		_effect.fadeInDuration = definition.fadeInDuration;
		_effect.fadeOutCurve = definition.fadeOutCurve;
		_effect.fadeOutDuration = definition.fadeOutDuration;
		_effect.duration = definition.timeSpan.duration;

		Transform effectTransform = _effect.transform;
		effectTransform.position = effectGroup.transform.position;

		// DIRECTION is the side: 1 plays to the right, -1 mirrors the effect on x.
		float direction = effectGroup.GetInput<float>(EffectDefinition.INPUT_NAME.DIRECTION, 0f);
		if (direction != 0f)
		{
			Vector3 scale = effectTransform.localScale;
			scale.x = Mathf.Abs(scale.x) * Mathf.Sign(direction);
			effectTransform.localScale = scale;
		}

		EffectColorDecorator decorator = _effect.GetComponent<EffectColorDecorator>();
		if (decorator != null)
			decorator.SetColorByElement(effectGroup.GetInput<Color>(EffectDefinition.INPUT_NAME.COLOR, Color.white));
	}

	private bool IsDriven()
	{
		return _effect != null && !(_effect is AutoUpdateEffect) && !(_effect is StateEffect);
	}

	// False once the effect went back to the pool and may belong to another play.
	private bool OwnsEffect()
	{
		return _effect != null && !_effect.isInPool && _effect.useCount == _effectUse;
	}

	private void ReleaseEffect()
	{
		if (OwnsEffect())
			_effect.PushInPool();
	}
}
