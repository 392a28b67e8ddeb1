/*
 * die spawns the manaExplosion prefab at this position, then destroys this object.
 */
using UnityEngine;

public class PlacedManaParticlesScript : MonoBehaviour {

	public GameObject manaExplosion;

	public void die(){
		Instantiate (manaExplosion, transform.position, Quaternion.identity);
		Destroy (gameObject);
	}
}
