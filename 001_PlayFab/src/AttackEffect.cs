/*
 * Finds and plays a named attack effect under a GameObject, keeping the effect sequence in step
 * with the attack animation. The static PlayEffect overloads look the component up by ID, falling
 * back to a base name, and call TriggerAttack, which sets the colour and source inputs and raises
 * a pending flag. LateUpdate then moves through SLEEP, PENDING and RUNNING: it fires the animator
 * trigger, waits for that animation state, resets every effect with an element-specific prefab,
 * and goes back to sleep once the animation has ended and time passes maxTime. RelinkReferences
 * uses reflection to reconnect Transform fields on sibling EffectSequenceElement components by
 * name.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

public class AttackEffect : EffectsGroup {
    public string ID = "ATTACK";

    public enum ATTACK_ELEMENT
    {
        ROCK,
        FIRE,
        ICE,
        VOID,
        LIGHT,
        LIGHTNING
    }

    protected static string EVOLUTION_SEPARATOR = "_";

    public enum ATTACK_STATE
    {
        SLEEP,
        PENDING,
        RUNNING
    }
    public ATTACK_ELEMENT element;
    
    private ATTACK_STATE state;
    /// <summary>
    /// Set by TriggerAttack and cleared only in the SLEEP branch of LateUpdate, so a trigger that
    /// arrives while PENDING or RUNNING waits until the attack returns to SLEEP.
    /// </summary>
    private bool _pendingAttack;

    /// <summary>
    /// Static cache shared by every instance, filled on first use from the "prefabsList" text asset
    /// in Resources; while it is empty it counts as not loaded.
    /// </summary>
    private static string prefabsList = string.Empty;
    
    //PUBLIC
    public static AttackEffect GetEffect(GameObject gameObject, string attackName)
    {
        // Unity includes the GameObject's own components in this search, and the first component
        // whose ID matches exactly is returned; null means no match.
        AttackEffect[] ae = gameObject.GetComponentsInChildren<AttackEffect>();

        foreach (var a in ae)
        {
            if (a.ID == attackName)
            {
                return a;
            }
        }
        return null;
    }

    public static AttackEffect PlayEffect(GameObject gameObject, string attackName)
    {
        AttackEffect ae = GetEffect(gameObject, attackName);
        // Evolution fallback: "SLASH_2" with no exact match is retried as "SLASH", the text before
        // the first underscore.
        if (ae == null && attackName.Contains(EVOLUTION_SEPARATOR))
        {
            ae = GetEffect(gameObject, attackName.Split('_')[0]);
        }
        if (ae != null)
        {
            ae.TriggerAttack();
        }
        return ae;
    }

    public static AttackEffect PlayEffect(GameObject gameObject, string attackName, int evolution)
    {
        // For example ("SLASH", 2) tries "SLASH_2", then "SLASH"; if neither exists the error is
        // logged and null is returned.
        string idEv = attackName+EVOLUTION_SEPARATOR+evolution;
        AttackEffect ae =  GetEffect(gameObject, idEv);
        if (ae == null)
        {
            ae = GetEffect(gameObject, attackName);
        }
        if (ae != null)
        {
            ae.TriggerAttack();
        }
        else
        {
            Debug.LogError
                (
                    "attack '"+idEv +
                    "' OR '"+attackName+
                    "' not found"
                );
        }

        return ae;
    }

    public ATTACK_STATE currentState
    {
        get { return state; }
    }
    //PUBLIC

    //Tr references
    
    public TransformReference[] transformReferences;
    //Tr References

    protected override void LateUpdate()
    {
        base.LateUpdate();
        // base.LateUpdate still runs in edit mode, but the attack state machine only advances
        // while playing.
        if(!Application.isPlaying)
            return;

        Animator anim = this.GetAnimator();
        if (anim == null)
        {
            return;
        }

        switch (state)
        {
            case ATTACK_STATE.SLEEP:
                if(_pendingAttack)
                {
                    // Fires the animation trigger once and moves to PENDING; the effects do not
                    // start until the animator actually enters that state.
                    this.GetAnimator().SetTrigger(animationName);
                    _pendingAttack = false;
                    state = ATTACK_STATE.PENDING;
                }
                break;
            case ATTACK_STATE.PENDING:
                // Checks only animator layer 0.
                if(anim.GetCurrentAnimatorStateInfo(0).IsName(animationName))
                {
                    this.PlayEffect();
                }
                break;
            case ATTACK_STATE.RUNNING:
                // Both conditions are required: the animation state must have been left and the
                // inherited time must exceed maxTime. Until then the effects keep running.
                if(!anim.GetCurrentAnimatorStateInfo(0).IsName(animationName) && time > maxTime)
                {
                    this.exec = false;
                    state = ATTACK_STATE.SLEEP;
                }
                break;
        }
    }

    
    public void TriggerAttack()
    {
        this.ResetEvents();
        this.SetInput(EffectDefinition.INPUT_NAME.COLOR, GetColorByElement(element));
        this.SetInput(EffectDefinition.INPUT_NAME.SOURCE_GAMEOBJECT, gameObject);
        _pendingAttack = true;
    }

    /// <summary>
    /// Restarts the inherited clock, then swaps each effect's prefab for the current element.
    /// EffectDefinition.Reset destroys any instance left from the previous play, so effects start
    /// from scratch.
    /// </summary>
    private void PlayEffect()
    {
        time = 0;
        exec = true;

        foreach (var sequence in sequences)
        {
            foreach (var effect in sequence.effects)
            {
                this.ChangePrefabByElement(effect);
                effect.Reset(this);
            }
        }
        state = ATTACK_STATE.RUNNING;
    }

    public void SetTimeScale(float ts = 1f)
    {
        timeScale = ts;
    }

    public void ChangePrefabByElement(EffectDefinition effect)
    {
        if (!String.IsNullOrEmpty(effect.contentValue))
        {
            string original = effect.contentValue;
            // Strips dots and element names, then appends the current element. For example,
            // "Slash.FIRE" with element ICE gives "SlashICE". LIGHTNING comes before LIGHT in the
            // pattern, so "LIGHTNING" is never reduced to "NING".
            string modified = Regex.Replace(original,elementNameRegexMatch,string.Empty)+element;
            if (String.IsNullOrEmpty(prefabsList))
            {
                prefabsList = Resources.Load<TextAsset>("prefabsList").text;
            }

            // This is a substring test on the whole list text. If the variant is not listed, the
            // original value is kept. The result overwrites contentValue, but the stripping step
            // still lets a later element change produce the right name.
            effect.contentValue = (prefabsList.Contains(modified)?modified:original);
        }
    }
     
    private Color GetColorByElement(ATTACK_ELEMENT element)
    {
        switch (element)
        {
            case ATTACK_ELEMENT.FIRE:
                return COLOR_FIRE;
            case ATTACK_ELEMENT.ICE:
                return COLOR_ICE;
            case ATTACK_ELEMENT.LIGHT:
                return COLOR_LIGHT;
            case ATTACK_ELEMENT.LIGHTNING:
                return COLOR_LIGHTNING;
            case ATTACK_ELEMENT.ROCK:
                return COLOR_ROCK;
            case ATTACK_ELEMENT.VOID:
                return COLOR_VOID;
            default:
                // Reached only for values cast into the enum outside the six named members.
                return Color.white;
        }
    }
    
    /// <summary>
    /// Every element colour uses alpha 0.75.
    /// </summary>
    private static Color COLOR_FIRE = new Color(1f,0.15f,0.15f,0.75f);
    private static Color COLOR_ICE = new Color(0.15f, 0.15f, 1f, 0.75f);
    private static Color COLOR_LIGHT = new Color(1f, 1f, 0.15f, 0.75f);
    private static Color COLOR_LIGHTNING = new Color(0.5f, 0.5f, 1f, 0.75f);
    private static Color COLOR_ROCK = new Color(0.75f, 0.75f, 0.75f, 0.75f);
    private static Color COLOR_VOID = new Color(0f, 0.75f, 0.75f, 0.75f);
    private string elementNameRegexMatch = "(\\.)|(FIRE)|(ICE)|(LIGHTNING)|(LIGHT)|(ROCK)|(VOID)";






    /// <summary>
    /// For every public field whose name contains "_referenceName" on an EffectSequenceElement of
    /// this GameObject, reads the name it holds and assigns the Transform with that name to the
    /// partner field with the suffix removed. For example, target_referenceName = "Hand" sets
    /// target.
    /// </summary>
    public void RelinkReferences()
    {
        InitTransformReferences();
        EffectSequenceElement[] esArray = gameObject.GetComponents<EffectSequenceElement>();

        foreach (var es in esArray)
        {
            Type t = es.GetType();
            FieldInfo[] fields = t.GetFields();
            foreach (var f in fields)
            {
                if (f.Name.Contains(referenceNameSuffix))
                {
                    FieldInfo fi = t.GetField(f.Name.Replace(referenceNameSuffix, String.Empty));
                    if (fi != null && fi.FieldType.Name == "Transform")
                    {
                        // Concatenating with "" turns a null field value into an empty name
                        // instead of throwing.
                        string parentReferenceName = "" + f.GetValue(es);
                        // The search starts at this object's parent, so it covers siblings and all
                        // their descendants.
                        Transform newParent = TypeUtils.GetChildRecursive(transform.parent, parentReferenceName);
                        if (newParent == null)
                        {
                            // A name that is not in the hierarchy can still be built from a stored
                            // TransformReference, provided that reference's parent can be found.
                            if (_transformReferencesMap.ContainsKey(parentReferenceName))
                            {
                                TransformReference temporaryReference = _transformReferencesMap[parentReferenceName];
                                Transform realParent = TypeUtils.GetChildRecursive(transform.parent, temporaryReference.parentName);
                                if (realParent != null)
                                {
                                    var localRotation = temporaryReference.localRotation;
                                    var localScale = temporaryReference.localScale;
                                    // Creates a placeholder under the stored parent with the
                                    // stored local pose. Because it lands inside the searched
                                    // hierarchy, later relinks find it by name instead of creating
                                    // another one.
                                    newParent = new GameObject(temporaryReference.name)
                                    {
                                        transform =
                                        {
                                            parent = realParent,
                                            localPosition = temporaryReference.localPosition,
                                            localRotation = localRotation,
                                            localScale = localScale
                                        }
                                    }.transform;
                                }
                                else
                                {
                                    Debug.LogError
                                    (
                                        "Reference link "+fi.Name+":" + parentReferenceName +
                                        " 's PARENT ("+temporaryReference.parentName+") NOT FOUND"
                                    );
                                }
                            }
                            else
                            {
                                Debug.LogError
                            (
                                "Reference link "+fi.Name+":" + parentReferenceName +
                                " NOT FOUND"
                            );
                            }
                        }
                                

                        // Runs even when resolution failed, so an unresolved link sets the field
                        // to null.
                        fi.SetValue(es, newParent);
                    }
                }
                
            }
            
        }
    }

    private void InitTransformReferences()
    {
        // Rebuilt on every relink from the serialized array; when names repeat, the later entry
        // wins.
        _transformReferencesMap = new Dictionary<string, TransformReference>();
        foreach (var transformReference in transformReferences)
        {
            _transformReferencesMap[transformReference.name] = transformReference;
        }
    }

    private string referenceNameSuffix = "_referenceName";
    private Dictionary<string,TransformReference> _transformReferencesMap = new Dictionary<string,TransformReference>();
    [Serializable]
    public class TransformReference
    {
        public string name;
        public string parentName;
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale;
    }

    public static class TypeUtils
    {
        public static List<Type> GetAllDerivedTypes(Type type)
        {
            return GetAllDerivedTypes(Assembly.GetAssembly(type), type);
        }

        public static List<Type> GetAllDerivedTypes(Assembly assembly, Type type)
        {
            // Searches only the given assembly and leaves out the type itself; interfaces and
            // abstract types that are assignable are included.
            return assembly
                .GetTypes()
                .Where(t =>
                    t != type &&
                    type.IsAssignableFrom(t)).ToList();
        }
        
        /// <summary>
        /// Adds a component of the original's runtime type to the destination and copies its public
        /// fields. EffectTimeSpan values are rebuilt from startTime and duration, strings pass
        /// through concatenation so null becomes "", and every other field is assigned directly, so
        /// reference-type fields end up shared. The copy is hidden in the Inspector.
        /// </summary>
        public static T CopyComponent<T>(T original, GameObject destination) where T : Component
        {
            Type type = original.GetType();
            var dst = destination.AddComponent(type) as Component;
            FieldInfo[] fields = type.GetFields();
            foreach (var field in fields)
            {
                switch (field.FieldType.Name)
                {
                    case "EffectTimeSpan":
                        EffectTimeSpan ets = (EffectTimeSpan)field.GetValue(original);
                        field.SetValue(dst, new EffectTimeSpan(){startTime = ets.startTime, duration = ets.duration});
                        break;
                    case "string":
                    case "String":
                        field.SetValue(dst,""+ string.Empty + field.GetValue(original));
                        break;
                    default:
                        field.SetValue(dst, field.GetValue(original));
                        break;
                }
    
            }
            dst.hideFlags = HideFlags.HideInInspector;
            return dst as T;
        }

        /// <summary>
        /// Depth-first search: Transform.Find checks the direct children (or a slash path) first,
        /// then each child's subtree is searched in order. The first hit is returned, and null if
        /// there is none.
        /// </summary>
        public static Transform GetChildRecursive(Transform aParent, string aName)
        {
            var found = aParent.Find(aName);
            if (found != null) return found;
            foreach (Transform child in aParent)
            {
                found = GetChildRecursive(child, aName);
                if (found != null) return found;
            }
            return null;
        }
    }
}
