/*
 * die destroys this game object at once, with no delay or effect.
 */
using UnityEngine;

public class SpriteParticlesDeath : MonoBehaviour {

	public void die(){
		Destroy (gameObject);
	}

}
