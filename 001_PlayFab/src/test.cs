/*
 * Drives a manual test scene for the effect system: keys and on-screen buttons trigger attacks, a
 * summoner special, and state or buff effects on the selected character. attackSource is the
 * shared state; every attack, effect and element change targets it, and the left button column
 * swaps it among the objects in characters. Attacks are built by chaining inputs and listeners
 * onto the effect from EffectManager, then relinked and scaled by the breed's tabulated attack
 * speed when one exists.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class test : MonoBehaviour {

    public TestBree2GameObjectBind[] characters;
    public Breed breed;
    public GameObject attackSource;

    /// <summary>
    /// Last handle from keys 1 to 6; each press replaces it, and holding X aborts whichever are
    /// set.
    /// </summary>
    StateEffect shield = null;
    StateEffect atk = null;
    StateEffect hp = null;
    StateEffect regen = null;
    StateEffect immobilize = null;
    StateEffect doublestrike = null;

    public Transform target;



    void Start () { }

	
	void Update () {

        if(Input.GetKeyUp(KeyCode.T))
        {
            NotificationManager.Instance.ShowMessageWithAnimation("CIAO", null);
        }

        if (Input.GetKeyUp(KeyCode.Space))
        {
            SpecialSummoner();
        }


        if (Input.GetKeyUp(KeyCode.X))
        {
            SpecialAttack();
        }

        // Shield and Atk pass 10 and 20 where the other four pass EffectManager.UNTIL_ABORTED; in
        // this script only the X block aborts those four.
        if (Input.GetKeyUp(KeyCode.Alpha1))
        {
            shield = EffectManager.instance.CreateStateEffect(attackSource, "Shield", 10f);
        }
        if (Input.GetKeyUp(KeyCode.Alpha2))
        {
            atk = EffectManager.instance.CreateBuffEffect(attackSource, "Atk", 20f);
        }
        if (Input.GetKeyUp(KeyCode.Alpha3))
        {
            hp = EffectManager.instance.CreateBuffEffect(attackSource, "Hp", EffectManager.UNTIL_ABORTED);
        }
        if (Input.GetKeyUp(KeyCode.Alpha4))
        {
            regen = EffectManager.instance.CreateBuffEffect(attackSource, "Regen", EffectManager.UNTIL_ABORTED);
        }
        if (Input.GetKeyUp(KeyCode.Alpha5))
        {
            immobilize = EffectManager.instance.CreateStateEffect(attackSource, "Immobilize", EffectManager.UNTIL_ABORTED);
        }
        if (Input.GetKeyUp(KeyCode.Alpha6))
        {
            doublestrike = EffectManager.instance.CreateStateEffect(attackSource, "DoubleStrike", EffectManager.UNTIL_ABORTED);
        }
        // GetKey is true on every frame X is held, so the abort pass repeats while held; releasing
        // X also fires SpecialAttack above through GetKeyUp.
        if (Input.GetKey(KeyCode.X))
        {
            if (shield)
            {
                shield.Abort();
            }
            if (atk)
            {
                atk.Abort();
            }
            if (hp)
            {
                hp.Abort();
            }
            if (regen)
            {
                regen.Abort();
            }
            if (immobilize)
            {
                immobilize.Abort();
            }
            if (doublestrike)
            {
                doublestrike.Abort();
            }
        }
    }

    /// <summary>
    /// Sent as a float DIRECTION input to every attack; editable in the Inspector.
    /// </summary>
    public int direction = 1;

    void Attack() {
        // The chain returns the effect, cast to AttackEffect to reach its animator and time scale;
        // the target is found by the scene object name TARGET.
        var a = (AttackEffect)EffectManager.instance.PlayAttack(attackSource, "ATTACK")
            .SetInput(EffectDefinition.INPUT_NAME.SOURCE_GAMEOBJECT, attackSource)
            .SetInput(EffectDefinition.INPUT_NAME.TARGET_GAMEOBJECT, GameObject.Find("TARGET"))
            .SetInput(EffectDefinition.INPUT_NAME.DIRECTION, (float)direction)
            .ListenEvent("HIT", TestHit).ListenEvent("END", () => {
                Debug.Log("END callback");
            });
        a.RelinkReferences();
        // Both lookups must succeed before the speed is read; with f = 1.5 the animator speed and
        // the effect time scale both become 1.5, so animation and effect timing scale by the same
        // factor.
        if (PedineAnimationsSpeed.dic.ContainsKey(breed) && PedineAnimationsSpeed.dic[breed].ContainsKey("Attack"))
        {
            float f = PedineAnimationsSpeed.dic[breed]["Attack"];
            a.GetAnimator().speed = f;
            a.SetTimeScale(f);
        }
    }


    void TestHit() {
        Debug.Log("HIT");
        // Unity's destroyed-object comparison makes a HIT arriving after this component is
        // destroyed do nothing; otherwise the object moves one unit up.
        if (this != null) transform.Translate(Vector3.up);
    }


    void SpecialAttack() {
        // The special attack gets five fixed world positions instead of a single target object.
        var eg = EffectManager.instance.PlaySpecialAttack(attackSource, "SPECIAL").SetInput(EffectDefinition.INPUT_NAME.SOURCE_GAMEOBJECT, attackSource)
            .SetInput(EffectDefinition.INPUT_NAME.TARGETS_POSITION_LIST, new List<Vector3>
            {
                Vector3.right * 5,
                Vector3.left * 4,
                Vector3.forward * 2,
                Vector3.forward * 3,
                Vector3.right * 4,
            })
            .SetInput(EffectDefinition.INPUT_NAME.DIRECTION, (float)direction);
        var a = (AttackEffect)eg.ListenEvent("START", () => Debug.Log("START callback")).ListenEvent("HIT", () => Debug.Log("HIT callback")).ListenEvent("END", () => Debug.Log("END callback"));
        a.RelinkReferences();
        if (PedineAnimationsSpeed.dic.ContainsKey(breed) && PedineAnimationsSpeed.dic[breed].ContainsKey("Attack"))
        {
            float f = PedineAnimationsSpeed.dic[breed]["Attack"];
            a.GetAnimator().speed = f;
            a.SetTimeScale(f);
        }
        
    }


    void SpecialSummoner() {
        var a = (AttackEffect)EffectManager.instance.PlayAttack(attackSource, "SPECIALATTACK")
            .SetInput(EffectDefinition.INPUT_NAME.SOURCE_GAMEOBJECT, attackSource)
            .SetInput(EffectDefinition.INPUT_NAME.TARGET_GAMEOBJECT, target.gameObject)
            .SetInput(EffectDefinition.INPUT_NAME.DIRECTION, (float)direction)
            .ListenEvent("HIT", TestHit).ListenEvent("END", () => {
                Debug.Log("END callback");
            });
        a.RelinkReferences();
    }


    public void OnGUI() {
        // Right-hand column, 200 px wide from 200 px left of the screen edge; rows at y 160
        // (special), 200 (attack), 240 (summoner special) and 280 (reset).
        if (GUI.Button(new Rect(Screen.width - 200, 200, 200, 32), "ATTACK")) {
            attackSource.GetComponent<Animator>().Play("Idle");
            Attack();
        }
        if (GUI.Button(new Rect(Screen.width - 200, 160, 200, 32), "SPECIAL ATTACK")) {
            attackSource.GetComponent<Animator>().Play("Idle");
            SpecialAttack();
        }
        if (GUI.Button(new Rect(Screen.width - 200, 240, 200, 32), "SUMMONER SPECIAL")) {
            attackSource.GetComponent<Animator>().Play("Idle");
            SpecialSummoner();
        }
        if (GUI.Button(new Rect(Screen.width - 200, 280, 200, 32), "RESET IDLE")) {
            attackSource.GetComponent<Animator>().Play("Idle");
        }

        int i = 0;
        // One 16 px button per ATTACK_ELEMENT value stacked from y 380, so the third (i = 2) sits
        // at 380 + 2 * 16 = 412; a click sets that element on both ATTACK and SPECIAL effects of
        // the current source.
        foreach (AttackEffect.ATTACK_ELEMENT e in Enum.GetValues(typeof(AttackEffect.ATTACK_ELEMENT))) {
            if (GUI.Button(new Rect(Screen.width - 200, 380 + i * 16, 100, 16), "" + e)) {
                AttackEffect.GetEffect(attackSource, "ATTACK").element = e;
                AttackEffect.GetEffect(attackSource, "SPECIAL").element = e;
            }
            i++;
        }
        i = 0;
        foreach(TestBree2GameObjectBind pair in characters)
        {
            GUI.color = (attackSource == pair.go) ? Color.red : Color.white;
            if(GUI.Button(new Rect(10, 200 + i * 16, 100, 16), "" + pair.breed))
            {
                // The old source is hidden before the chosen one is shown, so this panel leaves
                // one character active.
                if(attackSource != null)
                {
                    attackSource.SetActive(false);
                }
                attackSource = pair.go;
                attackSource.SetActive(true);
            }

            i++;
        }
        
    }

}

/// <summary>
/// Inspector pair linking a breed label to the scene object used for it in the character panel.
/// </summary>
[System.Serializable]
public class TestBree2GameObjectBind
{
    public Breed breed;
    public GameObject go;
}
