// Stand-in for DOTween's shortcut extensions (DG.Tweening.ShortcutExtensions and the sprite module):
// DOMove, DOScale, DORotate, DOShakePosition ... on a Transform, DOFade on a Material, DOColor on a
// SpriteRenderer, and DOKill / DOComplete on any component. Only the ones the game calls.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
		public static int DOComplete(this Component target, bool withCallbacks = false) { return DOTween.Complete(target, withCallbacks); }

		public static Tweener DOFade(this Material target, float endValue, float duration)
		{
			return Make.Float(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Make.Vector3(target, () => target.position, x => target.position = Make.Snap(x, snapping), endValue, duration);
		}
		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Make.Float(target, () => target.position.x, x => { Vector3 p = target.position; p.x = Make.Snap(x, snapping); target.position = p; }, endValue, duration);
		}
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Make.Vector3(target, () => target.localPosition, x => target.localPosition = Make.Snap(x, snapping), endValue, duration);
		}
		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Make.Float(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = Make.Snap(y, snapping); target.localPosition = p; }, endValue, duration);
		}
		public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Make.Float(target, () => target.localPosition.z, z => { Vector3 p = target.localPosition; p.z = Make.Snap(z, snapping); target.localPosition = p; }, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Make.Vector3(target, () => target.localScale, x => target.localScale = x, endValue, duration);
		}
		public static Tweener DOScale(this Transform target, float endValue, float duration) { return target.DOScale(Vector3.one * endValue, duration); }
		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			return Make.Float(target, () => target.localScale.x, x => { Vector3 s = target.localScale; s.x = x; target.localScale = s; }, endValue, duration);
		}
		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return Make.Float(target, () => target.localScale.y, y => { Vector3 s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration);
		}

		// Fast: each Euler angle turns the short way (at most 180 degrees) to the end rotation.
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			// The mode argument is ignored in this stub: every mode turns each Euler angle the
			// short way, unlike DOTween, where FastBeyond360 can turn past 360 degrees and the
			// axis-add modes add the angles around the world or local axes.
			return new ValueTweener<Vector3>(target, () => target.eulerAngles, x => target.rotation = Quaternion.Euler(x), endValue, duration,
				(s, e, t) => s + new Vector3(Short(e.x - s.x), Short(e.y - s.y), Short(e.z - s.z)) * t, (a, b) => a + b);
		}
		static float Short(float angle) { angle = Mathf.Repeat(angle + 180, 360) - 180; return angle; }

		// The local position jumps through vibrato points a second, each turned back from the last by up to
		// `randomness` degrees' worth of random, shrinking to nothing when fadeOut; it ends where it started.
		public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
		{
			int n = Math.Max(2, (int)(vibrato * duration));
			Vector3[] points = new Vector3[n + 1];
			Vector3 dir = UnityEngine.Random.insideUnitSphere;
			dir = dir.magnitude < 1e-3f ? Vector3.up : dir.normalized;
			for (int i = 1; i < n; i++)
			{
				points[i] = dir * (fadeOut ? strength * (n - i) / n : strength);
				Vector3 next = -dir + UnityEngine.Random.insideUnitSphere * (randomness / 180f);
				dir = next.magnitude < 1e-3f ? -dir : next.normalized;
			}
			ValueTweener<Vector3> t = new ValueTweener<Vector3>(target, () => target.localPosition, x => target.localPosition = Make.Snap(x, snapping), Vector3.zero, duration,
				(s, e, f) => { float k = f * n; int i = Math.Min((int)k, n - 1); return s + Vector3.LerpUnclamped(points[i], points[i + 1], k - i); }, (a, b) => a + b);
			t.relative = true;
			return t.SetEase(Ease.Linear);
		}
	}

	public static class DOTweenModuleSprite
	{
		public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
		{
			return Make.Color(target, () => target.color, c => target.color = c, endValue, duration);
		}
	}
}
