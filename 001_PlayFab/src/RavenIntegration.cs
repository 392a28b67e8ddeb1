/*
 * Pairs a unit with a separate staff object spawned from GameManager.staffPrefab. At start the
 * staff appears at the unit's position and plays its entrance. When the table has an Entrance
 * speed, both animators use it and the staff is later set to follow the unit. Each Movement
 * replaces the staff: a forward move leaves the old staff behind to play a Die animation, any
 * other move destroys it, and a new staff appears on the current waypoint. Arrived makes the new
 * staff follow the unit again, and PreDeath destroys the staff before the base death logic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RavenIntegration : PedinaCommon
{
    public GameObject staff;
    public GameObject staffPrefab;

    public override void OnStart()
    {
        staffPrefab = GameManager.Instance.staffPrefab;
        base.OnStart();
        staff = Instantiate(staffPrefab);
        staff.transform.position = this.transform.position;
        // Each Euler angle is multiplied by the side's integer value: with -1 each angle is
        // negated, and with 1 it is unchanged.
        staff.transform.localEulerAngles *= (int)side;
        staff.GetComponent<Animator>().SetInteger("Entrance", 0);

        // Without an Entrance entry no coroutine starts, so the staff only begins following at the
        // first Arrived.
        if (PedineAnimationsSpeed.dic.ContainsKey(info.breed) && PedineAnimationsSpeed.dic[info.breed].ContainsKey("Entrance"))
        {
            float speed = PedineAnimationsSpeed.dic[info.breed]["Entrance"];
            myAnimator.speed = speed;
            staff.GetComponent<Animator>().speed = speed;
            StartCoroutine(SetStaffAsChild(speed));
        }
    }

    private IEnumerator SetStaffAsChild(float ts)
    {
        // The wait is scaled by the animation speed: speed 1 gives 3.25 s, and speed 2 gives 1.625
        // s.
        yield return new WaitForSeconds(3.25f / ts);
        staff.GetComponent<RavenStaffController>().father = transform;
    }

    public override void Movement()
    {
        if (!entered)
        {
            // Retries once a second until the base class marks the unit as entered.
            Invoke("Movement", 1f);
            return;
        }
        if (distance < 0)
            myAnimator.SetFloat("multiplier", 20f);
        PlaySound(UnitSound.WALK, "Cells", distance);
        myAnimator.SetInteger("Walk", distance);

        //if you are going to die, the staff will act accordly to the target cell 
        if (distance > 0)
        {
            //the staff is no more child of the pedina
            staff.GetComponent<RavenStaffController>().father = null;
            staff.GetComponent<Animator>().SetInteger("Entrance", -1);
            staff.GetComponent<Animator>().SetInteger("Die", distance);
            // The speed key depends on the move length; a distance of 2 looks up "Walk2".
            if (PedineAnimationsSpeed.dic.ContainsKey(info.breed) && PedineAnimationsSpeed.dic[info.breed].ContainsKey("Walk" + distance))
            {
                float speed = PedineAnimationsSpeed.dic[info.breed]["Walk" + distance];
                myAnimator.speed = speed;
                staff.GetComponent<Animator>().speed = speed;
            }
        }
        else
            Destroy(staff);

        //creating the new staff that will live forever
        staff = Instantiate(staffPrefab);
        // The new staff is placed on the unit's current waypoint, not at the unit's own position,
        // and it follows nothing until Arrived.
        staff.transform.position = currentWP.transform.position;
        staff.transform.localEulerAngles *= (int)side;
        staff.GetComponent<Animator>().SetInteger("Entrance", distance);
        if (PedineAnimationsSpeed.dic.ContainsKey(info.breed) && PedineAnimationsSpeed.dic[info.breed].ContainsKey("Entrance"))
        {
            float speed = PedineAnimationsSpeed.dic[info.breed]["Entrance"];
            staff.GetComponent<Animator>().speed = speed;
        }
    }

    public override void Arrived()
    {
        base.Arrived();
        staff.GetComponent<RavenStaffController>().father = transform;
    }

    /// <summary>
    /// Only the current staff is destroyed here; a staff left behind by a forward move removes
    /// itself through its Die event.
    /// </summary>
    public override void PreDeath()
    {
        Destroy(staff);
        base.PreDeath();
    }
}
