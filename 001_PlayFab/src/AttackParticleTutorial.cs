using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Attack of a scripted unit of the first tutorial (a scene object, not a piece of the match): it
/// plays the unit's "Attack" animation and sends its particle from the unit to the target. The
/// tutorial times the hit on the target itself.
/// </summary>
public class AttackParticleTutorial : MonoBehaviour
{
	public GameObject particle;
	// Wind-up of the animation before the particle leaves, then its flight to the target (0 puts
	// it on the target at once) and how long it stays there.
	public float delay = 0.2f;
	public float travelTime = 0.2f;
	public float lifeTime = 1f;
	// Height of the flight above the feet of both units.
	public Vector3 offset = Vector3.up;

	public void Attack(GameObject target)
	{
		Animator anim = GetComponent<Animator>();
		if (anim != null)
		{
			anim.SetTrigger("Attack");
		}
		if (particle != null && target != null)
		{
			StartCoroutine(Particle_CR(target.transform));
		}
	}

	IEnumerator Particle_CR(Transform target)
	{
		yield return new WaitForSeconds(delay);
		// The target may already be destroyed by the tutorial.
		if (target == null)
		{
			yield break;
		}
		Vector3 end = target.position + offset;
		GameObject p = Instantiate(particle, transform.position + offset, Quaternion.identity);
		p.SetActive(true);
		if (travelTime > 0)
		{
			p.transform.DOMove(end, travelTime);
		}
		else
		{
			p.transform.position = end;
		}
		Destroy(p, travelTime + lifeTime);
	}
}
