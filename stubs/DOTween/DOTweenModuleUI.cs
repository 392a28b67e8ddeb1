// Stand-in for DOTween's UI module (DG.Tweening.DOTweenModuleUI): fades and colours of uGUI images,
// canvas group fades and anchored-position moves. Only the ones the game calls.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class DOTweenModuleUI
	{
		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return Make.Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);
		}
		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			return Make.Float(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
		}
		public static Tweener DOColor(this Image target, Color endValue, float duration)
		{
			return Make.Color(target, () => target.color, c => target.color = c, endValue, duration);
		}
		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return Make.Vector2(target, () => target.anchoredPosition, p => target.anchoredPosition = Make.Snap(p, snapping), endValue, duration);
		}
	}
}
