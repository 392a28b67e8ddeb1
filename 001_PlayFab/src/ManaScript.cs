/*
 * Flies an object toward its target, spawns manaGained when it gets within 10 units, and destroys
 * itself on reaching the target.
 */
using UnityEngine;

public class ManaScript : MonoBehaviour {

	public Transform target;
	public bool go;
	public float speed;
	public GameObject manaGained;
	bool manaGainedSpawned;

	void Update () {
		if(go){
			float step = speed * Time.deltaTime; // calculate distance to move
			transform.position = Vector3.MoveTowards(transform.position, target.position, step);
		}

		// manaGainedSpawned limits this to one spawn per object, even though Update runs every
		// frame.
		if(Vector3.Distance(transform.position, target.position) < 10 && !manaGainedSpawned){
			manaGainedSpawned = true;
			Instantiate (manaGained, transform.position, Quaternion.identity);
		}

		if(target != null && transform.position == target.position){
			Destroy (gameObject);
		}
	}
}
