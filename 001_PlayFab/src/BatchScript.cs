/*
 * Each Space press spawns a "Slot" object with the given mesh and material at one-tenth scale, one
 * unit further along X than the last, starting at x = 0.
 */
using UnityEngine;

public class BatchScript : MonoBehaviour {
    public Material material;
    public Mesh mesh;
    float x;

    // Update is called once per frame
    void Update () {
		if(Input.GetKeyDown(KeyCode.Space))
        {
            GameObject obj = new GameObject("Slot");
            obj.AddComponent<MeshFilter>().mesh = mesh;
            obj.AddComponent<MeshRenderer>().material = material;
            obj.transform.position = new Vector3(x, transform.position.y, transform.position.z);
            obj.transform.localScale = Vector3.one * 0.1f;
            x += 1.0f;
        }
	}
}
