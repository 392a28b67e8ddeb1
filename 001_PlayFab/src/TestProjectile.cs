using UnityEngine;

public class TestProjectile : MonoBehaviour
{
	public GameObject projectile;
	public Transform target;

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Space))
		{
			GameObject temp = Instantiate (projectile);
			// Position is set before SetTarget because the arc starts from it.
			temp.transform.position = transform.position;
			temp.GetComponent<ProjectileMovement>().SetTarget(target.position);		}
	}
}
