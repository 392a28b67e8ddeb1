// Stand-in for DOTween (DG.Tweening): tweens that run on the engine stand-in's clock, advanced once per
// frame by EngineLoop. A tween starts on the frame after it is made, waits its delay, then moves its
// target along its ease for each loop; at its end the target holds the end value, OnComplete fires and
// the tween is killed. A tween whose Unity target was destroyed stops silently. Only what the game uses.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public enum Ease { Unset, Linear, OutQuad, OutBack, OutBounce }
	public enum LoopType { Restart, Yoyo }
	public enum RotateMode { Fast }

	public abstract class Tween
	{
		internal object id, target;
		internal float duration, delay, elapsedDelay, position;	// position: seconds played past the delay, over all loops
		internal int loops = 1, frame;
		internal LoopType loopType;
		internal Ease easeType = DOTween.defaultEaseType;
		internal bool active = true, isPlaying = true, startupDone, playedOnce, isComplete, autoKill = true;
		internal TweenCallback onStart, onComplete;

		internal abstract bool Startup();
		internal abstract void Apply(float eased);

		internal bool TargetGone()
		{
			UnityEngine.Object o = target as UnityEngine.Object;
			return (object)o != null && o == null;
		}
		internal void Kill() { active = false; isPlaying = false; }

		// One frame of play: delay first, then OnStart (once), then the new position.
		internal void Update(float dt)
		{
			if (!isPlaying) return;
			if (TargetGone()) { Kill(); return; }
			if (elapsedDelay < delay)
			{
				elapsedDelay += dt;
				if (elapsedDelay < delay) return;
				dt = elapsedDelay - delay;
				elapsedDelay = delay;
			}
			if (!startupDone && !DoStartup()) return;
			if (!playedOnce)
			{
				playedOnce = true;
				DOTween.Fire(onStart);
				if (!active) return;
			}
			Goto(position + dt);
		}

		internal bool DoStartup()
		{
			try { startupDone = Startup(); }
			catch (Exception e) { Debug.LogWarning("DOTween: a tween's target could not be read and the tween was killed (" + e.Message + ")"); }
			if (!startupDone) Kill();
			return startupDone;
		}

		// Puts the target where the tween is at `to` seconds past its delay; at the end it completes.
		internal void Goto(float to)
		{
			if (!active) return;
			if (TargetGone()) { Kill(); return; }
			if (!startupDone && !DoStartup()) return;
			float full = loops < 0 ? float.PositiveInfinity : duration * loops;
			bool end = to >= full - 1e-5f;
			position = end ? full : Math.Max(0, to);
			int loop = end ? loops - 1 : duration > 0 ? Math.Min((int)(position / duration), loops < 0 ? int.MaxValue : loops - 1) : 0;
			float time = end ? duration : position - loop * duration;
			bool backwards = loopType == LoopType.Yoyo && loop % 2 == 1;
			if (backwards) time = duration - time;
			float eased = end ? (backwards ? 0 : 1) : EaseManager.Evaluate(easeType, time, duration, 1.70158f, 0);
			try { Apply(eased); }
			catch (Exception e) { Debug.LogWarning("DOTween: a tween's target could not be set and the tween was killed (" + e.Message + ")"); Kill(); return; }
			if (!end || isComplete) return;
			isComplete = true;
			isPlaying = false;
			DOTween.Fire(onComplete);
			if (autoKill) Kill();
		}

		// Jumps to the end (an infinite loop has none), firing OnComplete; with callbacks also OnStart if it had not played.
		internal bool Complete(bool withCallbacks = false)
		{
			if (!active || loops < 0 || isComplete) return false;
			elapsedDelay = delay;
			if (withCallbacks && !playedOnce && (startupDone || DoStartup()))
			{
				playedOnce = true;
				DOTween.Fire(onStart);
			}
			Goto(duration * loops);
			return true;
		}

		internal void Rewind(bool includeDelay)
		{
			isPlaying = false;
			if (includeDelay) elapsedDelay = 0;
			isComplete = false;
			Goto(0);
		}
	}

	public abstract class Tweener : Tween
	{
		internal abstract void SetFrom(bool relative);
	}

	// A tween of one value of type T between a start (read at startup) and an end.
	internal sealed class ValueTweener<T> : Tweener
	{
		readonly DOGetter<T> getter;
		readonly DOSetter<T> setter;
		readonly Func<T, T, float, T> lerp;
		readonly Func<T, T, T> add;
		T start, end;
		internal bool relative;	// the end is an offset from the start

		internal ValueTweener(object target, DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
		{
			this.target = target; this.getter = getter; this.setter = setter; this.end = end; this.duration = Math.Max(0, duration);
			this.lerp = lerp; this.add = add;
			TweenManager.Add(this);
		}
		internal override bool Startup() { start = getter(); if (relative) end = add(start, end); return true; }
		internal override void Apply(float eased) { setter(eased == 1 ? end : eased == 0 ? start : lerp(start, end, eased)); }
		// From: the target jumps now to the given value (or current + value) and tweens back to where it was.
		internal override void SetFrom(bool relative)
		{
			if (!active) return;
			T current = getter();
			start = relative ? add(current, end) : end;
			end = current;
			startupDone = true;
			setter(start);
		}
	}

	static class TweenManager
	{
		internal static readonly List<Tween> tweens = new List<Tween>();

		static TweenManager()
		{
			EngineLoop.onUpdate += Update;
			EngineLoop.onReset += tweens.Clear;
		}
		internal static void Add(Tween t) { t.frame = Time.frameCount; tweens.Add(t); }
		static void Update()
		{
			foreach (Tween t in tweens.ToArray())
				if (t.active && t.frame != Time.frameCount) t.Update(Time.deltaTime);
			tweens.RemoveAll(t => !t.active);
		}
		// The live tweens whose target or id is targetOrId.
		internal static Tween[] Find(object targetOrId)
		{
			return tweens.Where(t => t.active && (ReferenceEquals(t.target, targetOrId) || (t.id != null && t.id.Equals(targetOrId)))).ToArray();
		}
	}

	public static class DOTween
	{
		internal static Ease defaultEaseType = Ease.OutQuad;

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return new ValueTweener<float>(null, getter, setter, endValue, duration, Lerp.Of, (a, b) => a + b);
		}
		public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			return new ValueTweener<int>(null, getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * t), (a, b) => a + b);
		}
		// A virtual tween: calls setter with a float that goes from startValue to endValue.
		public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
		{
			float v = startValue;
			return To(() => v, x => { v = x; setter(x); }, endValue, duration);
		}

		// Sends the tweens with this target or id to the given time (past their delay) and pauses them unless andPlay.
		public static int Goto(object targetOrId, float to, bool andPlay = false)
		{
			Tween[] found = TweenManager.Find(targetOrId);
			foreach (Tween t in found)
			{
				t.isPlaying = andPlay;
				t.elapsedDelay = t.delay;
				t.Goto(to);
			}
			return found.Length;
		}
		public static int Complete(object targetOrId, bool withCallbacks = false)
		{
			return TweenManager.Find(targetOrId).Count(t => t.Complete(withCallbacks));
		}
		// Sends the tweens back to their start and pauses them.
		public static int Rewind(object targetOrId, bool includeDelay = true)
		{
			Tween[] found = TweenManager.Find(targetOrId);
			foreach (Tween t in found) t.Rewind(includeDelay);
			return found.Length;
		}
		internal static int Kill(object targetOrId, bool complete)
		{
			Tween[] found = TweenManager.Find(targetOrId);
			foreach (Tween t in found)
			{
				if (complete) t.Complete();
				t.Kill();
			}
			return found.Length;
		}

		// A callback's exception is logged and the tween goes on, as in DOTween's safe mode.
		internal static void Fire(TweenCallback callback)
		{
			if (callback == null) return;
			try { callback(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.easeType = ease == Ease.Unset ? DOTween.defaultEaseType : ease; return t; }
		public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
		public static T From<T>(this T t, bool isRelative = false) where T : Tweener { t.SetFrom(isRelative); return t; }
		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	// The value tweens that the shortcuts make.
	static class Make
	{
		internal static ValueTweener<float> Float(object target, DOGetter<float> getter, DOSetter<float> setter, float end, float duration)
		{
			return new ValueTweener<float>(target, getter, setter, end, duration, Lerp.Of, (a, b) => a + b);
		}
		internal static ValueTweener<Vector2> Vector2(object target, DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 end, float duration)
		{
			return new ValueTweener<Vector2>(target, getter, setter, end, duration, Lerp.Of, (a, b) => a + b);
		}
		internal static ValueTweener<Vector3> Vector3(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 end, float duration)
		{
			return new ValueTweener<Vector3>(target, getter, setter, end, duration, Lerp.Of, (a, b) => a + b);
		}
		internal static ValueTweener<Color> Color(object target, DOGetter<Color> getter, DOSetter<Color> setter, Color end, float duration)
		{
			return new ValueTweener<Color>(target, getter, setter, end, duration, Lerp.Of, (a, b) => a + b);
		}
		// Snapping rounds to whole numbers.
		internal static float Snap(float v, bool snapping) { return snapping ? (float)Math.Round(v) : v; }
		internal static Vector2 Snap(Vector2 v, bool snapping) { return new Vector2(Snap(v.x, snapping), Snap(v.y, snapping)); }
		internal static Vector3 Snap(Vector3 v, bool snapping) { return new Vector3(Snap(v.x, snapping), Snap(v.y, snapping), Snap(v.z, snapping)); }
	}

	// Unclamped interpolations (OutBack overshoots past the end).
	static class Lerp
	{
		internal static float Of(float a, float b, float t) { return a + (b - a) * t; }
		internal static Vector2 Of(Vector2 a, Vector2 b, float t) { return a + (b - a) * t; }
		internal static Vector3 Of(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
		internal static Color Of(Color a, Color b, float t) { return a + (b - a) * t; }
	}
}

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Core.Easing
{
	// Robert Penner's ease equations: time in [0, duration] to a fraction that starts at 0 and ends at 1.
	public static class EaseManager
	{
		public static float Evaluate(Ease easeType, float time, float duration, float overshootOrAmplitude, float period)
		{
			if (duration <= 0) return 1;
			float t = time / duration;
			switch (easeType)
			{
				case Ease.Linear: return t;
				case Ease.OutBack: t -= 1; return t * t * ((overshootOrAmplitude + 1) * t + overshootOrAmplitude) + 1;
				case Ease.OutBounce: return Bounce(t);
				default: return -t * (t - 2);	// OutQuad
			}
		}
		static float Bounce(float t)
		{
			if (t < 1 / 2.75f) return 7.5625f * t * t;
			if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}
}
