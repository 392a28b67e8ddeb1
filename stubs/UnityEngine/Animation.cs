// Stand-in for UnityEngine's Animator, animator controllers, clips and their events, and ParticleSystem.
// A controller is data (<path>.controller.json: clips with lengths and events, states with the
// parameter that enters them). A trigger, or an int/float/bool condition, enters its state; the
// state's clip events are sent as messages when their time comes; the state ends after the clip's
// length and goes to its next state (the default state when none is named).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class AnimationEvent
	{
		public string functionName = "", stringParameter = "";
		public float time, floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;
	}

	public sealed class AnimationClip : Object
	{
		public float length = 1;
		public bool loop;
		[SerializeField] List<AnimationEvent> m_Events = new List<AnimationEvent>();
		public AnimationEvent[] events
		{
			get { return m_Events.ToArray(); }
			set { m_Events = value.ToList(); }
		}
		public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }
	}

	[Serializable]
	public class AnimatorStateData
	{
		// name: the state; clip: the clip it plays (by name); next: where it goes when the clip ends
		// (empty: the default state; a looping clip stays); trigger: the trigger that enters it (by
		// default its own name); param/mode/threshold: an int/float/bool condition that enters it
		// (mode: Equals, NotEqual, Greater, Less, If, IfNot).
		public string name, clip, next, trigger, param, mode;
		public float threshold;
	}

	public class RuntimeAnimatorController : Object
	{
		public string defaultState = "Idle";
		public AnimationClip[] clips = new AnimationClip[0];
		public List<AnimatorStateData> states = new List<AnimatorStateData>();
		public AnimationClip[] animationClips { get { return clips; } }
		internal AnimationClip Clip(string n) { return clips.FirstOrDefault(c => c.name == n); }
	}
	public class AnimatorOverrideController : RuntimeAnimatorController { }

	public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }

	public struct AnimatorStateInfo
	{
		internal string name;
		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }
		public bool IsName(string n) { return name == n; }
	}

	public class Animator : Behaviour
	{
		[SerializeField] RuntimeAnimatorController m_Controller;
		public float speed = 1;
		public AnimatorCullingMode cullingMode;
		[NonSerialized] readonly Dictionary<string, float> values = new Dictionary<string, float>();
		[NonSerialized] readonly HashSet<string> triggers = new HashSet<string>();
		[NonSerialized] AnimatorStateData state;
		[NonSerialized] float stateTime;

		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return m_Controller; }
			set { m_Controller = value; state = null; Enter(value == null ? null : value.defaultState); }
		}
		public bool isInitialized { get { return m_Controller != null && gameObject.activeInHierarchy; } }
		/// <summary>
		/// This returns the Transform's position. Unity reports the root position computed by the
		/// animation.
		/// </summary>
		public Vector3 rootPosition { get { return transform.position; } }

		/// <summary>
		/// Setting a trigger or parameter here changes state at once. Unity instead evaluates
		/// transitions during the Animator's next update.
		/// </summary>
		public void SetTrigger(string n) { triggers.Add(n); Evaluate(); }
		public void ResetTrigger(string n) { triggers.Remove(n); }
		public void SetInteger(string n, int v) { values[n] = v; Evaluate(); }
		public int GetInteger(string n) { float v; return values.TryGetValue(n, out v) ? (int)v : 0; }
		public void SetFloat(string n, float v) { values[n] = v; Evaluate(); }
		public float GetFloat(string n) { float v; return values.TryGetValue(n, out v) ? v : 0; }
		public void Play(string stateName) { Play(stateName, -1, 0); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0); }
		/// <summary>
		/// The layer argument is ignored in this stub, which has only one state machine; Unity
		/// plays the state on the given layer.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime)
		{
			Enter(stateName);
			AnimationClip c = Clip();
			if (c != null) stateTime = normalizedTime * c.length;
		}
		public void PlayInFixedTime(string stateName, int layer, float fixedTime) { Enter(stateName); stateTime = fixedTime; }

		/// <summary>
		/// The layer is ignored here, so every layer reports the single current state.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			AnimationClip c = Clip();
			float len = c == null ? 0 : c.length;
			return new AnimatorStateInfo { name = state == null ? null : state.name, length = len, normalizedTime = len > 0 ? stateTime / len : 0 };
		}

		AnimationClip Clip() { return state == null || m_Controller == null ? null : m_Controller.Clip(state.clip ?? state.name); }

		void Enter(string n)
		{
			if (m_Controller == null || n == null) return;
			AnimatorStateData s = m_Controller.states.FirstOrDefault(x => x.name == n);
			if (s == null) return;
			state = s;
			stateTime = 0;
		}

		void Evaluate()
		{
			if (m_Controller == null) return;
			foreach (AnimatorStateData s in m_Controller.states)
			{
				string t = s.trigger ?? (s.param == null ? s.name : null);
				if (t != null && triggers.Remove(t)) { Enter(s.name); return; }
				if (s.param != null && s != state && Holds(s)) { Enter(s.name); return; }
			}
		}

		bool Holds(AnimatorStateData s)
		{
			float v = GetFloat(s.param);
			switch (s.mode)
			{
				case "NotEqual": return v != s.threshold;
				case "Greater": return v > s.threshold;
				case "Less": return v < s.threshold;
				case "If": return v != 0;
				case "IfNot": return v == 0;
				default: return v == s.threshold;
			}
		}

		internal override void EngineUpdate()
		{
			AnimationClip c = Clip();
			if (c == null || speed == 0) return;
			float from = stateTime;
			stateTime += Time.deltaTime * speed;
			AnimatorStateData playing = state;
			foreach (AnimationEvent e in c.events.OrderBy(x => x.time))
				if (e.time > from && e.time <= stateTime || from == 0 && e.time == 0)
				{
					EngineLoop.SendEvent(gameObject, e);
					if (state != playing || destroyed) return;
				}
			if (stateTime < c.length) return;
			if (c.loop && string.IsNullOrEmpty(state.next)) stateTime -= c.length;
			else Enter(string.IsNullOrEmpty(state.next) ? m_Controller.defaultState : state.next);
			Evaluate();
		}
	}

	public class ParticleSystem : Component
	{
		public float startSize = 1, startLifetime = 5, startSpeed = 5, duration = 5;
		public Color startColor = Color.white;
		public bool loop = true, playOnAwake = true;
		[SerializeField] bool emitting = true;
		[NonSerialized] bool playing;
		[NonSerialized] float time;

		public struct EmissionModule
		{
			internal ParticleSystem ps;
			public bool enabled { get { return ps.emitting; } set { ps.emitting = value; } }
		}
		public EmissionModule emission { get { return new EmissionModule { ps = this }; } }
		public bool isPlaying { get { return playing; } }
		void Awake() { playing = playOnAwake; }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { ForAll(withChildren, p => { p.playing = true; p.time = 0; }); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { ForAll(withChildren, p => p.playing = false); }
		/// <summary>
		/// This stub's Clear does nothing, unlike Unity, whose ParticleSystem.Clear removes all
		/// live particles.
		/// </summary>
		public void Clear() { }
		public void Simulate(float t) { ForAll(true, p => { p.time = t; p.playing = false; }); }
		void ForAll(bool withChildren, Action<ParticleSystem> a)
		{
			if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) a(p);
			else a(this);
		}
		internal override void EngineUpdate()
		{
			if (!playing) return;
			time += Time.deltaTime;
			if (!loop && time >= duration + startLifetime) playing = false;
		}
	}
	public class ParticleSystemRenderer : Renderer { }

	[Serializable]
	public struct GradientColorKey
	{
		public Color color;
		public float time;
		public GradientColorKey(Color col, float time) { color = col; this.time = time; }
	}
	[Serializable]
	public struct GradientAlphaKey
	{
		public float alpha, time;
		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}
	[Serializable]
	public class Gradient
	{
		[SerializeField] GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
		[SerializeField] GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };
		public GradientColorKey[] colorKeys { get { return (GradientColorKey[])m_ColorKeys.Clone(); } set { m_ColorKeys = (GradientColorKey[])value.Clone(); } }
		public Color Evaluate(float t)
		{
			Color c = Lerp(m_ColorKeys.Select(k => new KeyValuePair<float, Color>(k.time, k.color)).ToArray(), t);
			Color a = Lerp(m_AlphaKeys.Select(k => new KeyValuePair<float, Color>(k.time, new Color(k.alpha, 0, 0))).ToArray(), t);
			return new Color(c.r, c.g, c.b, a.r);
		}
		static Color Lerp(KeyValuePair<float, Color>[] keys, float t)
		{
			if (keys.Length == 0) return Color.white;
			if (t <= keys[0].Key) return keys[0].Value;
			for (int i = 1; i < keys.Length; i++)
				if (t <= keys[i].Key) return Color.Lerp(keys[i - 1].Value, keys[i].Value, (t - keys[i - 1].Key) / (keys[i].Key - keys[i - 1].Key));
			return keys[keys.Length - 1].Value;
		}
	}
}
