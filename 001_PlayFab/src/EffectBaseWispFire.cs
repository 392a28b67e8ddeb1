/*
 * Extends the default wisp effect by scaling three parts with the fade: the core, the fire globe
 * and the sparklets. Fade-in multiplies the fade value by a per-part curve sampled at fade-in
 * progress, while fade-out uses the fade value alone. The globe and sparklets may be left
 * unassigned, but coreTransform must be set.
 */
using UnityEngine;

public class EffectBaseWispFire : EffectBaseDefaultWisp {
    public UVTextureAnimator fireGlobeUVAnimator;

    public AnimationCurve fireGlobeFadeInDX;

    public Transform coreTransform;

    public AnimationCurve coreTransformFadeInDX;

    public Transform sparklets;

    public AnimationCurve sparkletsFadeInDX;

    protected override void Initialize() {
        base.Initialize();
    }

    protected override void Update_FADEIN() {
        base.Update_FADEIN();

        // Progress is fadeInCurrentTime / fadeInDuration. Halfway through, with fade value 0.8 and
        // curve value 0.5, the core's scale is 0.4.
        coreTransform.transform.localScale = Vector3.one * fadeInEvalValue * coreTransformFadeInDX.Evaluate(fadeInCurrentTime / fadeInDuration);

        if (fireGlobeUVAnimator != null) {
            fireGlobeUVAnimator.transform.localScale = Vector3.one * fadeInEvalValue * fireGlobeFadeInDX.Evaluate(fadeInCurrentTime / fadeInDuration);
        }

        if (sparklets != null) {
            sparklets.transform.localScale = Vector3.one * fadeInEvalValue * sparkletsFadeInDX.Evaluate(fadeInCurrentTime / fadeInDuration);
        }
    }

    protected override void Update_FADEOUT() {
        base.Update_FADEOUT();

        coreTransform.transform.localScale = Vector3.one * fadeOutEvalValue;

        if (fireGlobeUVAnimator != null) {
            fireGlobeUVAnimator.transform.localScale = Vector3.one * fadeOutEvalValue;
        }

        if (sparklets != null) {
            sparklets.transform.localScale = Vector3.one * fadeOutEvalValue;
        }
    }
}
