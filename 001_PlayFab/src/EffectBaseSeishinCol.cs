/*
 * Particle effect whose column stays at full size while fading in and, while fading out, narrows
 * only along x; the other overrides only forward to the base.
 */
using UnityEngine;

public class EffectBaseSeishinCol : EffectBaseDefaultParticles {
    public Transform column;

    protected override void Initialize() {
        base.Initialize();
    }


    protected override void Update_LOOP() {
        base.Update_LOOP();
    }

    protected override void Update_FADEIN() {
        column.localScale = Vector3.one;
        base.Update_FADEIN();
    }

    protected override void Update_FADEOUT() {
        // A fade value of 0.3 gives a scale of (0.3, 1, 1), so height and depth are untouched.
        column.localScale = new Vector3(fadeOutEvalValue, 1, 1);
        base.Update_FADEOUT();
    }

    public override IPoolable PullFromPool() {
        return base.PullFromPool();
    }

    public override IPoolable PushInPool() {
        return base.PushInPool();
    }
}
