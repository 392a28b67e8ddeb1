using UnityEngine;

public class Autodestroy : MonoBehaviour {

    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Removes this holder object on the first frame after it has no children left.
        if (this.transform.childCount == 0)
        {
            Destroy(this.gameObject);
        }
	}
}
