/*
 * Turns the object every physics step so that its forward and up match the main camera's, which is
 * cached in Start.
 */
using UnityEngine;

public class lookat : MonoBehaviour
{

	private Transform toLookAt;
	private Transform myTransform;

	// Use this for initialization
	void Start ()
	{
		toLookAt = Camera.main.transform;
		myTransform = transform;
	}

	void FixedUpdate ()
    {
        myTransform.LookAt (myTransform.position + toLookAt.rotation * Vector3.forward, toLookAt.rotation * Vector3.up);
	}
}
