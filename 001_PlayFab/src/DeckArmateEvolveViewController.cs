/*
 * Plays the popup that shows a unit evolving. SetPopup fills the texts with the step stored at
 * evolutions[level] and the summoner's XP, then starts the animation. The rune and card icons
 * shrink in first. A delayed fade then shows the new level, turns on particles and spawns the
 * evolved 3D model. Every tween is tagged "PopupEvolveAnimation", so CleanPopup can rewind them
 * all and the close button can fast-forward them all. Closing after the animation reopens the info
 * popup with the army as DeckManager now holds it.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using SmartLocalization;

public class DeckArmateEvolveViewController : MonoBehaviour {

    public Image bgPopup;

    public TextMeshProUGUI characterName;
    public TextMeshProUGUI characterLevel;
    public TextMeshProUGUI numOfCards;
    public DeckRuneInfo[] runes;
    public TextMeshProUGUI attackValue;
    public TextMeshProUGUI attackValueIncrease;
    public TextMeshProUGUI defenceValue;
    public TextMeshProUGUI defenceValueIncrease;
    public TextMeshProUGUI xpValue;
    public TextMeshProUGUI xpValueIncrease;

    public Image imageSummoner;
    public TextMeshProUGUI levelSummoner;
    public Image summonerBarXp;
    public TextMeshProUGUI summonerXpValue;
    public CanvasGroup gruppoOggetti;

    public GameObject runa;
    public GameObject carte;

    public GameObject particles;

    /// <summary>
    /// The unit on display. CleanPopup clears it and SetPopup sets it again; SpawnPedina and the
    /// close button also read it.
    /// </summary>
    PedinaInfo pedinaToEvolve;

    GameObject pedina3d;
    GameObject staff;

    public GameObject ravenStuffPrefab;

    public DeckArmateViewController popupArmateInfo;

    /// <summary>
    /// Set by StartAnimation and cleared when the delayed fade completes or CleanPopup runs. It
    /// decides whether the close button skips the animation or really closes the popup.
    /// </summary>
    bool animationInProgress;

    /// <summary>
    /// These three FMOD instances are created once in Awake and reused by every popup this object
    /// shows.
    /// </summary>
    FMOD.Studio.EventInstance gainSound;
    FMOD.Studio.EventInstance evolveSound;
    FMOD.Studio.EventInstance entrance;

    private void Awake()
    {
        gainSound = FMODUnity.RuntimeManager.CreateInstance("event:/GUI/exp_gain");
        evolveSound = FMODUnity.RuntimeManager.CreateInstance("event:/GUI/jingle_evolve");
        entrance = FMODUnity.RuntimeManager.CreateInstance("event:/Generic/unit_entrance");
    }

    public void CleanPopup()
    {
        pedinaToEvolve = null;
        // Sends every tween tagged PopupEvolveAnimation back to its start, so a popup reused
        // mid-animation does not resume a half-played state.
        DOTween.Goto("PopupEvolveAnimation", 0);
        particles.SetActive(false);
        characterLevel.color = Color.white;

        animationInProgress = false;
    }

    public void SetPopup(PedinaInfo pedina)
    {

        // ----------------------------
        // >>> POPUP

        CleanPopup();
        // > current level
        pedinaToEvolve = pedina;
        characterName.text = pedinaToEvolve.nome.ToUpper();
        characterLevel.text = string.Format("{0}", pedinaToEvolve.realLevel);
        // The card cost is shown as a negative amount, e.g. 10 cards needed shows "-10";
        // evolutions[level] is the step from the current level to the next.
        numOfCards.text = string.Format("-{0}", pedinaToEvolve.evolutions[pedinaToEvolve.level].numOfCardForEvolution);

        gruppoOggetti.alpha = 0;

        // Nuovi valori da ottenere +
        attackValue.text = pedinaToEvolve.evolutions[pedinaToEvolve.level].newAttackValue.ToString();
        // The increase is the next step's value minus the current one, e.g. newAttackValue 7
        // against currentAttackPoint 5 shows "+2"; defence below works the same way.
        attackValueIncrease.text = string.Format("+{0}", (pedinaToEvolve.evolutions[pedinaToEvolve.level].newAttackValue - pedinaToEvolve.currentAttackPoint));
        defenceValue.text = pedinaToEvolve.evolutions[pedinaToEvolve.level].newDefenseValue.ToString();
        defenceValueIncrease.text = string.Format("+{0}", (pedinaToEvolve.evolutions[pedinaToEvolve.level].newDefenseValue - pedinaToEvolve.currentLifePoint));
        xpValueIncrease.text = string.Format("+{0}", pedinaToEvolve.evolutions[pedinaToEvolve.level].expSummoner);

        // > RUNA
        RuneElement runeToEvolve = DeckManager.Instance.GetRuneCloneByElement(pedinaToEvolve.element);
        // The rune count is negated so the box reads as a cost, e.g. 3 runes needed passes -3.
        runes[0].SetRuneForEvolution(runeToEvolve, -pedinaToEvolve.evolutions[pedinaToEvolve.level].numOfRuneForEvolution);


        imageSummoner.sprite = DeckManager.Instance.GetSelectedSummoner().avatarSmall;
        levelSummoner.text = DeckManager.Instance.summonerLevel.ToString();

        // At the summoner's maximum level the bar is full and a fixed text replaces the XP
        // numbers.
        if (DeckManager.Instance.MaxSummonerLevelHarned())
        {
            summonerBarXp.fillAmount = 1f;
            summonerXpValue.text = LanguageManager.Instance.GetTextValue("HOME_POPUP_SUMMONER_MAXLEVEL");

        }
        else
        {
            float summonerMaxXp = DeckManager.Instance.GetSummonerLevelGap(DeckManager.Instance.summonerLevel);
            float summonerCurrentXP = DeckManager.Instance.GetCurrentSummonerXPBasedOnLevel();
            // Fill is the XP earned inside the current level over that level's width, e.g. 40 of
            // 100 gives 0.4.
            summonerBarXp.fillAmount = (summonerCurrentXP / summonerMaxXp);
            summonerXpValue.text = string.Format("{0} {1} / {2}", LanguageManager.Instance.GetTextValue("HOME_POPUP_SUMMONER_XP"), summonerCurrentXP.ToString(), summonerMaxXp.ToString());
        }

        // --------------------------
        // ANIMATION

        StartAnimation();
    }

    void CompleteAllAnimations()
    {
        // Completes the tagged tweens every 0.05 s rather than once, because the fade's start
        // callback creates another tween under the same ID. The repetition ends after the fade's
        // OnComplete clears animationInProgress.
        InvokeRepeating("CancelAnimations", 0f, 0.05f);
    }

    void CancelAnimations()
    {
        // Once the flag is clear, the repetition is cancelled, but this last call still completes
        // the tagged tweens once more.
        if (!animationInProgress) CancelInvoke("CancelAnimations");
        DOTween.Complete("PopupEvolveAnimation", true);
    }

    void StartAnimation()
    {
        animationInProgress = true;

        evolveSound.start();

        runa.SetActive(true);
        carte.SetActive(true);

        // From() makes both objects shrink from scale 5 down to their set scale over 0.3 s.
        runa.transform.DOScale(5, 0.3f).From().SetId("PopupEvolveAnimation");
        carte.transform.DOScale(5, 0.3f).From().SetId("PopupEvolveAnimation");

        // The fade starts 1.3 s in. Its start callback swaps the rune and cards for the level-up
        // display and the 3D model. Its completion callback is the only step that ends the
        // animation normally.
        gruppoOggetti.DOFade(1, 0.5f).SetDelay(1.3f).SetId("PopupEvolveAnimation")
            .OnStart(() =>
            {
                runa.SetActive(false);
                carte.SetActive(false);

                // animate level
                characterLevel.text = string.Format("{0}", pedinaToEvolve.realLevel + 1);
                characterLevel.DOScale(3, 0.3f).From().SetDelay(0.5f).SetId("PopupEvolveAnimation");

                particles.SetActive(true);

                SpawnPedina();
            })
            .OnComplete(() =>
            {
                animationInProgress = false;
            });

    }

    public void CloseButtonPressed()
    {
        if (animationInProgress)
        {
            // While animating, a first press only fast-forwards the tweens and fades out the
            // jingle; a second press closes the popup.
            CompleteAllAnimations();
            evolveSound.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        }
        else
        {
            if (pedina3d != null)
                Destroy(pedina3d);
            if (staff != null)
                Destroy(staff);


            // Reopens the info popup with the army fetched again from DeckManager by character id,
            // not with the object shown here.
            popupArmateInfo.SetPopup(DeckManager.Instance.GetArmyByCharacterId(pedinaToEvolve.characterId));
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Builds the 3D model as it looks after evolving. The level is raised by one for the length of
    /// the method, so Evolve and SetElement see the next level, and is lowered again on both exits.
    /// The object is the same one as pedinaToEvolve, so that field sees the raised level in the
    /// meantime.
    /// </summary>
    void SpawnPedina()
    {
        PedinaInfo pedina = pedinaToEvolve;
        pedina.level++;

        evolveSound.setParameterValue("Character", (int)pedina.breed);
        entrance.setParameterValue("Character", (int)pedina.breed);

        entrance.start();

        pedina3d = Instantiate(pedina.pedina[0]) as GameObject;
        // The resource name keeps the breed's first letter and lowercases the rest, e.g. GOLEM
        // gives "Controllers/Golem_OverrideController".
        string readPath = "Controllers/" + (pedina.breed.ToString().Substring(0, 1) + pedina.breed.ToString().Substring(1, pedina.breed.ToString().Length - 1).ToLower()) + "_OverrideController"; ;

        // Golems of any element other than TERRA share one controller.
        if (pedina.breed == Breed.GOLEM && pedina.element != Element.TERRA)
        {
            readPath = "Controllers/Golem_Elements_OverrideController";
        }

        Animator animator = pedina3d.GetComponent<Animator>();
        animator.runtimeAnimatorController = Resources.Load(readPath, typeof(AnimatorOverrideController)) as AnimatorOverrideController;
        animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
        // The entrance speed applies only when the breed has an "Entrance" entry; otherwise the
        // animator keeps its default speed.
        if (PedineAnimationsSpeed.dic.ContainsKey(pedina.breed) && PedineAnimationsSpeed.dic[pedina.breed].ContainsKey("Entrance"))
        {
            animator.speed = PedineAnimationsSpeed.dic[pedina.breed]["Entrance"];
        }



        string evoPath = "Evolutions/" + (pedina.breed.ToString().Substring(0, 1) + pedina.breed.ToString().Substring(1, pedina.breed.ToString().Length - 1).ToLower()) + "_Evolutions";

        var evoPedina = Resources.Load(evoPath) as GameObject;
        // Without an evolution prefab, the model is left unstyled and unplaced, and the level is
        // put back before returning.
        if (evoPedina == null)
        {
            Debug.LogWarning("Evoluzione non trovata");
            pedina.level--;
            return;
        }

        GameObject evo = Instantiate(evoPedina);
        // Parenting comes first so that GetComponentInChildren below finds the evolution setter
        // under the model.
        evo.transform.SetParent(pedina3d.transform);

        pedina3d.GetComponentInChildren<PedinaEvolutionSetterGeneric>().Evolve(pedina, pedina3d.transform, Side.LEFT);
        pedina3d.AddComponent<PedinaElementSetter>().SetElement(pedina);

        // This is a fixed pose for the evolution view; the Raven staff below copies it so the two
        // line up.
        pedina3d.transform.position = new Vector3(0, -4, 10);
        pedina3d.transform.localEulerAngles = new Vector3(5, 105, 340);
        pedina3d.transform.localScale = new Vector3(2, 2, 2);


        // Creazione del bastone del raven
        if (pedina.breed == Breed.RAVEN)
        {
            staff = Instantiate(ravenStuffPrefab);
            staff.GetComponent<Animator>().SetInteger("Entrance", 0);
            staff.transform.position = new Vector3(0, -4, 10);
            staff.transform.localEulerAngles = new Vector3(5, 105, 340);
            staff.transform.localScale = new Vector3(2, 2, 2);

        }

        pedina.level--;
    }
}
