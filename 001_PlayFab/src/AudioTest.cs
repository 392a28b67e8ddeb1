/*
 * Lets a tester pick a character model from a dropdown and play its animations, sounds and effects
 * on demand. Start lists the prefabs in fbxs. DropdownSelection then spawns the chosen one under
 * this object and derives its Breed from the prefab name. It also loads the model's animator
 * override, evolution and attack props from Resources, points the reused FMOD instances at that
 * Breed, and adds End events to its clips. The action methods read target and breed, start the
 * matching sound, apply a per-breed animator speed and drive animator parameters. Animator speed
 * is never reset, so an action with no speed entry keeps the last speed set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AudioTest : MonoBehaviour {

    public Slider slider;
    public GameObject target;
    public Transform scale;

    public Dropdown dropdown;
    public int dropdownIndex;

    public Transform empty;

    public Breed breed;
    public GameObject bersaglio;

    public List<GameObject> fbxs;

    FMOD.Studio.EventInstance specialSound;
    FMOD.Studio.EventInstance deathSound;
    FMOD.Studio.EventInstance walkSound;
    FMOD.Studio.EventInstance hitSound;
    FMOD.Studio.EventInstance entranceSound;

    public Text position;

  
    void Start() {


        List<string> options = new List<string>();

        // Options follow the order of fbxs, so dropdown.value also works as an index into fbxs.
        foreach (GameObject go in fbxs) {
            options.Add(go.name);
        }

        dropdown.AddOptions(options);

    }

    public void DropdownSelection() {

        // The previous model is only hidden and stays a child of this object.
        if (target != null) {
            target.SetActive(false);
        }

        dropdownIndex = dropdown.value;

        // The new model sits at this object's local origin, turned 90 degrees about Y.
        target = Instantiate(fbxs[dropdown.value]);
        
            target.transform.SetParent(this.transform);
            target.transform.localPosition = Vector3.zero;
            target.transform.localEulerAngles = new Vector3(0, 90, 0);

        // The override controller is found by the prefab's own name. For example, a prefab named
        // "Goblin" loads "Controllers/Goblin_OverrideController". If no such asset exists, the
        // cast yields null.
        string pathName = "Controllers/" + fbxs[dropdown.value].name + "_OverrideController";


        target.GetComponent<Animator>().runtimeAnimatorController = Resources.Load(pathName, typeof(AnimatorOverrideController)) as AnimatorOverrideController;
        target.GetComponent<Animator>().cullingMode = AnimatorCullingMode.AlwaysAnimate;

        // Enum.Parse throws when the upper-cased prefab name is not a Breed member, so every entry
        // in fbxs must be named after one. For example, "Goblin" becomes "GOBLIN" and parses to
        // Breed.GOBLIN.
        breed = (Breed)System.Enum.Parse(typeof(Breed), fbxs[dropdownIndex].name.ToUpper());
        // Walk, special, hit, entrance and death instances are reused across selections and only
        // get their Character parameter updated.
        if(walkSound == null) {
            walkSound = FMODUnity.RuntimeManager.CreateInstance("event:/Generic/unit_walk");
        }
        // The Breed's numeric enum value is sent as the Character parameter, so reordering Breed
        // members changes the value every event receives.
        walkSound.setParameterValue("Character", (float)breed);
        if (specialSound == null) {
            specialSound = FMODUnity.RuntimeManager.CreateInstance("event:/Attack/attack_special");
        }
        specialSound.setParameterValue("Character", (float)breed);
        if (hitSound == null) {
            hitSound = FMODUnity.RuntimeManager.CreateInstance("event:/Attack/attack_common");
        }
        hitSound.setParameterValue("Character", (float)breed);

        if (entranceSound == null)
            entranceSound = FMODUnity.RuntimeManager.CreateInstance("event:/Generic/unit_entrance");
        entranceSound.setParameterValue("Character", (float)breed);

        if (deathSound == null)
            deathSound = FMODUnity.RuntimeManager.CreateInstance("event:/Generic/unit_death");
        deathSound.setParameterValue("Character", (float)breed);

        // SetProp and AnimatorInit both use target, and AnimatorInit reads the clips of the
        // controller assigned above, so they must run last.
        SetProp();
        AnimatorInit();
        
    }

    void SetProp() {
        // This local shadows the field but parses the same name, so it holds the same value that
        // DropdownSelection stored.
        Breed breed = (Breed)System.Enum.Parse(typeof(Breed), fbxs[dropdownIndex].name.ToUpper());
        string propName = "Evolutions/" + breed + "_Evolutions";
        GameObject obj = Resources.Load(propName) as GameObject;
        // With no evolution prop the method returns before SetAttackParticle, so that model gets
        // no attack prop either.
        if (obj == null) {

            Debug.LogWarning("Evoluzione non trovata");
            return;
        }
        GameObject prop = Instantiate<GameObject>(obj);
        prop.transform.SetParent(target.transform);

        SetAttackParticle();
    }

    public void SetAttackParticle() {
        // Uses the breed field, so Breed.GOBLIN gives "Attacks/GOBLIN_Attack".
        string propName = "Attacks/" + breed + "_Attack";
        GameObject obj = Resources.Load(propName) as GameObject;
        if (obj == null) {
            return;
        }

        GameObject prop = Instantiate<GameObject>(obj);
        prop.transform.SetParent(target.transform);
        prop.transform.localPosition = Vector3.zero;
        // The loaded prefab must carry an AttackEffect component, or GetComponent returns null and
        // this call throws.
        prop.GetComponent<AttackEffect>().RelinkReferences();
        
    }

    void Update() {
        if(scale!= null) {
            // Scale is uniform from one slider, so a value of 1.5 gives (1.5, 1.5, 1.5).
            scale.localScale = new Vector3(slider.value, slider.value, slider.value);
        }
        if(target != null) {
            position.text = target.transform.localPosition.ToString();
        }
       
    }

    void AnimatorInit() {
        // Unity sends animation events to components on the Animator's own object. End events
        // raised by these clips therefore reach target's components, such as the AudioFbx added
        // here, not this script.
        target.AddComponent<AudioFbx>();
        Animator target_anim = target.GetComponent<Animator>();
        var clips = target_anim.runtimeAnimatorController.animationClips;
        foreach (AnimationClip clip in clips) {

            // A clip that already has events is taken as already set up and skipped.
            if (clip.events.Length >= 1)
                continue;

            // Every branch adds the same event, a call to End at the clip's full length. The clips
            // belong to the loaded controller asset, so the events persist, and the length check
            // above keeps a repeated selection from stacking duplicates.
            if (clip.name == "TwoStep" || clip.name == "OneStep" || clip.name == "ThreeStep" || clip.name == "RightStop" || 
                clip.name == "LeftStop" || clip.name == "KnockBack" || clip.name == "FourStep" || clip.name == "FiveStep") {
                AnimationEvent event_stop = new AnimationEvent();
                event_stop.functionName = "End";
                event_stop.time = clip.length;
                clip.AddEvent(event_stop);
            }else if (clip.name == "Attack") {
                AnimationEvent new_event = new AnimationEvent();
                new_event.functionName = "End";
                new_event.time = clip.length;
                clip.AddEvent(new_event);
            }else if (clip.name == "CriticalHit") {
                AnimationEvent event_dead = new AnimationEvent();
                event_dead.functionName = "End";
                event_dead.time = clip.length;
                clip.AddEvent(event_dead);
            }else if (clip.name == "Entrance") {
                AnimationEvent new_event = new AnimationEvent();
                new_event.functionName = "End";
                new_event.time = clip.length;
                clip.AddEvent(new_event);
            }else if(clip.name == "Ability") {
                AnimationEvent new_event = new AnimationEvent();
                new_event.functionName = "End";
                new_event.time = clip.length;
                clip.AddEvent(new_event);
            }
        }
     
    }

    /// <summary>
    /// Returns target to idle by clearing Walk, firing Idle and putting it back at the local
    /// origin.
    /// </summary>
    public void End() {

        Debug.Log("end");
        target.GetComponent<Animator>().SetInteger("Walk",0);
        target.GetComponent<Animator>().SetTrigger( "Idle");
        target.transform.localPosition = Vector3.zero;
    }

    public void Walk(int i) {


        if (target == null)
            return;

        // The speed key is "Walk" plus the step count, so Walk(3) looks up "Walk3". A missing
        // breed or key leaves the animator's current speed.
        if (PedineAnimationsSpeed.dic.ContainsKey(this.breed) && PedineAnimationsSpeed.dic[this.breed].ContainsKey("Walk" + i.ToString())) {
            float speed = PedineAnimationsSpeed.dic[this.breed]["Walk" + i.ToString()];
            this.target.GetComponent<Animator>().speed = speed;
        }


        // Only steps 1 to 3 play the walk sound, with Cells set to the step count. Steps 4, 5 and
        // -1 animate silently.
        if (i <= 3 && i > 0) {
            walkSound.setParameterValue("Cells", (float)i);
            walkSound.start();
        }

        // Values other than 1 to 5 and -1 leave the Walk parameter unchanged.
        if (i == 1) {
            target.GetComponent<Animator>().SetInteger("Walk", 1);
        } else if (i == 2) {
            target.GetComponent<Animator>().SetInteger("Walk", 2);
        } else if (i == 3) {
            target.GetComponent<Animator>().SetInteger("Walk", 3);
        }else if(i == 4) {
            target.GetComponent<Animator>().SetInteger("Walk", 4);
        }else if(i == 5) {
            target.GetComponent<Animator>().SetInteger("Walk", 5);
        } else if(i == -1) {
            target.GetComponent<Animator>().SetInteger("Walk", -1);
        }

    }

    public void Attack() {

        if (target == null)
            return;

        // The hit sound starts at once rather than at the effect's HIT event.
        hitSound.start();
        // The effect receives bersaglio's position, its object and an upward offset. Its HIT event
        // fires Hit on bersaglio's own Animator, and its END event only logs.
        var attackEffect = (AttackEffect)EffectManager.instance.PlayAttack(base.gameObject, "ATTACK")
    .SetInput(EffectDefinition.INPUT_NAME.TARGET_POSITION, bersaglio.transform.position)
            .SetInput(EffectDefinition.INPUT_NAME.TARGET_OFFSET, Vector3.up)
            .SetInput(EffectDefinition.INPUT_NAME.TARGET_GAMEOBJECT, bersaglio.gameObject)
        .ListenEvent("HIT", delegate ()
        {

            bersaglio.GetComponent<Animator>().SetTrigger("Hit");

        })
            .ListenEvent("END", delegate () {

                Debug.Log("END callback");
             });

        // One speed value scales both the animator and the effect, keeping the two in step.
        if (PedineAnimationsSpeed.dic.ContainsKey(this.breed) && PedineAnimationsSpeed.dic[this.breed].ContainsKey("Attack"))
        {
            float speed = PedineAnimationsSpeed.dic[this.breed]["Attack"];
            target.GetComponent<Animator>().speed = speed;
            attackEffect.SetTimeScale(speed);
        }

    }

    public void Special() {

        if (target == null)
            return;

        specialSound.start();

        // The special effect takes a list of target positions; here the list holds only
        // bersaglio's.
        List<Vector3> targets = new List<Vector3>();
        targets.Add(bersaglio.transform.position);
        var attackEffect = (AttackEffect)EffectManager.instance
            .PlaySpecialAttack(base.gameObject, "SPECIAL", 0)
            .SetInput(EffectDefinition.INPUT_NAME.SOURCE_GAMEOBJECT, base.gameObject)
            .SetInput(EffectDefinition.INPUT_NAME.TARGETS_POSITION_LIST, targets)
            .SetInput(EffectDefinition.INPUT_NAME.DIRECTION, 1f)
            
            .ListenEvent("END", delegate () {

                Debug.Log("END callback");
            });

        if (PedineAnimationsSpeed.dic.ContainsKey(this.breed) && PedineAnimationsSpeed.dic[this.breed].ContainsKey("Special"))
        {
            float speed = PedineAnimationsSpeed.dic[this.breed]["Special"];
            target.GetComponent<Animator>().speed = speed;
            attackEffect.SetTimeScale(speed);
        }

        if (PedineAnimationsSpeed.dic.ContainsKey(this.breed) && PedineAnimationsSpeed.dic[this.breed].ContainsKey("Special"))
        {
            float speed = PedineAnimationsSpeed.dic[this.breed]["Special"];
            target.GetComponent<Animator>().speed = speed;
        }

    }

    public void Death() {

        if (target == null)
            return;

        deathSound.start();

        // Death reads the "CriticalHit" speed key, yet fires the Die trigger.
        if (PedineAnimationsSpeed.dic.ContainsKey(this.breed) && PedineAnimationsSpeed.dic[this.breed].ContainsKey("CriticalHit"))
        {
            float speed = PedineAnimationsSpeed.dic[this.breed]["CriticalHit"];
            target.GetComponent<Animator>().speed = speed;
        }

        target.GetComponent<Animator>().SetTrigger("Die");
    }

    public void Hit() {

        if (target == null)
            return;

        // Hit takes its speed from the "KnockBack" key.
        if (PedineAnimationsSpeed.dic.ContainsKey(this.breed) && PedineAnimationsSpeed.dic[this.breed].ContainsKey("KnockBack"))
        {
            float speed = PedineAnimationsSpeed.dic[this.breed]["KnockBack"];
            target.GetComponent<Animator>().speed = speed;
        }
        target.GetComponent<Animator>().SetTrigger("Hit");
    }

    public void Entrance() {

        if (target == null)
            return;

        entranceSound.start();

        if (PedineAnimationsSpeed.dic.ContainsKey(this.breed) && PedineAnimationsSpeed.dic[this.breed].ContainsKey("Entrance"))
        {
            float speed = PedineAnimationsSpeed.dic[this.breed]["Entrance"];
            target.GetComponent<Animator>().speed = speed;
        }

        // Unlike the other actions, this jumps straight to the Entrance state instead of setting a
        // trigger or parameter.
        target.GetComponent<Animator>().PlayInFixedTime("Entrance");
    }

    public void Exit() {
        // Leaves the test by loading a scene by name.
        Application.LoadLevel("Playscreen_Scene");
    }
}
