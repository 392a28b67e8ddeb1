/*
 * Destroys its own game object after a delay, in whole seconds, that starts when die is called.
 */
using UnityEngine;
using System.Collections;

public class DieAfterTime : MonoBehaviour {

	public void die(int time = 1){
		StartCoroutine (die_CR (time));
	}

	IEnumerator die_CR(int time){
		yield return new WaitForSeconds (time);
		Destroy (this.gameObject);
	}

}
