/*
 * Host effect that owns a list of effects fetched from EffectManager by prefab name, one per
 * requested instance. A flag lets CreateMultipleInstances fill the list only once until PushInPool
 * releases the instances and clears the flag. Each copy takes the host's fade curves, fade
 * durations and duration, so sequence elements can drive the copies on the host's timing.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectMultipleInstances : EffectBase {
    public string effectToInstantiatePrefabName;

    private List<EffectBase> _multipleInstance = null;

    private bool multipleInstanceCreated = false;

    public List<EffectBase> multipleInstances {
        get {
            return _multipleInstance;
        }
    }

    /// <summary>
    /// Any list left over is released first, so the new list holds exactly instancesCount effects;
    /// a count of zero gives an empty list.
    /// </summary>
    public virtual void CreateMultipleInstances(int instancesCount) {
        if (multipleInstanceCreated) {
            return;
        }

        multipleInstanceCreated = true;

        PushInPoolAlsoMyMultipleInstances();

        _multipleInstance = new List<EffectBase>(instancesCount);

        for (int i = 0; i < instancesCount; i++) {
            EffectBase newEffect = EffectManager.instance.GetEffect(effectToInstantiatePrefabName);
            newEffect.fadeInCurve = fadeInCurve;
            newEffect.fadeOutCurve = fadeOutCurve;
            newEffect.fadeInDuration = fadeInDuration;
            newEffect.fadeOutDuration = fadeOutDuration;
            newEffect.duration = duration;

            _multipleInstance.Add(newEffect);
        }
    }

    public override IPoolable PushInPool() {
        PushInPoolAlsoMyMultipleInstances();
        multipleInstanceCreated = false;

        return base.PushInPool();
    }

    private void PushInPoolAlsoMyMultipleInstances() {
        if (_multipleInstance != null) {
            // With pooling on, the copies go back to the pool; otherwise their game objects are
            // destroyed.
            if (EffectManager.instance.pool.enabled) {
                foreach (EffectBase iEffect in _multipleInstance) {
                    iEffect.PushInPool();
                }
            } else {
                foreach (EffectBase iEffect in _multipleInstance) {
                    if (iEffect != null) {
                        Destroy(iEffect.gameObject);
                    }
                }
            }
            // Released copies may go to other effects: the list is not kept for the next cycle.
            _multipleInstance = null;
        }
    }
}
