using UnityEngine;

/// <summary>
/// The match scene's particle prefabs, shared by units, cards and specials. elementsParticles is
/// indexed by the element specials (1 void, 2 mana spring, 3 lightning, 4 ice, 5 fire).
/// </summary>
public class ParticlesManager : MonoBehaviour
{
	public static ParticlesManager Instance;

	public GameObject deathParticle;
	public GameObject fire;
	public GameObject cardExplosion;
	public GameObject cooldownDecreased;
	public GameObject[] elementsParticles;

	void Awake()
	{
		Instance = this;
	}

	// The burst left where a unit dies.
	public void deathPedina(Transform where)
	{
		Instantiate(deathParticle, where.position, Quaternion.identity);
	}
}
