/*
 * Statically batches objs under this object at Awake, and while b is set it forces this
 * RectTransform to 300 by 300 every frame.
 */
using UnityEngine;

public class BatchingTest : MonoBehaviour{

    public GameObject[] objs;
    public bool b;

	void Awake () {
        Debug.Log("Batch!");
        StaticBatchingUtility.Combine(objs, this.gameObject);
    }

    void Update() {
        if(b) {
            this.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 300);
        }
    }
}
