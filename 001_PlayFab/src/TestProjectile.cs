/*
 * Each press of Space spawns the projectile prefab here and aims its ProjectileMovement at the
 * target's current position.
 */
using UnityEngine;

public class TestProjectile : MonoBehaviour
{
	public GameObject projectile;
	public Transform target;

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Space))
		{
			GameObject shot = Instantiate (projectile);
			shot.transform.position = transform.position;
			shot.GetComponent<ProjectileMovement>().SetTarget(target.position);		}
	}
}
