/*
 * Moves the effect's game object from its position at first execution toward the attack target
 * plus targetOffset. The target is re-read on each call, so a moving target is followed.
 */
using UnityEngine;

[EffectElementCategory("MOVE")]
public class EffectSequenceElement_MOVE_TO_ATTACK_TARGET : EffectSequenceElement {
    public Vector3 targetOffset;

    public bool keepYZ;

    private Vector3 startPosition;

    private Vector3 _targetPosition;

    protected override void Initialize() {
        base.Initialize();

        if (effectGameObject != null) {
            startPosition = effectGameObject.transform.position;
        }
    }

    public override void Exec(float time) {
        base.Exec(time);

        if (effectGameObject != null) {
            float t = (time - timeSpan.startTime) / timeSpan.duration;

            _targetPosition = GetAttackTargetPosition() + targetOffset;

            // keepYZ takes y and z from the current position, so only x travels; if nothing else
            // moves the object, y and z keep their start values.
            if (keepYZ) {
                _targetPosition.z = effectGameObject.transform.position.z;
                _targetPosition.y = effectGameObject.transform.position.y;
            }

            effectGameObject.transform.position = Vector3.Lerp(startPosition, _targetPosition, t);
        }
    }
}
