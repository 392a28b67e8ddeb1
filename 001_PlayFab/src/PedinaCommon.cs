/*
 * Drives one board unit from spawn to death. Initialization picks an animator controller from the
 * breed name, puts the unit on a waypoint and registers it with its side's summoner; OnStart then
 * builds child objects, attributes, animation events and audio in a fixed order. Each turn
 * StartTurn enters DoAction, a phase machine that animation events such as Arrived and AttackEnds
 * resume until ManagerFaseAzione is told the action is done. Buffs, debuffs and states carry turn
 * counts that BuffDebuffCheck runs down. Damage lands through an attack effect's HIT event, and
 * special actions are queued, played as effects and applied by the unit's ability.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;

/// <summary>
/// Most members are virtual, so a unit type can replace single steps of the turn flow while keeping
/// the animation-event wiring set up here.
/// </summary>
public class PedinaCommon : MonoBehaviour
{
    internal PedinaInfo info;
    /// <summary>
    /// Steps of the walk path for this unit's category, read from ClassPath in OnStart; move()
    /// consumes them in order, starting from currentDirectionCount.
    /// </summary>
    internal List<Direction> direction;
    /// <summary>
    /// Offset handed to BoardManager.getAttackList to find what this unit can hit from a waypoint;
    /// it also comes from ClassPath by category.
    /// </summary>
    internal int attackCoordinatesOffset;
    internal Animator myAnimator;
    internal PedinaGui infoCanvas;
    internal GameObject grabber;
    internal PedinaPosizionamento scriptPosizionamento;
    internal Transform myTransform;
    internal bool targettable;
    internal CardPedina myslot;

    public Side side;
    /// <summary>
    /// Zero means no id yet. OnStart then draws a fresh one from GameManager and multiplies it by
    /// the numeric value of side; a nonzero id, such as one restored by ParseNetworkSerialization,
    /// is kept.
    /// </summary>
    internal int id;
    internal UnitSpecialAbility specialAbility;

    /// <summary>
    /// Holds ATTACK, CURRENT_HP and HP, with HP acting as the ceiling that beHealed and CanBeHealed
    /// compare against. It is null until OnStart runs InstantiateDictionaries.
    /// </summary>
    internal Dictionary<PedinaAttribute, int> currentAttributes;
    /// <summary>
    /// One entry per State, holding its remaining turns and its visual effect (null for states that
    /// have none). AddState ignores a state that is already present, so a second add does not
    /// refresh its duration.
    /// </summary>
    internal Dictionary<State, StatePair> currentStates;

    /// <summary>
    /// Active stat changes with their remaining turns. Entries are looked up by attribute plus
    /// value, so two entries with the same pair cannot be told apart.
    /// </summary>
    protected List<AttributeIncrement> buffsList = null;
    protected List<AttributeDecrement> deBuffsList = null;

    /// <summary>
    /// Set by attack() when the line ends on a unit, then read by attackTarget when the attack
    /// effect reports its HIT event.
    /// </summary>
    protected PedinaCommon attackingTarget;
    /// <summary>
    /// Attacks left this turn: StartTurn sets 1, and DoAction moves past the attack phase once it
    /// reaches 0. move() also reads it to stop early on a set row once no attack is left.
    /// </summary>
    protected int currentAttackToDo = 0;

    /// <summary>
    /// Straight-line distance to destination, rounded to an int. It feeds the "Walk" animator
    /// integer, the "Walk&lt;n&gt;" speed key and the walk sound's "Cells" parameter.
    /// </summary>
    internal int distance;
    /// <summary>
    /// True from the moment move() commits a step until Arrived runs at the end of the walk clip.
    /// </summary>
    internal bool moving = false;
    internal Transform destination;
    protected WayPointScript currentWP;
    /// <summary>
    /// Index into direction. It is reset only by StartTurn, so a later move() call in the same turn
    /// carries on from the step where the last one stopped.
    /// </summary>
    protected int currentDirectionCount = 0;
    /// <summary>
    /// Set by EntranceEnd once the entrance clip has finished playing.
    /// </summary>
    internal bool entered = false;
    /// <summary>
    /// Chooses, in EntranceEnd, between full placement control and drag only.
    /// </summary>
    bool revived = false;
    /// <summary>
    /// Attack buff visual, created on the first ATTACK increase and returned to the pool in
    /// PreDeath; later increases reuse it.
    /// </summary>
    public StateEffect atkBuff = null;

    bool smoothMovement = false;
    /// <summary>
    /// Written by SmoothMovement and read by GoSmooth after the delay, so a second call before the
    /// delay ends replaces the first target.
    /// </summary>
    Vector3 smoothMovementTarget;
    Vector3 velocity;
    float smoothMovementSpeed = 0.2f;

    /// <summary>
    /// Result of getAttackList from the current waypoint; DoAction treats null as nothing in range.
    /// </summary>
    internal WayPointScript target;
    /// <summary>
    /// Current step of DoAction's phase machine. fase++ moves to the next FasePedina value, so the
    /// transitions depend on the order in which that enum is declared.
    /// </summary>
    FasePedina fase;
    bool attacked;
    /// <summary>
    /// Decides in attackTarget whether the hit goes to the enemy summoner or to attackingTarget.
    /// </summary>
    bool attackSummoner;
    /// <summary>
    /// Damage worked out by the last beAttacked call; it is 0 when a shield or drone absorbed the
    /// hit.
    /// </summary>
    public int damage;
    /// <summary>
    /// Current HP lost in AttackEnds when the unit attacked while under RAGE.
    /// </summary>
    internal int lifeDec = 1;

    public SummonerScript summoner
    {
        // Each side owns one summoner on GameManager, so side must be set before this is read.
        get
        {
            return side == Side.RIGHT ? GameManager.Instance.rightSS : GameManager.Instance.leftSS;
        }
    }

    public SummonerScript enemySummoner
    {
        get
        {
            return side == Side.RIGHT ? GameManager.Instance.leftSS : GameManager.Instance.rightSS;
        }
    }

    /// <summary>
    /// Must run before anything else on the unit, because it ends by calling OnStart, which creates
    /// the dictionaries, animator reference and sounds that every other method uses.
    /// </summary>
    public virtual void Initialization(PedinaInfo seed, WayPointScript wp, Side side, CardPedina slot, bool revived = false)
    {
        this.revived = revived;
        this.info = seed;
        gameObject.name = "Pedina_" + info.nome;

        // The breed name keeps its first character and lowercases the rest, so GOLEM gives
        // "Controllers/Golem_OverrideController".
        string animatorControllerpath = "Controllers/" + info.breed.ToString().Substring(0, 1) +
            info.breed.ToString().Substring(1, info.breed.ToString().Length - 1).ToLower() + "_OverrideController";
        // Golems of any element other than TERRA share one controller in place of the per-breed
        // one.
        if (info.breed == Breed.GOLEM && info.element != Element.TERRA)
        {
            animatorControllerpath = "Controllers/Golem_Elements_OverrideController";
        }

        // The "as" cast leaves the controller null when nothing of that type exists at the path.
        GetComponent<Animator>().runtimeAnimatorController = Resources
               .Load(animatorControllerpath, typeof(AnimatorOverrideController)) as AnimatorOverrideController;

        transform.localEulerAngles = new Vector3(0, 90, 0);

        transform.position = wp.transform.position;
        SetCurrentWP(wp);
        // The waypoint records the unit at once, so the cell counts as occupied before the
        // entrance animation has played.
        wp.setCharacter(this);
        this.side = side;
        // side is assigned just before this, because the summoner property picks left or right
        // from it.
        summoner.SpawnPedina(this);

        myslot = slot;
        OnStart();
    }

    /// <summary>
    /// Order matters here. myTransform must be set before SetAbilities and SetAttackParticle parent
    /// to it, child prefabs must exist before GetComponentInChildren looks for the placement and
    /// trigger scripts, the animator is fetched before its speed is set, and audio is created just
    /// before the first PlaySound.
    /// </summary>
    public virtual void OnStart()
    {
        targettable = true;
        gameObject.AddComponent<OnTap>();
        if (id == 0)
        {
            id = GameManager.Instance.GetNewID();
            id *= (int)side;
        }
        // Evolve adds its child prefab first, so the component searches further down can find
        // parts that prefab brings in.
        Evolve();

        myTransform = transform;
        // The unit is moved under the summoner's parent, next to the summoner rather than inside
        // it.
        myTransform.SetParent(summoner.transform.parent);
        direction = ClassPath.Instance.GetWalkPath(info.category);
        attackCoordinatesOffset = ClassPath.Instance.GetAttackPath(info.category);

        GameObject dragger = Instantiate(GameManager.Instance.draggerPrefab);
        dragger.transform.SetParent(transform);
        dragger.transform.localPosition = Vector3.zero;

        SetAbilities();

        InstantiateDictionaries();

        grabber = Instantiate(GameManager.Instance.grabberPrefab);
        grabber.transform.SetParent(myTransform);
        grabber.GetComponent<RectTransform>().localPosition = Vector3.zero;

        // The info canvas is parented to the same parent as the unit, not to the unit, so flipping
        // the unit's scale on the right side does not mirror the canvas.
        infoCanvas = Instantiate(GameManager.Instance.infoCanvasPrefab);
        infoCanvas.GetComponent<PedinaGui>().GetReferences(this);
        infoCanvas.transform.SetParent(myTransform.parent);

        scriptPosizionamento = GetComponentInChildren<PedinaPosizionamento>();

        // Right-side units are mirrored by negating the z scale. Only left-side units are linked
        // to the placement script, which EntranceEnd turns on only for the left side.
        if (this.side == Side.RIGHT)
        {
            //inverto la direzione delle pedine di destra per farle guardare verso sinistra
            this.side = Side.RIGHT;
            transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z * -1);
        }
        else
        {
            this.side = Side.LEFT;
            scriptPosizionamento.pedina = this;
        }
        // currentStates exists only from here on, so AddState, HasState or a turn call made before
        // OnStart reaches this line would find it null.
        currentStates = new Dictionary<State, StatePair>();
        GetComponentInChildren<TriggerGenerator>().OnStart();

        AnimatorInit();
        SetAttackParticle();

        gameObject.AddComponent<PedinaElementSetter>();
        gameObject.GetComponent<PedinaElementSetter>().SetElement(info);

        // A small trigger collider added at runtime; with isTrigger set it reports overlaps
        // without blocking other bodies.
        gameObject.AddComponent<BoxCollider>();
        gameObject.GetComponent<BoxCollider>().isTrigger = true;
        gameObject.GetComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);

        foreach (SkinnedMeshRenderer smr in GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            smr.receiveShadows = false;
            smr.useLightProbes = false;
        }

        foreach (MeshRenderer mr in GetComponentsInChildren<MeshRenderer>())
        {
            mr.receiveShadows = false;
            mr.useLightProbes = false;
        }

        // PedineAnimationsSpeed maps breed to clip name to animator speed; when the breed or clip
        // has no entry, the speed is left as it was. The same lookup appears for Walk, Attack,
        // Idle and Special.
        if (PedineAnimationsSpeed.dic.ContainsKey(info.breed) && PedineAnimationsSpeed.dic[info.breed].ContainsKey("Entrance"))
        {
            myAnimator.speed = PedineAnimationsSpeed.dic[info.breed]["Entrance"];
        }

        // Runs after SetAbilities, so the card slot sees the specialAbility built from the prefab.
        if (myslot != null)
        {
            myslot.AssignSpecial(this);
        }

        InitializeAudio();
        PlaySound(UnitSound.ENTRANCE);
    }

    private void Evolve()
    {
        // Built from the breed name the same way as the controller path, e.g. GOLEM gives
        // "Evolutions/Golem_Evolutions".
        string path = "Evolutions/" + info.breed.ToString().Substring(0, 1) +
            info.breed.ToString().Substring(1, info.breed.ToString().Length - 1).ToLower() + "_Evolutions";

        GameObject evo = Resources.Load(path) as GameObject;
        // With no evolution prefab the unit keeps its base model and the evolution setter is never
        // called.
        if (evo == null)
        {
            Debug.LogWarning("Evoluzione non trovata");
            return;
        }
        GameObject nEvo = Instantiate(evo);
        nEvo.transform.SetParent(transform);
        // The setter is found among all children, and it receives info and side so it can shape
        // the model to match them.
        GetComponentInChildren<PedinaEvolutionSetterGeneric>().Evolve(info, transform, side);
    }

    public void SetAttackParticle()
    {
        // Same breed-based naming, e.g. GOLEM gives "Attacks/Golem_Attack"; a breed with no such
        // prefab simply gets no attack particle.
        string path = "Attacks/" +
        info.breed.ToString().Substring(0, 1) + info.breed.ToString().Substring(1, info.breed.ToString().Length - 1).ToLower() + "_Attack";

        GameObject attack = Resources.Load(path) as GameObject;
        if (attack == null)
        {
            return;
        }
        GameObject nAttack = Instantiate(attack);
        nAttack.transform.SetParent(myTransform);
        nAttack.transform.localPosition = Vector3.zero;
        // The effect relinks its references only after it has been parented and placed at the
        // unit's origin.
        nAttack.GetComponent<AttackEffect>().RelinkReferences();
    }

    private void SetAbilities()
    {
        // Units whose info has no special prefab keep specialAbility null, which
        // IsSpecialActionAvailable, WhenIsSpecialActionAvailable and BuffDebuffCheck all check
        // for.
        if (info.specialActionPrefab != null)
        {
            var instantiated = Instantiate(info.specialActionPrefab);
            instantiated.transform.parent = myTransform;
            specialAbility = instantiated.GetComponent<UnitSpecialAbility>();
            specialAbility.setPedina(this);
            // The cooldown comes from the unit's info, not from the prefab.
            specialAbility.coolDown = info.cooldown;
        }
    }

    private void InstantiateDictionaries()
    {
        buffsList = new List<AttributeIncrement>();
        deBuffsList = new List<AttributeDecrement>();
        // HP and CURRENT_HP both start from info.currentLifePoint, so every unit enters at full
        // health.
        currentAttributes = new Dictionary<PedinaAttribute, int>
        {
            {PedinaAttribute.ATTACK, info.currentAttackPoint },
            {PedinaAttribute.CURRENT_HP,  info.currentLifePoint },
            {PedinaAttribute.HP, info.currentLifePoint }
        };
    }

    /// <summary>
    /// Inizializza l'animator e i suoi eventi
    /// </summary>
    private void AnimatorInit()
    {
        myAnimator = GetComponent<Animator>();
        // AlwaysAnimate keeps clips and their events running while the unit is off screen, and the
        // turn flow waits on those events.
        myAnimator.cullingMode = AnimatorCullingMode.AlwaysAnimate;

        foreach (AnimationClip clip in myAnimator.runtimeAnimatorController.animationClips)
        {
            // The first clip found that already has any event ends the whole method, so clips
            // after it get nothing. This is what stops a second unit that shares the same clips
            // from adding the events twice.
            if (clip.events.Length >= 1)
                return;

            // Walk and stop clips call Arrived when they end; the forward-step clips also call
            // WalkStart at time 0 to start the walk sound.
            if (clip.name == "TwoStep" || clip.name == "OneStep" || clip.name == "ThreeStep" || clip.name == "RightStop"
                || clip.name == "LeftStop" || clip.name == "FourStep" || clip.name == "FiveStep")
            {
                //animazione di passo come fine
                AnimationEvent walkEnds = new AnimationEvent();
                walkEnds.functionName = "Arrived";
                walkEnds.time = clip.length;
                clip.AddEvent(walkEnds);

                if (clip.name == "TwoStep" || clip.name == "OneStep" || clip.name == "ThreeStep")
                {
                    //animazione di passo in avanti come inzio
                    AnimationEvent walkStarts = new AnimationEvent();
                    walkStarts.functionName = "WalkStart";
                    walkStarts.time = 0;
                    clip.AddEvent(walkStarts);
                }
            }
            else if (clip.name == "Attack")
            {
                //animazione di attacco come fine
                AnimationEvent attackEnds = new AnimationEvent();
                attackEnds.functionName = "AttackEnds";
                attackEnds.time = clip.length;
                clip.AddEvent(attackEnds);
            }
            else if (clip.name == "CriticalHit")
            {
                //morte
                AnimationEvent pedinaDies = new AnimationEvent();
                pedinaDies.functionName = "Die";
                pedinaDies.time = clip.length;
                clip.AddEvent(pedinaDies);
            }
            else if (clip.name == "Entrance")
            {
                //animazione di entrata come fine
                AnimationEvent entranceEnds = new AnimationEvent();
                entranceEnds.functionName = "EntranceEnd";
                entranceEnds.time = clip.length;
                clip.AddEvent(entranceEnds);
            }
            else if (clip.name == "KnockBack")
            {
                //animazione di ricezione danno come fine
                AnimationEvent animationHitEnds = new AnimationEvent();
                animationHitEnds.functionName = "HitEnd";
                animationHitEnds.time = clip.length;
                clip.AddEvent(animationHitEnds);
            }
            else if (clip.name == "Ability")
            {
                AnimationEvent specialEnds = new AnimationEvent();
                specialEnds.functionName = "SpecialEnds";
                specialEnds.time = clip.length;
                clip.AddEvent(specialEnds);

                AnimationEvent specialStarted = new AnimationEvent();
                specialStarted.functionName = "SpecialStart";
                specialStarted.time = 0;
                clip.AddEvent(specialStarted);
            }
        }
    }

    /// <summary>
    /// Nuovo stato con durata e prefab aggiunti
    /// </summary>
    public virtual void AddState(State state, int duration)
    {
        // An existing state keeps its original duration and effect.
        if (currentStates.ContainsKey(state))
        {
            return;
        }

        // Only SHIELD, IMMOBILIZED and HIBERNATE get a visual and a sound; any other state is
        // stored with a null effect.
        StateEffect eff = null;
        if (state == State.SHIELD)
        {
            eff = EffectManager.instance.CreateStateEffect(this.gameObject, "Shield");
            PlaySound(UnitSound.SHIELD);
        }

        if (state == State.IMMOBILIZED)
        {
            eff = EffectManager.instance.CreateStateEffect(this.gameObject, "Immobilize");
            PlaySound(UnitSound.IMMOBILIZE);
        }

        if (state == State.HIBERNATE)
        {
            eff = EffectManager.instance.CreateStateEffect(this.gameObject, "Hibernate");
            // Hibernation freezes the animator completely, so no clip event fires until
            // RemoveState puts the speed back.
            myAnimator.speed = 0;
            PlaySound(UnitSound.IMMOBILIZE);
        }

        // BuffDebuffCheck removes the state when its count reaches exactly 0. A duration of 0 or
        // less goes negative on the first check, so only an explicit RemoveState clears it.
        currentStates.Add(state, new StatePair(duration, eff));
    }

    /// <summary>
    /// Rimuove uno stato e distruge il relativo prefab
    /// </summary>
    public virtual void RemoveState(State state)
    {
        if (currentStates.ContainsKey(state))
        {
            if (state == State.HIBERNATE)
            {
                // Speed goes back to 1, not to the breed's Idle speed from PedineAnimationsSpeed.
                myAnimator.speed = 1;
            }
            if (currentStates[state].stateEffect != null)
            {
                currentStates[state].stateEffect.Abort();
            }
            currentStates.Remove(state);
        }
    }

    /// <summary>
    /// Riduce di un turno durataBuff degli effetti attivi e li rimuove se sono arrivati a 0
    /// </summary>
    public virtual void BuffDebuffCheck()
    {
        // The card's cooldown display is refreshed here, and again after the ability's cooldown
        // changes.
        if (myslot != null)
        {
            myslot.UpdateSpecialCoolDown();
        }
        if (specialAbility != null)
        {
            // FAMILIAR units do not recover cooldown while they are shielded; every other breed
            // recovers one step per call.
            if (info.breed != Breed.FAMILIAR)
            {
                specialAbility.GetComponent<UnitSpecialAbility>().DecreaseCooldown();
            }
            else if (!currentStates.ContainsKey(State.SHIELD))
            {
                specialAbility.GetComponent<UnitSpecialAbility>().DecreaseCooldown();
            }

            if (myslot != null)
            {
                myslot.UpdateSpecialCoolDown();
            }
        }

        // The loop runs over a copy because RemoveState deletes from currentStates during the
        // loop.
        IDictionary<State, StatePair> myStateDictionary = new Dictionary<State, StatePair>(currentStates);
        foreach (KeyValuePair<State, StatePair> item in myStateDictionary)
        {
            currentStates[item.Key].duration--;
            if (currentStates[item.Key].duration == 0)
            {
                RemoveState(item.Key);
            }
        }

        //BUFF
        foreach (AttributeIncrement x in buffsList.ToArray())
        {
            x.DecreaseDuration();
            if (x.GetDuration() == 0)
            {
                //ripristina il valore di default dell'attributo
                DecreaseAttribute(x.attribute, x.GetVal(), -1, true);
                buffsList.Remove(x);
            }
        }
        foreach (AttributeDecrement debuff in deBuffsList.ToArray())
        {
            debuff.DecreaseDuration();
            if (debuff.GetDuration() == 0)
            {
                // Ending a debuff calls IncreaseAttribute. For HP this also heals by the same
                // amount and plays the buff sound.
                IncreaseAttribute(debuff.attribute, debuff.GetVal(), -1, true);
                deBuffsList.Remove(debuff);
            }
        }
    }

    /// <summary>
    /// Aumenta un attributo in base alla variazione inserita
    /// </summary>
    public virtual void IncreaseAttribute(PedinaAttribute attribute, int val, int duration, bool removingDebuff = false, int oldValue = 0)
    {
        PlaySound(UnitSound.BUFF);
        if (attribute == PedinaAttribute.ATTACK)
        {
            if (atkBuff == null)
            {
                atkBuff = EffectManager.instance.CreateBuffEffect(this.gameObject, attribute.ToString());
            }
        }
        // The key must already be in currentAttributes; only ATTACK, CURRENT_HP and HP are added
        // in InstantiateDictionaries.
        currentAttributes[attribute] += val;
        if (removingDebuff)
        {
            // When no debuff matches, Find returns null and Remove leaves the list unchanged.
            AttributeDecrement debuffToRemove = deBuffsList.Find(
                delegate (AttributeDecrement deBuff)
                {
                    return deBuff.attribute == attribute && deBuff.GetVal() == val;
                }
                );
            deBuffsList.Remove(debuffToRemove);
        }
        // Removing a debuff adds no buff. Otherwise an oldValue of 0 means "new buff"; any other
        // value updates the existing entry that has that attribute and value, so two buffs with the
        // same attribute and value cannot be told apart.
        else if (oldValue == 0)
        {
            //aggiungo un nuovo bonus
            AttributeIncrement myAttributeIncrement = new AttributeIncrement();
            myAttributeIncrement.SetVal(val);
            myAttributeIncrement.attribute = attribute;
            myAttributeIncrement.SetDuration(duration);
            buffsList.Add(myAttributeIncrement);
        }
        else
        {
            //mi trovo il bonus con valore precedente e l'aggiorno invece di aggiungere
            AttributeIncrement newBuff = buffsList.Find(
                delegate (AttributeIncrement Buff)
                {
                    return Buff.attribute == attribute && Buff.GetVal() == oldValue;
                }
                );
            newBuff.SetVal(val);
        }

        // Raising the HP ceiling also heals by the same amount. With HP 10, CURRENT_HP 10 and val
        // 3, both end at 13.
        if (attribute == PedinaAttribute.HP)
        {
            beHealed(val);
        }

        // Reports the change to the info canvas; beHealed has already reported the CURRENT_HP
        // change on its own.
        UpdateInfoVal(attribute, val);
    }

    /// <summary>
    /// Diminuisce un attributo in base alla variazione inserita
    /// </summary>
    public virtual void DecreaseAttribute(PedinaAttribute attribute, int val, int duration, bool removingBuff = false, int oldValue = 0)
    {
        PlaySound(UnitSound.DEBUFF);


        // The drop is clamped at zero and val is cut to what was really removed. With ATTACK 3 and
        // val 5, ATTACK becomes 0 and the recorded debuff is 3, so its expiry gives back exactly
        // 3.
        if (currentAttributes[attribute] - val < 0)
        {
            val = currentAttributes[attribute];
            currentAttributes[attribute] = 0;
        }
        else
        {
            currentAttributes[attribute] -= val;
        }



        // Lowering HP here does not touch CURRENT_HP.
        if (removingBuff)
        {
            AttributeIncrement buffToRemove = buffsList.Find(
                delegate (AttributeIncrement Buff)
                {
                    return Buff.attribute == attribute && Buff.GetVal() == val;
                }
                );
            buffsList.Remove(buffToRemove);
        }
        else if (oldValue == 0)
        {
            //aggiungo un nuovo malus
            AttributeDecrement myAttributeDecrement = new AttributeDecrement();
            myAttributeDecrement.SetVal(val);
            myAttributeDecrement.attribute = attribute;
            myAttributeDecrement.SetDuration(duration);
            deBuffsList.Add(myAttributeDecrement);
        }
        else
        {
            //mi trovo il malus con valore precedente e l'aggiorno invece di aggiungere
            AttributeDecrement newDebuff = deBuffsList.Find(
                delegate (AttributeDecrement Debuff)
                {
                    return Debuff.attribute == attribute && Debuff.GetVal() == oldValue;
                }
                );
            newDebuff.SetVal(val);
        }

        UpdateInfoVal(attribute, val);
    }

    /// <summary>
    /// Richiamato all'inizio di un turno, la pedina compie un'azione
    /// </summary>
    public virtual void StartTurn()
    {

        // A hibernating unit skips its turn and reports completion at once.
        if (currentStates.ContainsKey(State.HIBERNATE))
        {
            ManagerFaseAzione.Instance.pedinaActionCompleted(this);

            return;
        }
        // Each turn starts at the first path step with one attack allowed.
        currentDirectionCount = 0;
        currentAttackToDo = 1;

        if (myslot != null)
        {
            // The card glows while its unit acts.
            myslot.PedinaInActionGlow(true);
        }

        fase = FasePedina.MovimentoPreAttacco;
        DoAction();
    }

    /// <summary>
    /// decide se continuare a muoversi o ad attaccare
    /// </summary>
    public virtual void move()
    {
        if (!currentStates.ContainsKey(State.IMMOBILIZED))
        {
            // The search starts from the current waypoint, and each step asks BoardManager for the
            // next waypoint from the last one found. One call can therefore advance several cells,
            // with a single walk animation covering all of them.
            WayPointScript newSearchingWp = currentWP;
            while (currentDirectionCount < direction.Count && !currentStates.ContainsKey(State.IMMOBILIZED))
            {
                Direction searchDirection = direction[currentDirectionCount];
                currentDirectionCount++;
                newSearchingWp = BoardManager.Instance.moveToNextWayPoint(searchDirection, side, newSearchingWp, this);
                if (newSearchingWp)
                {
                    // A cell held by another unit is not entered, but the search goes on from it,
                    // so the next step can reach the cell beyond.
                    if (newSearchingWp.checkCharacter() && newSearchingWp.getCharacter().GetComponent<PedinaCommon>() != this)
                    {
                        continue;
                    }

                    // Once no attack is left, reaching that row (y 6 for LEFT, y 1 for RIGHT)
                    // hands control to DoAction at once.
                    if (currentAttackToDo == 0)
                    {
                        if (side == Side.LEFT && newSearchingWp.coordinate.y == 6)
                        {
                            DoAction();
                            return;
                        }
                        else if (side == Side.RIGHT && newSearchingWp.coordinate.y == 1)
                        {
                            DoAction();
                            return;
                        }
                    }

                    // Magic and ranged units stop before a step once getAttackList finds something
                    // from the waypoint they hold now. They act at once if they have not moved, or
                    // else play the steps already taken.
                    if (info.category == Category.MAGIC || info.category == Category.RANGE)
                    {
                        if (BoardManager.Instance.getAttackList(this, attackCoordinatesOffset, currentWP) != null)
                        {
                            if (!moving)
                            {
                                DoAction();
                            }
                            else
                            {
                                Movement();
                            }

                            return;
                        }
                    }

                    // The old cell is freed now, but the new one records the unit only in Arrived,
                    // when the walk clip ends.
                    currentWP.removeCharacter();
                    currentWP = newSearchingWp;

                    destination = newSearchingWp.transform;

                    // Measured from where the unit stands to the newest destination, so after
                    // several steps it covers the whole walk. A distance of 1.9 rounds to 2 and
                    // selects the two-step animation.
                    distance = Convert.ToInt32(Mathf.Abs(Vector3.Distance(destination.position, transform.position)));
                    moving = true;
                }
            }
        }

        // With no step taken, including when IMMOBILIZED, the turn goes on straight away.
        // Otherwise the walk animation plays and its Arrived event continues the turn.
        if (!moving)
        {
            DoAction();
        }
        else
        {
            Movement();
        }
    }

    public virtual bool CanMoveBack()
    {
        // One row back means y minus the numeric value of side, so the two sides retreat in
        // opposite directions.
        Coordinate coord = new Coordinate(currentWP.coordinate.x, currentWP.coordinate.y - (int)side);
        WayPointScript wp = BoardManager.Instance.getWP(coord);
        // A missing or occupied cell means the unit cannot go back.
        if (wp == null || wp.getCharacter())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// La pedina si muove indietro di un passo per l'abilita' fuga
    /// </summary>
    public virtual void MoveBack()
    {
        Coordinate coord = new Coordinate(currentWP.coordinate.x, currentWP.coordinate.y - (int)side);
        WayPointScript wp = BoardManager.Instance.getWP(coord);
        if (wp == null || wp.getCharacter())
        {
            return;
        }

        // The board is updated at once. The unit then glides over with a tween, so no walk clip
        // plays and no Arrived or DoAction follows.
        currentWP.removeCharacter();
        wp.setCharacter(this);
        currentWP = wp;


        SmoothMovement(currentWP.transform);
    }

    /// <summary>
    /// Anima la pedina del numero di passi che deve fare
    /// </summary>
    public virtual void Movement()
    {
        if (distance < 0)
        {
            // A negative distance also sets the animator's "multiplier" float to 20.
            myAnimator.SetFloat("multiplier", 20);
        }
        myAnimator.SetInteger("Walk", distance);

        // A step count looks up its own speed key, e.g. distance 2 reads "Walk2".
        if (PedineAnimationsSpeed.dic.ContainsKey(info.breed) && PedineAnimationsSpeed.dic[info.breed].ContainsKey("Walk" + distance))
        {
            myAnimator.speed = PedineAnimationsSpeed.dic[info.breed]["Walk" + distance];
        }
    }

    public void SmoothMovement(Transform targetDestination)
    {
        smoothMovementTarget = targetDestination.position;
        // Invoke calls GoSmooth by name after 0.16 s, and the 0.6 s tween starts only then.
        Invoke("GoSmooth", 0.16f);
    }

    public void GoSmooth()
    {
        transform.DOMove(smoothMovementTarget, 0.6f);
    }


    /// <summary>
    /// ottiene la lista di attacco e, se valida, la assegna a target, altrimenti termina il turno, diversamente decide se muoversi,
    /// attaccare in base alla fase
    /// </summary>
    public virtual void DoAction()
    {
        // The attack list is fetched again on every call, so target always matches the waypoint
        // held at that moment.
        target = BoardManager.Instance.getAttackList(this, attackCoordinatesOffset, currentWP);
        switch (fase)
        {
            case FasePedina.MovimentoPreAttacco:
                // Nothing in range at first: move into the Attacco phase and walk; move() or
                // Arrived will call back here.
                if (target == null)
                {
                    fase++;
                    move();
                }
                else
                {
                    // Something is already in range: skip walking and go straight into the Attacco
                    // phase.
                    fase++;
                    DoAction();
                }
                break;
            case FasePedina.Attacco:
                // Still nothing in range after walking ends the turn here without passing through
                // the FineTurno case.
                if (target == null)
                {
                    fase = FasePedina.FineTurno;
                    ManagerFaseAzione.Instance.pedinaActionCompleted(this);
                    return;
                }
                else
                {
                    // With one attack per turn, the phase moves past Attacco before the attack
                    // starts. AttackEnds then calls back into MovimentoPostAttacco, which only
                    // moves on to FineTurno.
                    currentAttackToDo--;
                    if (currentAttackToDo == 0)
                        fase++;
                    attack();
                }
                break;
            case FasePedina.MovimentoPostAttacco:
                fase++;
                DoAction();
                break;
            case FasePedina.FineTurno:
                // A unit still under RAGE at the end of its turn loses 1 + evo HP, e.g. 3 at evo
                // 2. AttackEnds removes RAGE first when an attack played out.
                if (currentStates.ContainsKey(State.RAGE))
                {
                    RemoveState(State.RAGE);
                    getExplosionDamage(1 + info.evo);
                }
                ManagerFaseAzione.Instance.pedinaActionCompleted(this);
                break;
        }
    }

    public void ShowElement(int dir)
    {
        infoCanvas.ShowElement(dir);
    }

    /// <summary>
    /// Preview that uses CalculateDamage, so it shows the element bonus but ignores shields.
    /// </summary>
    public void ShowDamage(PedinaCommon pc)
    {
        if (infoCanvas != null)
        {
            infoCanvas.GetComponent<InfoCanvasPedina_Bar>().ShowDamage(CalculateDamage(pc));
        }
    }

    public void ShowDamage(int damage)
    {
        if (infoCanvas != null)
        {
            infoCanvas.GetComponent<InfoCanvasPedina_Bar>().ShowDamage(damage);
        }
    }

    public void ShowDamage(int damage, Element attacker)
    {
        if (infoCanvas != null)
        {
            // Same formula as CalculateDamage applied to a given number. Damage 5 with modifier 1
            // gives ceil(1.0) = 1 and shows 6; a delta of 0 is raised to 1, so the total grows by
            // at least one.
            int modifier = CompareElement.Compare(attacker, info.element);
            int delta = Mathf.CeilToInt(damage * 0.2f * modifier);
            delta = delta == 0 ? 1 : delta;

            damage += delta;
            if (damage < 0)
            {
                damage = 0;
            }

            infoCanvas.GetComponent<InfoCanvasPedina_Bar>().ShowDamage(damage);
        }
    }

    public void HideDamage()
    {
        if (infoCanvas != null)
        {
            infoCanvas.GetComponent<InfoCanvasPedina_Bar>().HideDamage();
        }
    }

    public virtual void HideElement()
    {
        infoCanvas.HideElement();
    }

    /// <summary>
    /// ottiene quale nemico colpire
    /// </summary>
    public virtual void attack()
    {
        // Looks along the line for the first enemy. Finding none hands back to DoAction, whose
        // phase has already moved on.
        WayPointScript result = BoardManager.Instance.GetFirstEnemyInLine(this, true);
        attackSummoner = false;

        if (result == null)
        {
            DoAction();
            return;
        }

        attacked = true;
        GameObject targetObject = null;
        // A unit on the cell is the target; otherwise a cell marked as a summoner hit point makes
        // the enemy summoner the target.
        if (result.checkCharacter())
        {
            attackingTarget = result.getCharacter();
            targetObject = attackingTarget.gameObject;
        }
        else if (result.summonerHitPoint)
        {
            attackSummoner = true;
            targetObject = enemySummoner.gameObject;
        }

        PlaySound(UnitSound.ATTACK);
        // Damage is tied to the effect's HIT event, not to an animation frame; the Attack clip's
        // own end event, AttackEnds, carries the turn on.
        AttackEffect eff = (AttackEffect)EffectManager.instance.PlayAttack(this.gameObject, "ATTACK")
            .SetInput(EffectDefinition.INPUT_NAME.TARGET_POSITION, Vector3.right * 10)
            .SetInput(EffectDefinition.INPUT_NAME.TARGET_OFFSET, Vector3.up)
            .SetInput(EffectDefinition.INPUT_NAME.TARGET_GAMEOBJECT, targetObject)
            .ListenEvent("HIT", () => { attackTarget(); })
            .ListenEvent("END", () => { });

        eff.element = CompareElement.Convert(info.element);

        // Animator and effect get the same speed, so the hit stays in step with the swing.
        if (PedineAnimationsSpeed.dic.ContainsKey(info.breed) && PedineAnimationsSpeed.dic[info.breed].ContainsKey("Attack"))
        {
            float speed = PedineAnimationsSpeed.dic[info.breed]["Attack"];
            myAnimator.speed = speed;
            eff.SetTimeScale(speed);
        }
    }

    /// <summary>
    /// aggiorna la vita della pedina in base all'avversario attaccante
    /// </summary>
    public virtual void beAttacked(PedinaCommon attacker)
    {
        // Damage is worked out before the shield check so the same value can be shown. A shield
        // or, failing that, a drone absorbs the whole hit, is used up, and sets damage to 0.
        this.damage = CalculateDamage(attacker);
        if (currentStates.ContainsKey(State.SHIELD))
        {
            this.damage = 0;
            RemoveState(State.SHIELD);
            return;
        }

        if (currentStates.ContainsKey(State.DRONE))
        {
            RemoveState(State.DRONE);
            // A DRONE state is expected to come with a Drone special ability, whose drone object
            // is destroyed here.
            Destroy(((Drone)specialAbility).drone);
            this.damage = 0;
            return;
        }

        currentAttributes[PedinaAttribute.CURRENT_HP] -= damage;

        if (currentAttributes[PedinaAttribute.CURRENT_HP] > 0)
        {
            myAnimator.SetTrigger("Hit");
        }

        // At zero HP the unit frees its waypoint at once and HP is clamped to 0; the full
        // unclamped damage is still reported to the canvas.
        if (currentAttributes[PedinaAttribute.CURRENT_HP] <= 0)
        {
            currentWP.removeCharacter();
            currentAttributes[PedinaAttribute.CURRENT_HP] = 0;
        }

        UpdateInfoVal(PedinaAttribute.CURRENT_HP, -damage, attacker.info.element);
    }

    /// <summary>
    /// calcola il danno da subire prima di effettuare qualsiasi cambiamento
    /// In caso di scudo lo calcola comunque
    /// </summary>
    public virtual int CalculateDamage(PedinaCommon attacker)
    {
        // Attack plus 20% per step of element modifier, rounded up. ATTACK 10 with modifier 1
        // gives 12 and with modifier -1 gives 8; any delta of 0 is raised to 1, and the total
        // never drops below 0.
        int result = attacker.currentAttributes[PedinaAttribute.ATTACK];
        int modifier = CompareElement.Compare(attacker.info.element, info.element);
        int delta = Mathf.CeilToInt(attacker.currentAttributes[PedinaAttribute.ATTACK] * 0.2f * modifier);
        delta = delta == 0 ? 1 : delta;

        result += delta;
        if (result < 0)
        {
            result = 0;
        }
        return result;
    }

    /// <summary>
    /// aggiorna la vita della pedina in base al danno passato
    /// </summary>
    public virtual void getExplosionDamage(int damage)
    {
        // A shield absorbs this damage too and is used up. Unlike beAttacked, this path does not
        // check DRONE, does not clamp HP at 0 and keeps the waypoint.
        if (currentStates.ContainsKey(State.SHIELD))
        {
            damage = 0;
            RemoveState(State.SHIELD);
            return;
        }

        currentAttributes[PedinaAttribute.CURRENT_HP] -= damage;

        if (currentAttributes[PedinaAttribute.CURRENT_HP] > 0)
        {
            myAnimator.SetTrigger("Hit");
        }

        UpdateInfoVal(PedinaAttribute.CURRENT_HP, -damage);
    }

    /// <summary>
    /// fine delle animazioni del colpo ricevuto
    /// </summary>
    public void HitEnd()
    {
        // Called by the KnockBack clip's end event.
        myAnimator.SetTrigger("Idle");
    }

    /// <summary>
    /// HP mancanti
    /// </summary>
    public virtual int MissingHp()
    {
        return currentAttributes[PedinaAttribute.HP] - currentAttributes[PedinaAttribute.CURRENT_HP];
    }

    /// <summary>
    /// torna vero se la pedina è in grado di ricevere cure
    /// </summary>
    public virtual bool CanBeHealed()
    {
        return currentAttributes[PedinaAttribute.CURRENT_HP] < currentAttributes[PedinaAttribute.HP];
    }

    /// <summary>
    /// aggiorna la vita della pedina in base alla cura
    /// </summary>
    public virtual void beHealed(int heal)
    {
        // Healing is capped at the missing HP: with HP 10, CURRENT_HP 8 and heal 5, only 2 is
        // applied. A heal that comes to 0 plays no sound and reports nothing.
        if (currentAttributes[PedinaAttribute.CURRENT_HP] + heal > currentAttributes[PedinaAttribute.HP])
        {
            heal = currentAttributes[PedinaAttribute.HP] - currentAttributes[PedinaAttribute.CURRENT_HP];
        }
        if (heal == 0)
        {
            return;
        }
        currentAttributes[PedinaAttribute.CURRENT_HP] += heal;
        PlaySound(UnitSound.HEAL);

        UpdateInfoVal(PedinaAttribute.CURRENT_HP, heal);
    }

    public WayPointScript GetCurrentWP()
    {
        return currentWP;
    }

    public void SetCurrentWP(WayPointScript wp)
    {
        currentWP = wp;
    }

    public void UpdateInfoVal(PedinaAttribute pa, int delta, Element el = Element.NONE)
    {
        // Element.NONE is passed unless the caller gives the element behind the change.
        infoCanvas.UpdateInfoVal(pa, delta, el);
    }

    public void WalkStart()
    {
        // The walk sound's "Cells" parameter gets the step count of this walk.
        PlaySound(UnitSound.WALK, "Cells", distance);
    }

    /// <summary>
    /// Because this callback exists, Unity does not apply root motion by itself; the unit only
    /// moves where this method moves it.
    /// </summary>
    private void OnAnimatorMove()
    {
        if (myAnimator == null)
        {
            return;
        }

        if (myAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
        {
            return;
        }

        // During KnockBack with Walk between -9 and -1, the unit slides along x by BackSpeed times
        // frame time times distance, signed by side.
        if (myAnimator.GetInteger("Walk") <= -1 && myAnimator.GetInteger("Walk") > -10
            && myAnimator.GetCurrentAnimatorStateInfo(0).IsName("KnockBack"))
        {
            Vector3 newPosition = transform.position;
            newPosition.x += myAnimator.GetFloat("BackSpeed") * Time.deltaTime * distance * (int)side;

            transform.position = newPosition;
        }
        else if (myAnimator.GetCurrentAnimatorStateInfo(0).IsName("KnockBack"))
        {
            return;
        }
        else if (BoardManager.Instance.colonne == 9)
        {
            Vector3 delta = transform.position;
            Vector3 rootPosition = myAnimator.rootPosition;

            Vector3 diff = rootPosition - delta;
            diff *= 1.15f;
            transform.position += diff;
        }
        else if (BoardManager.Instance.colonne == 8)
        {
            transform.position = myAnimator.rootPosition;
        }
    }

    /// <summary>
    /// parte dell'animazione di fine entrata in campo
    /// </summary>
    public virtual void EntranceEnd()
    {
        entered = true;

        // Placement is turned on only for left-side units during the left placement phase. A
        // revived unit gets dragging only.
        if (side == Side.LEFT && GameManager.Instance.faseCorrente == Fase.posizionamentoSx)
        {
            if (!revived)
            {
                scriptPosizionamento.enable();
            }
            else
            {
                scriptPosizionamento.enableDrag();
            }

        }

        if (PedineAnimationsSpeed.dic.ContainsKey(info.breed) && PedineAnimationsSpeed.dic[info.breed].ContainsKey("Idle"))
        {
            myAnimator.speed = PedineAnimationsSpeed.dic[info.breed]["Idle"];
        }
    }

    /// <summary>
    /// parte dell'animazione di fine camminata o corsa, ricongiunge la pedina al waypoint
    /// </summary>
    public virtual void Arrived()
    {
        // Ends the walk in the animator and sets the Idle trigger before the turn goes on.
        myAnimator.SetInteger("Walk", 0);
        myAnimator.SetTrigger("Idle");
        if (PedineAnimationsSpeed.dic.ContainsKey(info.breed) && PedineAnimationsSpeed.dic[info.breed].ContainsKey("Idle"))
        {
            myAnimator.speed = PedineAnimationsSpeed.dic[info.breed]["Idle"];
        }

        // Here the unit finally takes the cell that move() chose, and a short tween removes any
        // gap root motion left.
        currentWP.setCharacter(this);
        moving = false;
        transform.DOMove(currentWP.transform.position, 0.1f);
        DoAction();
    }

    /// <summary>
    /// hit frame dell'animazione di attacco, applica il danno
    /// </summary>
    public virtual void attackTarget()
    {
        // Every UnitAbility on the unit runs before the damage is dealt, with a null target when
        // the summoner is hit.
        foreach (UnitAbility ability in GetComponentsInChildren<UnitAbility>())
            ability.ApplyOnAttack(this, attackSummoner ? null : attackingTarget);
        if (attackSummoner)
        {
            // The summoner gets raw ATTACK, with no element modifier.
            enemySummoner.BeAttacked(currentAttributes[PedinaAttribute.ATTACK]);
        }
        else
        {
            attackingTarget.beAttacked(this);
        }
    }

    /// <summary>
    /// parte dell'animazione di fine attacco, passa all'azione successiva
    /// </summary>
    public void AttackEnds()
    {
        if (currentStates.ContainsKey(State.RAGE))
        {
            // Removing RAGE here keeps DoAction's FineTurno case from charging 1 + evo on top of
            // this.
            getExplosionDamage(lifeDec);
            RemoveState(State.RAGE);
        }
        DoAction();
    }

    /// <summary>
    /// pulisce gli stati, rimuove la carta e avvia l'animazione di morte
    /// </summary>
    public virtual void PreDeath()
    {
        currentWP.removeCharacter();

        // Hibernation is removed first because it sets the animator speed to 0, which would stop
        // the death clip and its Die event.
        if (currentStates.ContainsKey(State.HIBERNATE))
        {
            RemoveState(State.HIBERNATE);
        }

        //rimozione stati
        foreach (KeyValuePair<State, StatePair> entry in currentStates)
        {
            if (entry.Value.stateEffect != null)
            {
                entry.Value.stateEffect.PushInPool();
            }
        }

        if (atkBuff != null)
        {
            atkBuff.PushInPool();
        }

        if (myslot != null)
        {
            myslot.RemoveCard();
        }

        StopAllCoroutines();

        // The Die trigger starts the death animation; the Die method runs only when the
        // CriticalHit clip's end event fires.
        myAnimator.SetTrigger("Die");
        PlaySound(UnitSound.DEATH);
    }

    public void Die()
    {
        // Completion is reported here, and again below when the current action phase belongs to
        // this unit's side.
        ManagerFaseAzione.Instance.pedinaActionCompleted(this);

        infoCanvas.GetComponent<PedinaFollower>().DestroyYourself();

        ParticlesManager.Instance.deathPedina(myTransform);

        GameObject img = Instantiate(ParticlesManager.Instance.fire, transform.position, Quaternion.identity);

        // A fire particle flies to the summoner's next charge indicator.
        img.transform.DOMove(summoner.indicatorsManager.GetNextChargePosition().position, 0.5f);

        TriggerCue(UnitSound.DEATH);

        if ((GameManager.Instance.faseCorrente == Fase.azioneDx && side == Side.RIGHT)
            || (GameManager.Instance.faseCorrente == Fase.azioneSx && side == Side.LEFT))
        {
            ManagerFaseAzione.Instance.pedinaActionCompleted(this);
        }

        // The summoner is told of the death while currentWP still names the cell, before the
        // object is destroyed at the end of the frame.
        summoner.UccidiPedina(this, currentWP);

        Destroy(gameObject);
    }

    /// <summary>
    /// parte dell'animazione di fine abilita', usato per variare l'animazione
    /// </summary>
    public void SpecialEnds()
    {
        myAnimator.SetTrigger("Idle");
        if (PedineAnimationsSpeed.dic.ContainsKey(info.breed) && PedineAnimationsSpeed.dic[info.breed].ContainsKey("Idle"))
        {
            myAnimator.speed = PedineAnimationsSpeed.dic[info.breed]["Idle"];
        }

        // Touch input comes back only when the Ability clip ends.
        ManagerUI.Instance.CanTouch();
    }


    public void SpecialStart()
    {
        PlaySound(UnitSound.SPECIAL);
    }

    public void ShowSpecialFilter()
    {
        // No popup or board highlight appears when the ability has no filter info for this unit.
        if (specialAbility != null && specialAbility.GetSpecialFilterInfo(this) != null)
        {
            BoardManager.Instance.ShowSpecialFilter(specialAbility.GetSpecialFilterInfo(this), side);
            ManagerUI.Instance.ShowSuperTecnicaPopUp(specialAbility);
        }
    }

    public void HideSpecialFilter()
    {
        ManagerUI.Instance.HideSuperTecnicaPopUp();
        BoardManager.Instance.resetColors();
    }

    public void ShowSpecialFilterOnMe(Sprite icon)
    {
        infoCanvas.ShowSpecialFilterOnMe(icon);
    }

    public void HideSpecialFilterOnMe()
    {
        infoCanvas.HideSpecialFilterOnMe();
    }

    /// <summary>
    /// Set when a special is requested and cleared when it runs, so one request cannot be queued
    /// twice. It is also sent over the network.
    /// </summary>
    public bool useSpecialActionInThisTurn = false;

    public void SpecialAction()
    {
        if (!IsSpecialActionAvailable() || useSpecialActionInThisTurn)
        {
            return;
        }
        useSpecialActionInThisTurn = true;

        // Stays true from the request until the special effect reports END.
        enqueued = true;
        PlaySound(UnitSound.SPECIAL_BUTTON);

        // Se sono online devo avvisare il mio avversario. Gestisco la coda delle sue azioni esternamente
        // (a differenza di quella delle mie poiche' le mie arrivano da UI)
        if (GameManager.Instance.onlineMode)
        {
            GameManager.Instance.SendUpdatePedineInCampoToOpponentViaServer(false);
        }
        // Se sono offline inserisco l'azione della pedina nella coda del manager che si occupera' di eseguirli tutti in sequenza
        else
        {
            GameManager.Instance.PutInQueue(gameObject);
        }
    }

    public bool enqueued = false;


    /// <summary>
    /// applica l'azione speciale della pedina sui target
    /// </summary>
    public void ExecuteSpecialAction()
    {

        if (myslot != null)
        {
            myslot.SpecialAction();
        }

        // Expects specialAbility to be set, which IsSpecialActionAvailable checks before a request
        // is accepted.
        ManagerUI.Instance.ShowInfoTab(specialAbility.GetName(info.breed), info.avatarsDeck[info.evo], side);
        useSpecialActionInThisTurn = false;

        // The ability is applied on the effect's HIT event. The two END listeners refresh the card
        // glow and then start the next queued action, clearing enqueued.
        AttackEffect effe = (AttackEffect)EffectManager.instance.PlaySpecialAttack(this.gameObject, "SPECIAL", 0)
            .SetInput(EffectDefinition.INPUT_NAME.SOURCE_GAMEOBJECT, this.gameObject)
            .SetInput(EffectDefinition.INPUT_NAME.TARGETS_POSITION_LIST, specialAbility.GetTargetTransform())
            .SetInput(EffectDefinition.INPUT_NAME.DIRECTION, (int)side)
            .ListenEvent("HIT", () => { ExecuteSpecialWithDelay(); });

        if (myslot != null)
        {
            effe.ListenEvent("END", () => myslot.SpecialActionAvailableGlowCheck());
        }

        effe.ListenEvent("END", () =>
        {
            GameManager.Instance.ExecuteNewInQueue(gameObject);
            enqueued = false;
        });

        if (PedineAnimationsSpeed.dic.ContainsKey(info.breed) && PedineAnimationsSpeed.dic[info.breed].ContainsKey("Special"))
        {
            float speed = PedineAnimationsSpeed.dic[info.breed]["Special"];
            myAnimator.speed = speed;
            effe.SetTimeScale(speed);
        }

        if (myslot != null)
        {
            // The card is told the special was used once the effect has been set up.
            myslot.SpecialUsed();
        }
    }


    public void ExecuteSpecialWithDelay()
    {
        SelectionManager.Instance.unselect();
        // waitIfTimeIsOut is set on GameManager just before the ability is applied.
        GameManager.Instance.waitIfTimeIsOut = true;
        specialAbility.ApplySpecialAction(this);
    }

    /// <summary>
    /// torna vero se la pedine ha caricato la barra di uso, è nella fase di posizionamento e ha raggiunto un target
    /// </summary>
    public bool IsSpecialActionAvailable()
    {
        if (currentStates.ContainsKey(State.HIBERNATE))
        {
            return false;
        }

        if (specialAbility == null)
        {
            return false;
        }

        // Passes when the charge reads exactly 1 or the cooldown is 0; any other charge with a
        // nonzero cooldown blocks.
        if (WhenIsSpecialActionAvailable() != 1 && specialAbility.coolDown != 0)
        {
            return false;
        }

        // Specials are only allowed during the placement phase of the unit's own side.
        if ((GameManager.Instance.faseCorrente != Fase.posizionamentoSx && side == Side.LEFT)
            || (GameManager.Instance.faseCorrente != Fase.posizionamentoDx && side == Side.RIGHT))
        {
            return false;
        }

        if (!specialAbility.HasTarget())
        {
            return false;
        }

        return true;
    }

    public bool HasState(State state)
    {
        return currentStates.ContainsKey(state);
    }

    /// <summary>
    /// restituisce la percentuale di carica della barra di uso
    /// </summary>
    public float WhenIsSpecialActionAvailable()
    {
        if (specialAbility == null)
        {
            return 0;
        }

        // MissingTime gives the charge; IsSpecialActionAvailable treats 1 as full.
        return specialAbility.MissingTime();
    }

    public PedinaNetwork GetNetworkSerialization(bool unused)
    {
        PedinaNetwork n = new PedinaNetwork();
        n.n = 0;
        n.cId = info.characterId;
        n.a = currentAttributes[PedinaAttribute.ATTACK];
        // d carries the HP ceiling, not CURRENT_HP. Attack and HP come from the live attributes,
        // so active buffs are part of the values sent.
        n.d = currentAttributes[PedinaAttribute.HP];
        n.x = currentWP.coordinate.x;
        n.y = currentWP.coordinate.y;
        n.s = useSpecialActionInThisTurn;
        n.id = id;
        n.l = info.level;

        return n;
    }

    public static PedinaCommon ParseNetworkSerialization(PedinaNetwork pedinaNet)
    {
        // Builds a plain data carrier that is not attached to any GameObject; only its info, id,
        // flag and start coordinates are filled.
        PedinaCommon result = new PedinaCommon();
        bool found = false;
        result.info = DeckManager.Instance.GetArmyCloneByCharacterId(pedinaNet.cId);
        if (result.info != null)
        {
            found = true;
        }

        if (!found)
        {
            Debug.LogError("Errore 233: carta con id " + pedinaNet.cId + " non trovata");
        }

        // Values are written onto the cloned info so that InstantiateDictionaries starts from them
        // when the unit is set up.
        result.info.currentAttackPoint = pedinaNet.a;
        result.info.currentLifePoint = pedinaNet.d;
        result.useSpecialActionInThisTurn = pedinaNet.s;
        // A nonzero id makes OnStart keep this id rather than draw a new one.
        result.id = pedinaNet.id;
        result.info.level = pedinaNet.l;

        Vector2 temp = new Vector2(pedinaNet.x, pedinaNet.y);
        // The row is mirrored with 9 - y, so y 2 becomes 7, while x is kept.
        temp.y = (-temp.y + 9);

        result.startCoordinates = temp;


        return result;
    }

    /// <summary>
    /// Filled only by ParseNetworkSerialization, with the row already mirrored.
    /// </summary>
    internal Vector2 startCoordinates;

    #region Audio

    /// <summary>
    /// One reusable FMOD instance per sound type for this unit, created in InitializeAudio;
    /// PlaySound, TriggerCue and every method that plays a sound need OnStart to have run first.
    /// </summary>
    private Dictionary<UnitSound, FMOD.Studio.EventInstance> sounds;

    private void InitializeAudio()
    {
        sounds = new Dictionary<UnitSound, FMOD.Studio.EventInstance>();

        sounds.Add(UnitSound.ENTRANCE, FMODUnity.RuntimeManager.CreateInstance("event:/Generic/unit_entrance"));
        // The "Character" parameter gets the breed's numeric value so one event can play per-breed
        // sounds.
        sounds[UnitSound.ENTRANCE].setParameterValue("Character", (float)info.breed);

        sounds.Add(UnitSound.DEATH, FMODUnity.RuntimeManager.CreateInstance("event:/Generic/unit_death"));
        sounds[UnitSound.DEATH].setParameterValue("Character", (float)info.breed);

        sounds.Add(UnitSound.IMMOBILIZE, FMODUnity.RuntimeManager.CreateInstance("event:/Generic/effect_immobilize"));
        sounds.Add(UnitSound.HEAL, FMODUnity.RuntimeManager.CreateInstance("event:/Generic/effect_healing"));

        sounds.Add(UnitSound.WALK, FMODUnity.RuntimeManager.CreateInstance("event:/Generic/unit_walk"));
        sounds[UnitSound.WALK].setParameterValue("Character", (float)info.breed);

        sounds.Add(UnitSound.SPECIAL, FMODUnity.RuntimeManager.CreateInstance("event:/Attack/attack_special"));
        sounds[UnitSound.SPECIAL].setParameterValue("Character", (float)info.breed);

        sounds.Add(UnitSound.ATTACK, FMODUnity.RuntimeManager.CreateInstance("event:/Attack/attack_common"));
        sounds[UnitSound.ATTACK].setParameterValue("Character", (float)info.breed);

        sounds.Add(UnitSound.SHIELD, FMODUnity.RuntimeManager.CreateInstance("event:/Attack/special_shield"));
        sounds.Add(UnitSound.BUFF, FMODUnity.RuntimeManager.CreateInstance("event:/Attack/buff"));
        sounds.Add(UnitSound.DEBUFF, FMODUnity.RuntimeManager.CreateInstance("event:/Attack/debuff"));
        sounds.Add(UnitSound.SPECIAL_BUTTON, FMODUnity.RuntimeManager.CreateInstance("event:/GUI/super_ability_button"));
    }

    public void PlaySound(UnitSound soundType)
    {
        // Sound types with no instance in the dictionary are ignored.
        if (sounds.ContainsKey(soundType))
        {
            sounds[soundType].start();
        }
    }

    public void PlaySound(UnitSound soundType, string parameterName, float parameterValue)
    {
        if (sounds.ContainsKey(soundType))
        {
            // The parameter is set before the start and keeps its value for later plays of the
            // same instance.
            sounds[soundType].setParameterValue(parameterName, parameterValue);
            PlaySound(soundType);
        }
    }

    public void TriggerCue(UnitSound soundType)
    {
        if (sounds.ContainsKey(soundType))
        {
            // Used by Die for the death sound, triggering a cue on the instance rather than
            // starting it.
            sounds[soundType].triggerCue();
        }
    }

    #endregion
}
