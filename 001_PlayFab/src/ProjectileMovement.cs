using UnityEngine;

public class ProjectileMovement : MonoBehaviour
{
	public float speed = 5.0f;
	public Vector3 target;
	float startTime;
	public int i;
	public float angulation;
	public System.Collections.Generic.List<Vector3> parabola;
	public int precision;
	public bool b; 


	/// <summary>
	/// The path is built from the current position, so the projectile must be placed before this
	/// call.
	/// </summary>
	public void SetTarget(Vector3 target)
	{
		this.target = target;
		parabola = new System.Collections.Generic.List<Vector3>();
		parabola.Add(target);
		buildParabola(transform.position,target,precision,target.z);
		// Points are visited in x from the start's side. The target is included, but the start point is not.
		parabola.Sort((a, c) => target.x < transform.position.x ? c.x.CompareTo(a.x) : a.x.CompareTo(c.x));
		b = true;
	}

	/// <summary>
	/// Adds 2^cont - 1 midpoints, one per recursion step. The z lift uses integer division. With
	/// precision 3: cont 3 gives angulation/1, cont 2 gives angulation/(3/3 rounded down to 1), and
	/// cont 1 gives angulation/3.
	/// </summary>
	public void buildParabola(Vector3 start, Vector3 end, int cont, float z)
	{
		if (cont == 0)
			return;
		Vector3 midPoint = (start + end) * 0.5f;
		midPoint.z = z + angulation / (precision / cont);
		
		parabola.Add(midPoint);

		buildParabola(start, midPoint, cont - 1, z);
		buildParabola(midPoint, end, cont - 1, z);
	}
	// Update is called once per frame
	void Update()
	{
		if (!b)
			return;
		transform.position = Vector3.MoveTowards(transform.position, parabola[i], Time.deltaTime * speed);
		// Moves on to the next point once within 0.1 units; movement stops after the last point.
		if (Vector3.Distance(transform.position, parabola[i])<0.1f)
			i++;
		if (i >= parabola.Count) {
			b = false;
		}
	}
}
