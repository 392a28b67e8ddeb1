/*
 * Drives a staff object: while father is set, it copies that transform's position every frame. At
 * Start it adds an animation event that calls Die at the end of each step clip, so a staff playing
 * one of those clips destroys itself when the clip finishes.
 */
using UnityEngine;

public class RavenStaffController : MonoBehaviour
{
    private Animator myAnimator;
    public Transform father;

    // Use this for initialization
    public void Start()
    {
        myAnimator = GetComponent<Animator>();
        foreach (AnimationClip a in myAnimator.runtimeAnimatorController.animationClips)
        {
            // The loop stops at the first clip that already has exactly one event. Once the events
            // exist on the shared clips, later staffs return here instead of adding duplicates.
            if (a.events.Length == 1)
                return;
            if (a.name == "TwoStep" || a.name == "OneStep" || a.name == "ThreeStep" || a.name == "FourStep" || a.name == "FiveStep")
            {
                AnimationEvent evt = new AnimationEvent();
                evt.functionName = "Die";
                // Placing the event at the clip's full length makes it fire as the clip ends.
                evt.time = a.length;
                a.AddEvent(evt);
            }
        }
        return;
    }

    // Update is called once per frame
    void Update()
    {
        if (father != null)
            transform.position = father.transform.position;
    }

    public void Die()
    {
        GameObject.Destroy(this.gameObject);
    }
}
