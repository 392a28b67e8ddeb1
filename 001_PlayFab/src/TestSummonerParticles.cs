/*
 * Unity component whose Start and Update do nothing.
 */
using UnityEngine;

public class TestSummonerParticles : MonoBehaviour {

    void Start () {
    }
 
    void Update () {
		
	}
}
