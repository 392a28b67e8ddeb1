using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the attack and special effects found on a unit or summoner (AttackEffect children, which
/// PedinaCommon.SetAttackParticle and SummonerScript.SetSpecial load from "Attacks/") and hands out
/// pooled effects by prefab name: a prefab is loaded once from Resources "Effects/&lt;name&gt;",
/// state effects from "Effects/States/&lt;name&gt;", buff effects from "Effects/Buffs/&lt;name&gt;".
/// A missing prefab is logged once and stood in by a bare object of the effect type the caller
/// needs (it shows nothing but keeps the timing, so a shield still exists until it is aborted).
/// </summary>
public class EffectManager : MonoBehaviour
{
	public static EffectManager instance;

	public const string EFFECTS_PATH = "Effects/";
	public const string STATES_FOLDER = "States/";
	public const string BUFFS_FOLDER = "Buffs/";

	// States and buffs last until they are aborted unless a duration is given.
	public const float UNTIL_ABORTED = 10000f;

	/// <summary>
	/// Effects given back, hidden under the manager, by prefab name. When it is off, effects that
	/// end are destroyed instead.
	/// </summary>
	[Serializable]
	public class Pool
	{
		public bool enabled = true;

		[NonSerialized] public Transform root;
		[NonSerialized] private Dictionary<string, Stack<EffectBase>> _free = new Dictionary<string, Stack<EffectBase>>();

		public EffectBase Take(string name)
		{
			Stack<EffectBase> stack;
			if (!_free.TryGetValue(name, out stack))
				return null;
			while (stack.Count > 0)
			{
				EffectBase effect = stack.Pop();
				// Skips those destroyed while pooled (a scene change, a destroyed parent).
				if (effect != null && effect.isInPool)
					return effect;
			}
			return null;
		}

		public void Put(EffectBase effect)
		{
			string name = effect.poolName ?? effect.gameObject.name;
			Stack<EffectBase> stack;
			if (!_free.TryGetValue(name, out stack))
			{
				stack = new Stack<EffectBase>();
				_free[name] = stack;
			}
			if (stack.Contains(effect))
				return;
			effect.gameObject.SetActive(false);
			if (root != null)
				effect.transform.SetParent(root, true);
			stack.Push(effect);
		}

		public void Clear()
		{
			_free.Clear();
		}
	}

	public Pool pool = new Pool();

	private Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
	private HashSet<string> _missing = new HashSet<string>();

	void Awake()
	{
		instance = this;
		pool.root = transform;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	/// <summary>
	/// Triggers the AttackEffect with this ID among the object's children ("FIRE_2" falls back to
	/// "FIRE"); null, with an error, when it has none.
	/// </summary>
	public AttackEffect PlayAttack(GameObject gameObject, string id)
	{
		AttackEffect attack = AttackEffect.PlayEffect(gameObject, id);
		if (attack == null)
			Debug.LogError("attack '" + id + "' not found on " + gameObject.name);
		return attack;
	}

	/// <summary>
	/// Triggers "id_evo", or "id" when the evolution has none of its own.
	/// </summary>
	public AttackEffect PlaySpecialAttack(GameObject gameObject, string id, int evo = 0)
	{
		return AttackEffect.PlayEffect(gameObject, id, evo);
	}

	/// <summary>
	/// Shows the state effect "name" (Shield, Immobilize, Hibernate, Poison, DoubleStrike) on
	/// gameObject for duration seconds or until aborted.
	/// </summary>
	public StateEffect CreateStateEffect(GameObject gameObject, string name, float duration = UNTIL_ABORTED)
	{
		return ApplyStateEffect(gameObject, STATES_FOLDER + name, duration);
	}

	/// <summary>
	/// Shows the buff effect "name" (ATTACK, Atk, Hp, Regen) on gameObject for duration seconds or
	/// until aborted.
	/// </summary>
	public StateEffect CreateBuffEffect(GameObject gameObject, string name, float duration = UNTIL_ABORTED)
	{
		return ApplyStateEffect(gameObject, BUFFS_FOLDER + name, duration);
	}

	/// <summary>
	/// An effect of the prefab "name", taken from the pool or made, at START with its clock at zero.
	/// </summary>
	public EffectBase GetEffect(string name)
	{
		return GetEffect(name, typeof(EffectBase), typeof(AutoUpdateEffect));
	}

	private StateEffect ApplyStateEffect(GameObject gameObject, string name, float duration)
	{
		StateEffect effect = (StateEffect)GetEffect(name, typeof(StateEffect), typeof(StateEffect));
		effect.duration = duration;
		effect.ApplyTo(gameObject);
		return effect;
	}

	// An effect of the prefab "name" that is a "needed". A missing prefab is stood in by a bare
	// "standIn": self-timed, so an effect that nobody drives still ends and comes back.
	private EffectBase GetEffect(string name, Type needed, Type standIn)
	{
		EffectBase effect = null;
		if (pool.enabled)
		{
			effect = pool.Take(name);
			if (effect != null && !needed.IsInstanceOfType(effect))
			{
				pool.Put(effect);
				effect = null;
			}
		}

		if (effect == null)
			effect = CreateEffect(name, needed, standIn);

		effect.PullFromPool();
		return effect;
	}

	private EffectBase CreateEffect(string name, Type needed, Type standIn)
	{
		GameObject prefab;
		if (!_prefabs.TryGetValue(name, out prefab))
		{
			prefab = Resources.Load<GameObject>(EFFECTS_PATH + name);
			_prefabs[name] = prefab;
		}

		EffectBase effect = null;
		if (prefab != null)
		{
			GameObject go = Instantiate(prefab, transform);
			go.name = name;
			effect = go.GetComponent<EffectBase>();
			if (effect == null || !needed.IsInstanceOfType(effect))
			{
				Debug.LogError("effect prefab '" + EFFECTS_PATH + name + "' has no " + needed.Name);
				Destroy(go);
				effect = null;
			}
		}
		else if (_missing.Add(name))
		{
			Debug.LogWarning("effect prefab '" + EFFECTS_PATH + name + "' not found");
		}

		if (effect == null)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(transform, false);
			effect = (EffectBase)go.AddComponent(standIn);
		}

		effect.poolName = name;
		return effect;
	}
}
