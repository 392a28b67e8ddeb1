/*
 * Drives an attack's particle effects from animation events. Start adds four events to the
 * controller's clip named "Attack", at particleSpawn, sendParticle, attackArrive and the clip's
 * end. Attack sets the trigger that plays the clip. SpawnAttackParticles parents a start particle
 * to each socket. SendAttackParticle destroys those and tweens a new particle from each socket
 * toward target. AttackTarget destroys the travelling particles and spawns one end particle at
 * target. The lists carry particles from one event to the next, so the three timings are expected
 * to run spawn, send, attack.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class TestParticleScript : MonoBehaviour
{

    [Header("Timings")]
    public float particleSpawn; //Il tempo in cui iniziano a seguire il player

    public float sendParticle; //Il tempo in cui vanno in direzione del player
    public float attackArrive; //Il tempo dell'attacco
    [Header("Particles prefab")]
    [Tooltip("Loader | Muzzle")]
    public GameObject startParticlePrefab;
    [Tooltip("Trail | Bullet | Dard")]
    public GameObject performParticlePrefab;
    [Tooltip("Explosion | Blunt")]
    public GameObject endParticlePrefab;
    [Header("Sockets")]
    [Tooltip("Padre dello start")]
    public List<Transform> sockets;
    public Transform target;

    /// <summary>
    /// Start particles parented to sockets, destroyed by SendAttackParticle.
    /// </summary>
    private List<GameObject> particles_01;
    /// <summary>
    /// Travelling particles, destroyed by AttackTarget.
    /// </summary>
    private List<GameObject> particles_02;
    private List<GameObject> particles_03;

    private Animator myAnimator;
    public bool ranged = true;

    // Start is called before the first frame update
    void Start()
    {
        particles_01 = new List<GameObject>();
        particles_02 = new List<GameObject>();
        particles_03 = new List<GameObject>();

        myAnimator = GetComponent<Animator>();
        // Only a clip named exactly "Attack" gets events. Timings are read from this component
        // once, here.
        foreach (AnimationClip animClip in myAnimator.runtimeAnimatorController.animationClips)
        {
            // Skips each clip that already has events, so events already added to the shared clips
            // are not added twice.
            if(animClip.events.Length >= 1) { continue; } //Evita crash se li ha già

            if (animClip.name == "Attack")
            {
                AnimationEvent endEvent = new AnimationEvent();
                endEvent.functionName = "AttackEnds";
                // Fires on the clip's last frame. AttackEnds has an empty body, so this event only
                // marks the end.
                endEvent.time = animClip.length;
                animClip.AddEvent(endEvent);

                AnimationEvent attackEvent = new AnimationEvent();
                attackEvent.functionName = "AttackTarget";
                attackEvent.time = attackArrive;
                // Only logs. The event is still added at a time past the clip's end.
                if (attackArrive > animClip.length)
                {
                    Debug.Log("Errore: l'attacco deve arrivare prima della fine dell'animazione");
                }
                animClip.AddEvent(attackEvent);

                AnimationEvent spawnEvent = new AnimationEvent();
                spawnEvent.functionName = "SpawnAttackParticles";
                spawnEvent.time = particleSpawn;
                if (particleSpawn > animClip.length)
                {
                    Debug.Log("Errore: i particles devono spawnare prima della fine dell'animazione");
                }
                animClip.AddEvent(spawnEvent);

                AnimationEvent sendEvent = new AnimationEvent();
                sendEvent.functionName = "SendAttackParticle";
                sendEvent.time = sendParticle;
                if (sendParticle > animClip.length)
                {
                    Debug.Log("Errore:i particles devono partire prima della fine dell'animazione");
                }
                animClip.AddEvent(sendEvent);
            }
        }
    }

    public void SpawnAttackParticles()
    {
        foreach (Transform transf in sockets)
        {
            GameObject newParticle = Instantiate(startParticlePrefab);
            newParticle.transform.SetParent(transf);
            newParticle.transform.localPosition = Vector3.zero;
            particles_01.Add(newParticle);
        }
    }

    public void SendAttackParticle()
    {
        foreach (GameObject particle in particles_01)
        {
            Destroy(particle);
        }

        foreach (Transform transf in sockets)
        {
            GameObject newParticle = Instantiate(performParticlePrefab);
            // The socket's world position is copied without parenting, so the particle does not
            // follow the socket afterwards.
            newParticle.transform.position = transf.position;
            // The duration is the gap between the send and attack events, so the particle lands as
            // AttackTarget fires. For example, sendParticle 0.5 and attackArrive 1.2 give a 0.7
            // second move. target.position is read once, so a moving target is not followed.
            newParticle.transform.DOMove(target.position, attackArrive - sendParticle);
            particles_02.Add(newParticle);
        }

    }

    public void AttackTarget()
    {
        foreach (GameObject particle in particles_02)
        {
            Destroy(particle);
        }

        // Spawned without a parent and not destroyed by this component.
        GameObject newParticle = Instantiate(endParticlePrefab);
        newParticle.transform.position = target.transform.position;
    }

    public void AttackEnds()
    {

    }

    public void Attack()
    {
        // The events added in Start fire only if this trigger leads the controller into the clip
        // named "Attack".
        myAnimator.SetTrigger("Attack");
    }
}
