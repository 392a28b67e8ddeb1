/*
 * Places each instance of a multiple-instances effect on its own attack target plus worldOffset,
 * once at first execution. Across the span it then drives each instance's time as the same
 * fraction of its duration.
 */
using UnityEngine;

[EffectElementCategory("MULTIPLE")]
public class EffectSequenceElement_MULTIPLE_PUT_ON_ATTACK_TARGET : EffectSequenceElementMultiple {
    public Vector3 worldOffset = Vector3.zero;

    protected override void Initialize() {
        base.Initialize();

        // The base logged an error when the host is not a multiple-instances effect.
        if (effectMultipleInstances == null) {
            return;
        }

        int i = 0;

        foreach (EffectBase effect in effectMultipleInstances.multipleInstances) {
            effect.transform.position = targetPositions[i] + worldOffset;

            i++;
        }
    }

    public override void Exec(float time) {
        base.Exec(time);

        if (effectGameObject != null && effectMultipleInstances != null) {
            float t = (time - timeSpan.startTime) / timeSpan.duration;

            foreach (EffectBase effect in effectMultipleInstances.multipleInstances) {
                // At t 0.25, an instance with duration 2 gets time 0.5.
                effect.time = t * effect.duration;
            }
        }
    }
}
