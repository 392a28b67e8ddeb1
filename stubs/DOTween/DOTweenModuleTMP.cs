// Stand-in for DOTween's TextMesh Pro shortcuts (DG.Tweening.ShortcutExtensionsTMPText): fading a
// text and scaling its transform. Only the ones the game calls.
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensionsTMPText
	{
		public static Tweener DOFade(this TMP_Text target, float endValue, float duration)
		{
			return Make.Float(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
		}
		public static Tweener DOScale(this TMP_Text target, float endValue, float duration)
		{
			Transform t = target.transform;
			return Make.Vector3(target, () => t.localScale, s => t.localScale = s, Vector3.one * endValue, duration);
		}
	}
}
