/*
 * Moves an object toward a target, swaps its held particle for an explosion once within 5 units,
 * and on arrival stops and may blow up and hide itself. The flag b marks that the explosion for
 * the current trip has already spawned.
 */
using UnityEngine;

public class DragParticleScript : MonoBehaviour {

	public Transform target;
	public bool go;
	public float speed;

	public GameObject plasmaParticle;
	public GameObject plasmaExplosion;
	public bool b;
	public bool death;

	void Update () {
		if(go){
			float step = speed * Time.deltaTime; // calculate distance to move
			transform.position = Vector3.MoveTowards(transform.position, target.position, step);
			// While it is moving, the particle held is removed until the explosion has spawned.
			if (!b) Destroy (plasmaParticle);
		}

		if(target != null && Vector3.Distance(transform.position, target.position) < 5 && !b){
			b = true;
			Destroy (plasmaParticle);
			plasmaParticle = Instantiate (plasmaExplosion, transform.position, Quaternion.identity) as GameObject;
		}

		// Exact equality works because MoveTowards lands on the target once the distance left is
		// under one step.
		if(target != null && transform.position == target.position){
			// Arriving at the parent keeps b true, so a later trip neither destroys the held
			// particle nor spawns a new explosion.
			if (target != transform.parent) {
				b = false;
			} else {
				b = true;
			}
			target = null;
			go = false;

			if(death){
				Destroy (plasmaParticle);
				plasmaParticle = Instantiate (plasmaExplosion, transform.position, Quaternion.identity) as GameObject;
				// The explosion's own die spawns its effect and destroys it.
				plasmaParticle.GetComponent<PlacedManaParticlesScript>().die();
				transform.localPosition = Vector3.zero;
				gameObject.SetActive (false);
			}
		}
	}
}
