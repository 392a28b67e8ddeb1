/*
 * Test harness for one unit's attack effects. On start it clones the first child of the scene's
 * GridLayoutGroup as a button for each enabled attack kind. Each button plays the standard or
 * special effect from this object toward the object named "TARGET". Every play first resets the
 * animator to Idle and passes source, target and direction inputs. It logs the HIT and END events,
 * relinks references, and then scales speed from the DOMINATORE table.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DominAttackTest : MonoBehaviour
{
    public bool tStandard;
    /// <summary>
    /// With the default values, only the special button is created unless tStandard is ticked.
    /// </summary>
    public bool tSpecial = true;
    private Transform parentButton;
    private GameObject prefab;

    private void Attack()
    {
        gameObject.GetComponent<Animator>().Play("Idle");

        AttackEffect atk = (AttackEffect)EffectManager.instance.PlayAttack(gameObject, "ATTACK")
            .SetInput(EffectDefinition.INPUT_NAME.SOURCE_GAMEOBJECT, gameObject)
            .SetInput(EffectDefinition.INPUT_NAME.TARGET_GAMEOBJECT, GameObject.Find("TARGET"))
            .SetInput(EffectDefinition.INPUT_NAME.DIRECTION, 1f)
            .ListenEvent("HIT", () =>
              {
                  Debug.Log("HIT callback");
              })
            .ListenEvent("END", () =>
              {
                  Debug.Log("END callback");
              });
        atk.RelinkReferences();

        // One factor sets both the animator speed and the effect time scale, so animation and
        // effect keep pace. For example, a value of 1.5 makes both run 1.5 times as fast.
        float ats = PedineAnimationsSpeed.dic[Breed.DOMINATORE]["Attack"];
        atk.GetAnimator().speed = ats;
        atk.SetTimeScale(ats);
    }

    private void SuperAttack()
    {
        gameObject.GetComponent<Animator>().Play("Idle");

        // Besides the single target, the special receives a list of five fixed offsets as target
        // positions.
        EffectsGroup sp = (EffectsGroup)EffectManager.instance.PlaySpecialAttack(gameObject, "SPECIAL")
            .SetInput(EffectDefinition.INPUT_NAME.SOURCE_GAMEOBJECT, gameObject)
            .SetInput(EffectDefinition.INPUT_NAME.TARGET_GAMEOBJECT, GameObject.Find("TARGET"))
            .SetInput(EffectDefinition.INPUT_NAME.TARGETS_POSITION_LIST, new List<Vector3>() {
                                                                    Vector3.right * 5,
                                                                    Vector3.left * 4,
                                                                    Vector3.forward * 2,
                                                                    Vector3.forward * 3,
                                                                    Vector3.right * 4})
            .SetInput(EffectDefinition.INPUT_NAME.DIRECTION, 1f)
            .ListenEvent("HIT", () =>
              {
                  Debug.Log("HIT callback");
              })
            .ListenEvent("END", () =>
              {
                  Debug.Log("END callback");
              });

        // The group returned by the special is cast to AttackEffect so it can be relinked and
        // speed-scaled like the standard attack.
        AttackEffect atk = (AttackEffect)sp;
        atk.RelinkReferences();

        float ast = PedineAnimationsSpeed.dic[Breed.DOMINATORE]["Special"];
        atk.GetAnimator().speed = ast;
        atk.SetTimeScale(ast);
    }

    void Start()
    {
        parentButton = FindObjectOfType<GridLayoutGroup>().transform;
        // The template button stays as the first child, and each clone is appended after it.
        prefab = parentButton.GetChild(0).gameObject;

        if (tStandard)
        {            
            GameObject button = Instantiate(prefab);
            button.transform.SetParent(parentButton);
            button.GetComponent<Button>().onClick.AddListener(() => { Attack(); });
            // The label joins the object's name with the attack kind, which tells buttons apart
            // when several test objects share the grid.
            button.GetComponentInChildren<Text>().text = gameObject.name + " std";
        }
        if (tSpecial)
        {
            GameObject button = Instantiate(prefab);
            button.transform.SetParent(parentButton);
            button.GetComponent<Button>().onClick.AddListener(() => { SuperAttack(); });
            button.GetComponentInChildren<Text>().text = gameObject.name + " special";
        }
    }
}
