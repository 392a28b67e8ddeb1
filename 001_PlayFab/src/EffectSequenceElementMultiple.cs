/*
 * Base for elements that drive multiple-instance effects. On first execution it collects the
 * attack target positions and has the host EffectMultipleInstances create one effect per target.
 * It then records each effect's current position as its start, in the same order.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectSequenceElementMultiple : EffectSequenceElement {
    protected List<Vector3> targetPositions;
    protected List<Vector3> startPositions;

    protected EffectMultipleInstances effectMultipleInstances;

    protected override void Initialize() {
        base.Initialize();

        effectMultipleInstances = effectGameObject.GetComponent<EffectMultipleInstances>();

        // Without the host component the lists stay null, which is why subclasses check
        // effectMultipleInstances first.
        if (effectMultipleInstances == null) {
            Debug.LogError(this + " ADDED TO A NON -MULTIPLE- EFFECT INSTANCE. The Effect must extends EffectMultipleInstances");
            return;
        }

        targetPositions = GetMultipleAttackTargetsPositions();
        startPositions = new List<Vector3>(targetPositions.Count);

        effectMultipleInstances.CreateMultipleInstances(targetPositions.Count);

        foreach (EffectBase effect in effectMultipleInstances.multipleInstances) {
            startPositions.Add(effect.transform.position);
        }
    }
}
