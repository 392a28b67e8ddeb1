/*
 * On each Exec, moves the effect's game object up by speed units per second, regardless of the
 * span. Speed 10 at 60 frames per second gives about 0.17 per frame.
 */
using UnityEngine;

[EffectElementCategory("MOVE")]
public class EffectSequenceElement_MOVE_TO_SCREEN_TOP : EffectSequenceElement {
    public float speed = 10;

    protected override void Initialize() {
        base.Initialize();
    }

    public override void Exec(float time) {
        base.Exec(time);

        if (effectGameObject != null) {
            effectGameObject.transform.position = effectGameObject.transform.position + new Vector3(0, speed * Time.deltaTime, 0);
        }
    }
}
