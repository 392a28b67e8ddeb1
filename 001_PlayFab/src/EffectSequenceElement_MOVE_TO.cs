/*
 * Moves the effect's game object from where it stood at first execution to the target transform
 * plus offset over the span.
 */
using UnityEngine;

[EffectElementCategory("MOVE")]
public class EffectSequenceElement_MOVE_TO : EffectSequenceElement {
    public Transform target;

    [HideInInspector]
    public string target_referenceName;

    public Vector3 targetOffset;

    private Vector3 startPosition;

    protected override void Initialize() {
        base.Initialize();

        if (effectGameObject != null) {
            // Captured once, while the target is re-read on every call, so a moving target is
            // still reached.
            startPosition = effectGameObject.transform.position;
        }
    }

    public override void Exec(float time) {
        base.Exec(time);

        if (effectGameObject != null) {
            float t = (time - timeSpan.startTime) / timeSpan.duration;

            effectGameObject.transform.position = Vector3.Lerp(startPosition, target.position + targetOffset, t);
        }
    }
}
