/*
 * Moves each instance of a multiple-instances effect from its recorded start to its own target
 * over the span. It also sets each instance's time to the same fraction of its duration, matching
 * instances and positions by list order.
 */
using UnityEngine;

[EffectElementCategory("MULTIPLE")]
public class EffectSequenceElement_MULTIPLE_MOVE_TO_ATTACK_TARGETS : EffectSequenceElementMultiple {
    public override void Exec(float time) {
        base.Exec(time);

        if (effectGameObject != null && effectMultipleInstances != null) {
            float t = (time - timeSpan.startTime) / timeSpan.duration;

            int i = 0;

            foreach (EffectBase effect in effectMultipleInstances.multipleInstances) {
                effect.time = t * effect.duration;

                effect.transform.position = Vector3.Lerp(startPositions[i], targetPositions[i], t);

                i++;
            }
        }
    }
}
