/*
 * Uses DOTween to fade the Image's alpha to 0.8 and back endlessly while enabled, killing the
 * tween on disable.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GlowImage : MonoBehaviour
{


    private void OnEnable()
    {
        GetComponent<Image>().DOFade(.8f, 1).SetLoops(-1, LoopType.Yoyo);
    }

    private void OnDisable()
    {
        GetComponent<Image>().DOKill();
    }

}
