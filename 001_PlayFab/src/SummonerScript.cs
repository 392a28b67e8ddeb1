/*
 * Holds one side's summoner during a match: hit points, mana, special charges, the list of its
 * units on the board and a stack of dead units that can be revived. `OnStart` has to run first,
 * since it creates the lists, the sounds and the animator reference that the other methods use.
 * Killed units add special charges. A full charge makes the special ready, and `ApplySpecial` then
 * sends it to the server or to the `GameManager` queue. `ExecuteSpecialAction` plays the effect
 * and calls `HitSpecial` and `EndSpecial` from its events. Online, `UpdatePedineInCampo` syncs the
 * opponent's units from network data. Unit picks use HP sums instead of a random generator, so
 * both clients get the same result.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;
using System.Linq;
using UnityEngine.Rendering;
using DG.Tweening;

public class SummonerScript : MonoBehaviour {

    [HideInInspector]
    public Side side;

    [HideInInspector]
    public IndicatorsManager indicatorsManager;

    [HideInInspector]
    public SummonerScript enemySummoner;

    [HideInInspector]
    public SummonerSpecialAbility abilita1;

    [HideInInspector]
    public SummonerSpecialAbility abilita2;

    [HideInInspector]
    public GameObject ability1Prefab;

    [HideInInspector]
    public GameObject ability2Prefab;
    [HideInInspector]
    public MatchDeckManager deck;

    [HideInInspector]
    public string summonerName;

    [HideInInspector]
    public Sprite avatar;

    internal int level = 0;
    public int maxHp;
    public int maxSpecialPoints;
    public int chargesForSpecial;
    List<PedinaCommon> pedineInCampo;
    List<PedinaMorta> pedineMorte;

    /// <summary>
    /// Kept in 0..maxHp by `BeAttacked` and `BeHealed`.
    /// </summary>
    int currentHp;
    int currentSpecialPoints;
    Animator myAnimator;

    FMOD.Studio.EventInstance hitSound;
    FMOD.Studio.EventInstance deathSound;
    FMOD.Studio.EventInstance specialEnableSound;

    internal int gender;

    /// <summary>
    /// Can become -1 when `DecreaseMana` is asked for more than is left.
    /// </summary>
    internal int currentMana = 2;
    internal int specialActionScore;

    [HideInInspector]
    public int onlineCardCount = 10;

    /// <summary>
    /// Kept in 0..chargesForSpecial by `AddSpecialCharge`, and reset to 0 by `ApplySpecial`.
    /// </summary>
    internal int specialAbilityCharges;

    int maxMana = 10;

    internal SummonerSpecialAbility summonerSpecial;

    bool useSpecialActionInThisTurn;

    internal Button specialButton;

    public SummonerElement info;

    GameObject fontanella;

    public bool specialReady = false;


    /// <summary>
    /// Non-null only while a shield effect is active. It blocks the next damage below int.MaxValue.
    /// </summary>
    StateEffect shield;


    /// <summary>
    /// Number of remaining poison ticks. Each `StateCheck` uses one.
    /// </summary>
    int poisoned;
    int poisonDamage;
    FMOD.Studio.EventInstance specialSound;



    public void OnStart()
    {
        // The order matters: mana, HP and both unit lists must be set before indicators, specials
        // or spawns use them.
        deck.OnStart();
        currentMana = GameManager.Instance.startMana;
        currentHp = maxHp;
        currentSpecialPoints = 0;
        pedineInCampo = new List<PedinaCommon>();
        pedineMorte = new List<PedinaMorta>();
        indicatorsManager.OnStart();

        // The special gets this summoner and, through it, `enemySummoner`, so `enemySummoner` must
        // be assigned before `OnStart`.
        if (summonerSpecial != null)
            summonerSpecial.Initialize(this);

        // A collider is added only when there is a special button. Unity sends `OnMouseDown` only
        // to objects with a collider, so clicking the model then also triggers `ApplySpecial`.
        if (specialButton != null)
        {
            specialButton.onClick.AddListener(() => { ApplySpecial(); });
            gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 2.8f, 1.7f);
            gameObject.GetComponent<BoxCollider>().center = new Vector3(0, 1.36f, 0);
            gameObject.AddComponent<Rigidbody>().isKinematic = true;
        }
        

        indicatorsManager.SetUpManaPieces();
        deathSound = FMODUnity.RuntimeManager.CreateInstance("event:/Generic/summoner_defeat");
        hitSound = FMODUnity.RuntimeManager.CreateInstance("event:/Generic/summoner_hit");
        hitSound.setParameterValue("Gender", gender);
        deathSound.setParameterValue("Gender", gender);


        AnimatorInit();
        // Runs last, and does nothing when there is no `summonerSpecial`.
        SetSpecial();
        
    }

    void SetSpecial()
    {
        if (summonerSpecial == null)
            return;

        specialEnableSound = FMODUnity.RuntimeManager.CreateInstance("event:/Generic/summoner_activation");
        // The effect prefab path comes from the name, e.g. a summoner named "Mars" loads
        // "Attacks/Mars_Special". A missing resource is skipped silently.
        var specialObj = "Attacks/" + summonerName + "_Special";
        GameObject special = Resources.Load(specialObj) as GameObject;
        if (special == null)
            return;

        var specialEff = Instantiate(special);
        specialEff.transform.SetParent(this.transform);
        specialEff.transform.localPosition = Vector3.zero;
        // The effect is parented at the summoner's origin before its references are relinked.
        specialEff.GetComponent<AttackEffect>().RelinkReferences();
    }

    void AnimatorInit()
    {
        myAnimator = GetComponent<Animator>();
        myAnimator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
        
    }
    public void SpawnPedina(PedinaCommon pedina)
    {
        pedineInCampo.Add(pedina);
        // The mana cost of a spawned unit is paid here. The unit's transform is passed so the
        // indicator can show where the mana went.
        DecreaseMana(pedina.info.manaCost, pedina.transform);
    }

    public List<PedinaCommon> GetPedineInCampo()
    {
        if (pedineInCampo == null)
            pedineInCampo = new List<PedinaCommon>();
        // Returns a copy, so callers can loop over it while units are added or removed.
        return pedineInCampo.ToList();
    }
    
    public int GetCurrentHp()
    {
        return currentHp;
    }

    public PedinaCommon GetRandomPedinaInCampo(int seed, bool includeSummoner= false)
    {
        // The index is seed modulo count, so a seed of 7 with 3 units picks index 1. The second
        // parameter is ignored.
        if(pedineInCampo.Count > 0)
            return pedineInCampo[seed % pedineInCampo.Count];
        return null;
    }

    private void OnMouseDown()
    {
        ApplySpecial();
    }


    public void  ApplySpecial()
    {
        // Quits unless charges are full and it is this side's placement phase: `posizionamentoDx`
        // for RIGHT, `posizionamentoSx` for LEFT.
        if (specialAbilityCharges < chargesForSpecial)
            return;

        if (GameManager.Instance.faseCorrente != Fase.posizionamentoDx && side == Side.RIGHT)
            return;

        if (GameManager.Instance.faseCorrente != Fase.posizionamentoSx && side == Side.LEFT)
            return;

        // Charges are cleared before sending, so a second click cannot fire the special twice.
        specialAbilityCharges = 0;
        if (GameManager.Instance.onlineMode)
            GameManager.Instance.SendSummonerSpecialViaServer();
        else
            GameManager.Instance.PutInQueue(this);
    }

    public void ExecuteSpecialAction()
    {
        myAnimator.ResetTrigger("SpecialReady");
        summonerSpecial.PlaySound();

        // The special effect runs from this summoner toward the enemy summoner. Its HIT event
        // applies the ability and its END event finishes the turn step in `EndSpecial`.
        EffectManager.instance.PlaySpecialAttack(gameObject, "SPECIALATTACK")
            .SetInput(EffectDefinition.INPUT_NAME.SOURCE_GAMEOBJECT, gameObject)
            .SetInput(EffectDefinition.INPUT_NAME.TARGET_GAMEOBJECT, enemySummoner.gameObject)
            .SetInput(EffectDefinition.INPUT_NAME.DIRECTION, (int)side)
            .ListenEvent("HIT", () => HitSpecial()).ListenEvent("END" ,()=> EndSpecial());
    


    }

    public void HitSpecial()
    {
        summonerSpecial.ApplyAbility();
    }

    public void EndSpecial()
    {
        // Starts the next queued action in `GameManager`, then resets the charge display, the
        // follower height and the fountain set up in `AddSpecialCharge`.
        GameManager.Instance.ExecuteNewInQueue();

        indicatorsManager.RemoveCharges();

        indicatorsManager.summonerFollower.RemoveSpecial();
        specialReady = false;
        DeactivateFontanella();


    }
    public void ActivateFontanella()
    {
        // The fountain object is created once on first use and then reused by later activations.
        if (fontanella == null)
        {
            fontanella = Instantiate(GameManager.Instance.fontanella);
            fontanella.transform.position = transform.position;
        }
        var renderers = fontanella.GetComponentsInChildren<Renderer>();
        // Each renderer fades to 0.7 alpha over 0.8 s after a 0.5 s delay, once the object is
        // active.
        foreach (var r in renderers)
            r.material.DOFade(0.7f, 0.8f).SetDelay(0.5f);
        fontanella.SetActive(true);
    }

    public void DeactivateFontanella()
    {
        if (fontanella == null)
            return;
        var renderers = fontanella.GetComponentsInChildren<Renderer>();
        // Every renderer's fade to 0 over 1 s ends by deactivating the shared object, so it hides
        // after the fades finish.
        foreach (var r in renderers)
            r.material.DOFade(0f, 1).OnComplete(delegate () {
                fontanella.SetActive(false);
            });


    }
    public void UccidiPedina(PedinaCommon pc, WayPointScript wp)
    {
        // Removes the unit from the field. A special charge is added only if this summoner has a
        // special. The dead unit's data, waypoint and id are pushed for a later revive.
        if (pedineInCampo.Contains(pc))
            pedineInCampo.Remove(pc);

        if(summonerSpecial!=null)
            AddSpecialCharge();

        pedineMorte.Add(new PedinaMorta(pc.info, wp, pc.id));
    }

    public void ResuscitaUltimaPedinaMorta(int level)
    {
        // Dead units are revived last-in, first-out, and nothing happens when none are stored.
        if (pedineMorte.Count == 0)
            return;

        PedinaInfo info = pedineMorte.Last().info;

        WayPointScript wp = pedineMorte.Last().wp;

        // If another character stands on the recorded waypoint, the nearest free one from
        // `BoardManager` is used.
        if (wp.checkCharacter())
        {
            wp = BoardManager.Instance.GetNearestFreeWaypoint(wp);
        }

        // The stored info is upgraded to level + 1 in place before the prefab for the current LOD
        // index is created.
        info.UpgradeToLevel(level + 1);

        GameObject go = Instantiate(info.pedina[GameManager.Instance.GetLODIndex()]);
        go.name = "Pedina_" + info.nome + "(Revived)";
        // RAVEN units get `RavenIntegration` and the others get `PedinaCommon`. Both are read back
        // later through `GetComponent<PedinaCommon>`.
        if (info.breed != Breed.RAVEN)
            go.AddComponent<PedinaCommon>();
        else
            go.AddComponent<RavenIntegration>();

        // The revived unit keeps its original id, which is set before `Initialization`.
        go.GetComponent<PedinaCommon>().id = pedineMorte.Last().id;
        go.GetComponent<PedinaCommon>().Initialization(info, wp, side, null, true);
        pedineMorte.Remove(pedineMorte.Last());
    }

    public WayPointScript GetUltimaPedinaMorta()
    {
        if (pedineMorte.Count > 0)
            return pedineMorte.Last().wp;
        return null;
    }

    public int GetPedineMorteCount()
    {
        return pedineMorte.Count;
    }

    public bool noArmy()
    {
        // True only when the field, the deck and the slot cards are all empty, because each count
        // is zero or more.
        return pedineInCampo.Count + deck.carte.Count + deck.slotManager.GetCarte().Count == 0;
    }

    public bool noArmyOnline()
    {
        // Online, the card count comes from `onlineCardCount`, which `ParseNetworkMagicCard`
        // lowers.
        return pedineInCampo.Count + onlineCardCount == 0;
    }

    public int OnlineCardCount()
    {
        return onlineCardCount;
    }

    /// <summary>
    /// Charges stop at chargesForSpecial: the increment that reaches it, or would step past it,
    /// fills the charges and makes the special ready.
    /// </summary>
    public void AddSpecialCharge(int i=1)
    {
        if (specialAbilityCharges == chargesForSpecial)
            return;

        // Clamps the step to the remaining room. With chargesForSpecial 5 and 4 charges, i = 3
        // becomes 1, and the total stops at 5.
        i = Mathf.Min(i, chargesForSpecial - specialAbilityCharges);
        specialAbilityCharges += i;
        indicatorsManager.AddCharge(i);
        // Reaching the cap raises the follower, triggers the ready animation, shows the fountain
        // and plays the activation sound.
        if (specialAbilityCharges == chargesForSpecial)
        {
            indicatorsManager.summonerFollower.AddSpecialOffset();
            myAnimator.SetTrigger("SpecialReady");
            specialReady = true;
            ActivateFontanella();
            specialEnableSound.start();
        }
        
    }

    public int GetMana()
    {
        return currentMana;
    }

    public int GetMaxMana()
    {
        return maxMana;
    }

    public void DecreaseMana(int n, Transform t= null)
    {
        // If the cost is more than the mana left, mana becomes -1 instead of a larger negative
        // number. E.g. 2 mana with cost 3 gives -1.
        currentMana = currentMana - n >= 0? currentMana - n : -1;
        if (t != null)
            indicatorsManager.DecreaseManaAI(n, t);
    }

    public void IncreaseMana(int n)
    {
        // Capped at maxMana (10), but the indicator is still told the full n.
        currentMana = currentMana + n <= maxMana ? currentMana + n : maxMana;
        indicatorsManager.increaseMana(n);
    }

    public void SetMana(int n)
    {
        // Values are capped at 10. The indicator is told only about increases. A decrease changes
        // the value with no call to the indicator.
        if (n > 10){
            n = 10;
        }
        int dif = n - currentMana;
        currentMana = n;
        if(dif> 0)
            indicatorsManager.increaseMana(dif);
    }

    public void BeAttacked(int damage)
    {

        // Damage of int.MaxValue ignores the shield and shows no popup. Any lesser hit is fully
        // absorbed by the shield, which is then used up.
        if(damage < int.MaxValue && shield)
        {
            RemoveShield();
            return;
        }
        
        // HP stops at 0. E.g. 5 HP taking 8 damage gives 0, and the bar shows 0/maxHp.
        currentHp = currentHp - damage >= 0 ? currentHp - damage : 0;
        indicatorsManager.UpdateHpBar((float)currentHp / (float)maxHp, currentHp);

        if (damage < int.MaxValue)
            indicatorsManager.ShowDamagerPopUp(-damage);

        if (currentHp == 0)
        {
            myAnimator.SetTrigger("Defeat");
            DeactivateFontanella();
            deathSound.start();
            // A LEFT defeat passes -1 to `finePartita` and a RIGHT defeat passes 1.
            if (side == Side.LEFT)
            {                
                GameManager.Instance.finePartita(-1);
            }
            else
            {
                GameManager.Instance.finePartita(1);
            }
        }
        else
        {
            hitSound.start();
            myAnimator.SetTrigger("Hit");

        }
    }

    public void BeHealed(int heal)
    {
        
        // HP is capped at maxHp, but the popup shows the full heal amount.
        currentHp = currentHp + heal >= maxHp? maxHp: currentHp + heal;
        indicatorsManager.UpdateHpBar((float)currentHp / (float)maxHp, currentHp);
        indicatorsManager.ShowHealPopUp(heal);
    }

    public void ShowDamage(int damage)
    {
        indicatorsManager.ShowDamage(currentHp, damage);
    }
    public void HideDamge()
    {
        indicatorsManager.HideDamage(currentHp);    
    }

    public void UpdatePedineInCampo(List<PedinaNetwork> pedineDaSpawnare, bool summonerUseSpecialInThisTurn)
    {
        // The opponent's special is applied first, through the same checks used for a local press.
        if (summonerUseSpecialInThisTurn)
            ApplySpecial();

        foreach (PedinaNetwork pn in pedineDaSpawnare)
        {
            bool found = false;

            
            foreach (PedinaCommon p in pedineInCampo)
            {
                // Network ids are the negation of the local ids, e.g. network id 7 matches local
                // unit -7.
                if (pn.id * -1 == p.id)
                {
                    found = true;
                    Coordinate c = new Coordinate(pn.x, pn.y);
                    // The row is mirrored for this side's board, e.g. network y 2 becomes 5.
                    c.y = -c.y + 7;
                    WayPointScript wp = BoardManager.Instance.getWP(c);
                    if (wp == null)
                        Debug.LogError("ERRORE 533: waypoint non trovato");

                    p.useSpecialActionInThisTurn = pn.s;
                    if (p.GetCurrentWP() != wp)
                    {
                        // The old waypoint is cleared only if it still points at this unit, so
                        // another unit that moved there stays.
                        if (p.GetCurrentWP().getCharacter() == p)
                        {
                            p.GetCurrentWP().removeCharacter();
                        }
                        p.SetCurrentWP(wp);
                        wp.setCharacter(p);
                        p.transform.DOMove(wp.transform.position, 0.2f);
                    }
                }
            }
            // A unit not found locally is created from a clone of the army data at level l + 1,
            // placed as RIGHT, and pays its mana cost.
            if (!found)
            {
                PedinaInfo uc = DeckManager.Instance.GetArmyCloneByCharacterId(pn.cId);
                uc.UpgradeToLevel(pn.l + 1);
                GameObject go;

                go = Instantiate(uc.pedina[GameManager.Instance.GetLODIndex()]);

                go.transform.localEulerAngles = new Vector3(0,90f,0);
               
                if (uc.breed != Breed.RAVEN)
                    go.AddComponent<PedinaCommon>();
                else
                    go.AddComponent<RavenIntegration>();

                
                // The breed name is turned into one capital followed by lowercase, so GOLEM gives
                // "Controllers/Golem_OverrideController". Golems whose element is not TERRA use
                // the elements controller instead.
                var resource = "Controllers/" + uc.breed.ToString().Substring(0, 1) + uc.breed.ToString().Substring(1, uc.breed.ToString().Length - 1).ToLower() + "_OverrideController";
                if (uc.breed == Breed.GOLEM && uc.element != Element.TERRA)
                {

                    resource = "Controllers/Golem_Elements_OverrideController";
                }

                go.GetComponent<Animator>().runtimeAnimatorController = (AnimatorOverrideController)Resources.Load(resource, typeof(AnimatorOverrideController));

                PedinaCommon p = go.GetComponent<PedinaCommon>();
                p.useSpecialActionInThisTurn = pn.s;
                Coordinate c = new Coordinate(pn.x,pn.y);
                c.y = -c.y + 7;

                WayPointScript wp = BoardManager.Instance.getWP(c);
                p.SetCurrentWP(wp);
                p.info = DeckManager.Instance.GetArmyCloneByCharacterId(pn.cId);
                p.info.UpgradeToLevel(pn.l + 1);
                p.id = pn.id * -1;
                wp.setCharacter(p);
                pedineInCampo.Add(p);
                go.transform.position = wp.transform.position;
                DecreaseMana(p.info.manaCost, go.transform);
                p.side = Side.RIGHT;
                p.OnStart();
            }
        }
        // After syncing, every field unit flagged for a special this turn is queued.
        FindAndExecuteSpecialAction();
    }

    public void ShowSpecialFilterOnMe(FilterTypes ft, int damage)
    {
        indicatorsManager.ShowFilter(GameUtility.color.GetSpecialActionIcon(ft));
        ShowDamage(damage);
    }

    public void HideSpecialFilterOnMe()
    {
        indicatorsManager.HideFilter();
        HideDamge();
    }

    public PedinaCommon GetRandomUnit(bool summonerIncluded)
    {
        if (pedineInCampo.Count == 0)
            return null;

        if (pedineInCampo.Count == 1)
            return pedineInCampo[0];

        // The index is the HP sum modulo the unit count. E.g. HPs 10, 7 and 5 sum to 22, and 22 %
        // 3 = 1 picks the second unit.
        int n = 0;

        foreach (PedinaCommon p in pedineInCampo){
            n += p.currentAttributes[PedinaAttribute.CURRENT_HP];
        }

        int index = n % pedineInCampo.Count;

        // With summonerIncluded, the result is null when the index is nonzero and divides
        // currentHp. E.g. index 1 always divides it.
        if (summonerIncluded && index != 0 && currentHp % index == 0)
            return null;


        // A negative HP sum gives a negative index. In that case the first unit is returned and an
        // error is logged.
        if (index < 0 || index >= pedineInCampo.Count)
        {
            Debug.LogError("Rivedere GetRanonmUnit");
            return pedineInCampo[0];
        }
        return pedineInCampo[index];
    }

    public List<PedinaCommon> GetTwoRandomUnit()
    {
        List<PedinaCommon> pList = new List<PedinaCommon>();

        if (pedineInCampo.Count == 0)
            return pList;

        if (pedineInCampo.Count == 1)
        {
            pList.Add(pedineInCampo[0]);
            return pList;
        }

        int n = 0;
     
        foreach (PedinaCommon p in pedineInCampo)
        {
            n += p.currentAttributes[PedinaAttribute.CURRENT_HP];
        }

        // The first pick is the HP sum modulo the count. The second is the unit before it, or the
        // unit at index 1 when the first pick is 0. E.g. HPs 4 and 6 give index 0 and then 1.
        int index = n % pedineInCampo.Count;
        if (index == pedineInCampo.Count)
            index--;

        pList.Add(pedineInCampo[index]);

        if (index > 0)
            index--;
        else
            index++;

        pList.Add(pedineInCampo[index]);
        return pList;
    }

    public PedinaCommon GetRandomUnitWithNoState(State state) {

        if (pedineInCampo == null || pedineInCampo.Count == 0)
            return null;
        
        var pList = new List<PedinaCommon>();
    
        foreach (PedinaCommon p in pedineInCampo)
        {
            // Only units without the given state take part, and the HP-sum modulo picks among
            // them.
            if (!p.currentStates.ContainsKey(state))
                pList.Add(p);
        }
        
        if (pList.Count == 0)
            return null;

        if (pList.Count == 1)
            return pList[0];

        int n = 0;

        foreach (PedinaCommon p in pList)
        {
            n += p.currentAttributes[PedinaAttribute.CURRENT_HP];
        }

        int index = n % pList.Count;

        if (index >= pList.Count)
            index = 0;

        return pList[index];

    }

    public PedinaCommon GetRandomUnitWithNoSpecialReady()
    {

        if (pedineInCampo == null || pedineInCampo.Count == 0)
            return null;

        var pList = new List<PedinaCommon>();

        foreach (PedinaCommon p in pedineInCampo)
        {
            // A unit is kept when its special's `MissingTime()` is not exactly 1.
            if (p.specialAbility.MissingTime() != 1f)
                pList.Add(p);
        }

        if (pList.Count == 0)
            return null;

        if (pList.Count == 1)
            return pList[0];

        int n = 0;

        foreach (PedinaCommon p in pList)
        {
            n += p.currentAttributes[PedinaAttribute.CURRENT_HP];
        }

        int index = n % pList.Count;

        if (index >= pList.Count)
            index = 0;

        return pList[index];

    }
    public void FindAndExecuteSpecialAction()
    {
        foreach(PedinaCommon pc in pedineInCampo)
        {
            if (pc.useSpecialActionInThisTurn)
                GameManager.Instance.PutInQueue(pc.gameObject);
        }
    }

    /// <summary>
    /// Returns the unit with the most missing HP. Ties keep the earlier unit. Units missing no HP
    /// are never chosen, so a fully healthy field gives null.
    /// </summary>
    public PedinaCommon GetLowestHp(PedinaCommon excluding=null)
    { 

        if (pedineInCampo.Count == 0)
            return null;

        PedinaCommon pc = null;

        int maxMissingHp = 0;

       
        foreach (PedinaCommon p in pedineInCampo)
        {
            Debug.Log(p.name + "  " + p.MissingHp());
            if (p.MissingHp() > maxMissingHp)
            {
                if (excluding == null || p != excluding)
                {
                    maxMissingHp = p.MissingHp();
                    pc = p;
                }
            }
        }
       

        return pc;
    }

    public void GetShield()
    {
        // A second call while shielded keeps the existing effect.
        if (shield == null)
            shield = EffectManager.instance.CreateStateEffect(gameObject, "Shield", EffectManager.UNTIL_ABORTED);
    }

    public bool HasShield()
    {
        return shield != null;
    }

    public void RemoveShield()
    {
        shield.Abort();
        shield = null;
    }

    public void BePoisoned(int damage)
    {
        // Each poisoning adds 3 ticks, and the latest damage replaces the earlier one. E.g. two
        // poisonings of 4 and then 6 give 6 ticks of 6 damage.
        poisoned += 3;
        poisonDamage = damage;
    }

    public void StateCheck()
    {
        
        if (poisoned > 0)
        {
            // A poison tick goes through `BeAttacked`, so an active shield absorbs it, and the
            // tick is still used up.
            BeAttacked(poisonDamage);
            poisoned--;
        }
    }

    public void ParseNetworkMagicCard(Element e)
    {
        specialSound = FMODUnity.RuntimeManager.CreateInstance("event:/GUI/card_magic");
        specialSound.setParameterValue("Magic", (int)e);
        specialSound.start();
        // The sound instance is released right after it starts. FMOD frees it once playback ends.
        specialSound.release();
        GameObject go = Instantiate(deck.magicCard, transform.position, Quaternion.identity);
        go.transform.localEulerAngles = new Vector3(-57, 0, 0);
        go.SetActive(true);
        MagicCard magicCard = go.GetComponent<MagicCard>();
        magicCard.Initialize(this, e, 0, true);
        // The opponent's magic card is created at this summoner, queued for execution, and counted
        // against `onlineCardCount`.
        GameManager.Instance.PutInQueue(go);
        onlineCardCount -= 1;

    }
}
