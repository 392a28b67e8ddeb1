/*
 * Spawns a child prefab when the effect starts and destroys it before the effect goes back into
 * its pool.
 */
using UnityEngine;

public class EffectBasePrefabSpawner : EffectBase {
    public GameObject prefabDirDX;
    public GameObject prefabDirSX;

    private GameObject instanceGO;

    protected override void Update_START() {
        base.Update_START();

        // A mirrored effect, for example scale x of -1, takes prefabDirSX; a scale x of 1 or more
        // takes prefabDirDX.
        GameObject prefab = transform.localScale.x >= 1 ? prefabDirDX : prefabDirSX;

        instanceGO = Instantiate(prefab);
        instanceGO.transform.parent = transform;
        instanceGO.transform.localRotation = Quaternion.Euler(0f, 90f, 50f);
        instanceGO.transform.localPosition = new Vector3(0.917f, -0.318f, -0.13f);
    }

    public override IPoolable PushInPool() {
        // Destroying the child here keeps a reused effect from carrying a stale child.
        if (instanceGO != null) {
            Destroy(instanceGO);
        }

        return base.PushInPool();
    }
}
