/*
 * Each frame, moves this effect right in two steps and spawns an effect by name at each step until
 * maxSpawns is reached. PushInPool resets the count so a reused effect spawns again.
 */
using UnityEngine;

public class EffectMultipleInstancesOnLoop : EffectBase {
    public string effectToInstantiatePrefabName;

    public int maxSpawns = 20;

    private int currentSpawnCount = 0;

    public override IPoolable PushInPool() {
        currentSpawnCount = 0;

        return base.PushInPool();
    }

    public override void Update() {
        base.Update();

        float wide = transform.localScale.x;
        // A step is a quarter of scale x. With scale 2 each step is 0.5, so the effect moves 1
        // unit per frame and reaches maxSpawns 20 after 10 frames; a negative scale walks left.
        Vector3 space = Vector3.right * 0.25F * wide;

        // Both spawns are capped by maxSpawns; the stepping goes on every frame.
        if (currentSpawnCount < maxSpawns) {
            SpawnItem();
        }

        transform.position += space;

        if (currentSpawnCount < maxSpawns) SpawnItem();

        transform.position += space;
    }

    protected void SpawnItem() {
        EffectBase effect = EffectManager.instance.GetEffect(effectToInstantiatePrefabName);
        effect.gameObject.transform.position = transform.position;

        currentSpawnCount++;
    }
}
