/*
 * Spawns named effects one tile apart in a row along x during the loop phase, one every duration /
 * nTiles seconds. Fade-in fills the timer so that the first loop frame spawns at once.
 */
using UnityEngine;

public class EffectMultipleInstancesOnRow : EffectBase {
    public string effectToInstantiatePrefabName;

    public int nTiles = 12;
    public float tileSize = 1.0f;

    private float _spawnTime;
    private float _spawnTimeMax = 0.4f;

    private int _itemIndex = 0;



    protected override void Initialize() {
        // With duration 2.4 and nTiles 12, the interval is 0.2 seconds.
        _spawnTimeMax = duration / nTiles;

        base.Initialize();
    }

    protected override void Update_FADEIN() {
        _spawnTime = _spawnTimeMax;
        _itemIndex = 0;

        base.Update_FADEIN();
    }

    protected override void Update_LOOP() {
        base.Update_LOOP();

        _spawnTime += Time.deltaTime;

        float timeOffsetToSpawn = _spawnTimeMax - _spawnTime;
        if (timeOffsetToSpawn < 0) {
            // Overshoot carries over: reaching 0.23 with an interval of 0.2 leaves 0.03 toward the
            // next spawn. At most one spawn happens per frame.
            _spawnTime = -timeOffsetToSpawn;

            // Item i sits (i + 1) tiles from this effect, scaled by scale x. Only positions with x
            // strictly between -4 and 4 spawn, and the index advances only on a spawn.
            Vector3 position = gameObject.transform.position + Vector3.right * (_itemIndex + 1) * transform.localScale.x * tileSize;

            if (position.x > -4 && position.x < 4) {
                SpawnItem(_itemIndex++, position);
            }
        }
    }

    protected void SpawnItem(int index, Vector3 position) {
        EffectBase effect = EffectManager.instance.GetEffect(effectToInstantiatePrefabName);
        effect.gameObject.transform.position = position;
    }
}
