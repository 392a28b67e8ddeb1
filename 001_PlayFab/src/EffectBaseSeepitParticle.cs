/*
 * Particle effect that also scales the loadGO transform uniformly with the fade value. It grows
 * during fade-in and shrinks during fade-out, while the particle fading itself comes from the base
 * class.
 */
using UnityEngine;

public class EffectBaseSeepitParticle : EffectBaseDefaultParticles {
    public Transform loadGO;
    public Transform[] jetsParticles;

    private bool rotationSet = false;

    private Quaternion rDX = Quaternion.Euler(0f, 0f, 0f);
    private Quaternion rSX = Quaternion.Euler(0f, 180f, 0f);


    protected override void Update_FADEIN() {
        if (!rotationSet) {
            rotationSet = true;
        }

        base.Update_FADEIN();

        loadGO.transform.localScale = Vector3.one * fadeInEvalValue;
    }

    protected override void Update_FADEOUT() {
        rotationSet = false;
        base.Update_FADEOUT();

        loadGO.transform.localScale = Vector3.one * fadeOutEvalValue;
    }
}
