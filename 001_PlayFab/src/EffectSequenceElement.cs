/*
 * Base of effect sequence elements, plus an attribute that tags element classes with a category
 * name. SetEffectInstance binds an element to an instance and clears its executed flag, and the
 * next Exec then runs Initialize once. For this reason, subclasses call base.Exec before their own
 * work. The target helpers read the effect group's inputs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Struct)]
public class EffectElementCategory : System.Attribute {
    public string name;

    public EffectElementCategory(string name) {
        this.name = name;
    }
}

public class EffectSequenceElement : MonoBehaviour {
    public EffectTimeSpan timeSpan = new EffectTimeSpan();

    protected EffectInstance effectInstance;
    protected GameObject effectGameObject;

    protected bool executed = false;

    private static Vector3 verticalOffset = Vector3.zero;

    public bool isExecuted {
        get {
            return executed;
        }
    }

    /// <summary>
    /// Also caches the instance's game object, which the subclasses move or rotate.
    /// </summary>
    public void SetEffectInstance(EffectInstance instance) {
        effectInstance = instance;
        effectGameObject = instance.GetGameObject();
        executed = false;
    }

    protected virtual void Initialize() {

    }

    public virtual void Exec(float time) {
        if (!executed) {
            Initialize();
            executed = true;
        }
    }

    protected GameObject GetAttackTargetGameObject() {
        return effectInstance.effectGroup.GetInput<GameObject>(EffectDefinition.INPUT_NAME.TARGET_GAMEOBJECT);
    }

    public Vector3 GetAttackTargetPosition() {
        GameObject targetGameObject = GetAttackTargetGameObject();

        // A target game object wins. Otherwise TARGET_POSITION is used, and a position of exactly
        // the origin counts as unset and falls back to the first listed position.
        if (targetGameObject != null) {
            return
                targetGameObject.transform.position +
                effectInstance.effectGroup.GetInput<Vector3>(EffectDefinition.INPUT_NAME.TARGET_OFFSET, Vector3.zero) + verticalOffset;
        } else {
            Vector3 targetPosition = effectInstance.effectGroup.GetInput<Vector3>(EffectDefinition.INPUT_NAME.TARGET_POSITION, Vector3.zero);

            if (targetPosition == Vector3.zero) {
                List<Vector3> targetsPositionList = effectInstance.effectGroup.GetInput<List<Vector3>>(EffectDefinition.INPUT_NAME.TARGETS_POSITION_LIST, new List<Vector3>());

                if (targetsPositionList.Count > 0) {
                    targetPosition = targetsPositionList[0];
                }
            }

            // Example: no object, position (0,0,0), list [(2,1,0),(5,1,0)] and offset (0,0.5,0)
            // give (2,1.5,0). An empty list gives the origin plus the offsets.
            return targetPosition +
                effectInstance.effectGroup.GetInput<Vector3>(EffectDefinition.INPUT_NAME.TARGET_OFFSET, Vector3.zero) + verticalOffset;
        }
    }

    /// <summary>
    /// Gives the last target position in case of multiple targets
    /// </summary>
    /// <returns></returns>
    public Vector3 GetLastAttackTargetPosition() {
        // Same lookup, but it takes the list's last entry and leaves out verticalOffset; the
        // example above gives (5,1.5,0).
        GameObject targetGameObject = GetAttackTargetGameObject();

        if (targetGameObject != null) {
            return targetGameObject.transform.position + effectInstance.effectGroup.GetInput<Vector3>(EffectDefinition.INPUT_NAME.TARGET_OFFSET, Vector3.zero);
        } else {
            Vector3 targetPosition = effectInstance.effectGroup.GetInput<Vector3>(EffectDefinition.INPUT_NAME.TARGET_POSITION, Vector3.zero);

            if (targetPosition == Vector3.zero) {
                // USE MULTIPLE TARGETS IF AVAILABLE (LAST IN LIST)
                List<Vector3> targetsPositionList = effectInstance.effectGroup.GetInput<List<Vector3>>(EffectDefinition.INPUT_NAME.TARGETS_POSITION_LIST, new List<Vector3>());

                if (targetsPositionList.Count > 0) {
                    targetPosition = targetsPositionList[targetsPositionList.Count - 1];
                }
            }

            return targetPosition + effectInstance.effectGroup.GetInput<Vector3>(EffectDefinition.INPUT_NAME.TARGET_OFFSET, Vector3.zero);
        }
    }

    public List<Vector3> GetMultipleAttackTargetsPositions() {
        // C# evaluates the fallback argument first, so GetAttackTargetPosition runs even when a
        // list exists. Without a list, exactly one position comes back.
        return effectInstance.effectGroup.GetInput<List<Vector3>>(EffectDefinition.INPUT_NAME.TARGETS_POSITION_LIST, new List<Vector3>() { GetAttackTargetPosition() });
    }

    public Vector3 GetAttackSourcePosition() {
        // The source is the parent of the effect group's transform, so the group must have a
        // parent.
        return effectInstance.effectGroup.transform.parent.position;
    }
}
