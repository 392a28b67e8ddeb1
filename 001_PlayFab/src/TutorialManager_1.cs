/*
 * Runs the first tutorial match as a chain of timed steps. Each step shows or hides scene objects,
 * plays FMOD sounds, and then either schedules the next step with Invoke by method name or waits
 * for something outside: a dialogue's closing callback, a play-button click, or a drag result
 * reported through the public methods. The chain goes from the two summoners entering, to the
 * player's familiar hitting the enemy summoner, to an enemy Oni killing it, to the player placing
 * an Oni and a goblin that finish the enemy. Steps share the serialized scene references, six FMOD
 * instances created once and reused with new parameters, and a few flags. NextPart loads the next
 * scene, and SkipTutorial reaches it early.
 */
using DG.Tweening;
using FMOD.Studio;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Steps are chained by method-name strings in Invoke, so renaming a step method without changing
/// its string stops the chain at that step.
/// </summary>
public class TutorialManager_1 : MonoBehaviour
{
    public GameObject leftIndicators;
    public GameObject rightIndicators;
    public GameObject rightSummoner;
    public GameObject leftSummoner;
    public GameObject mirinoSulSummoner;
    /// <summary>
    /// Enabled all at once when the enemy-side indicators appear; nothing here disables them again.
    /// </summary>
    public List<SpriteRenderer> redRightFilter;
    public GameObject cartaFamiliar;
    public GameObject manoCheTappaSuFamiliar;
    public GameObject manoCheIndicaAttacco;
    public GameObject manoCheIndicaDifesa;
    public SpriteRenderer filtroDropSullaBoard;
    public GameObject manoCheFaDrag;
    public GameObject draggerCarta1;
    public GameObject familiar;
    /// <summary>
    /// The path highlight for the first drag. Its objects are toggled through GameObject.SetActive,
    /// not through the renderers' enabled flag.
    /// </summary>
    public List<SpriteRenderer> primoFiltroCamminata;
    public GameObject familiarInfoCavas;
    public GameObject playButton;
    public Image enemySummonerLifeBar;
    public TextMeshProUGUI enemySummonerLifeText;
    public GameObject oni;
    public GameObject oniInfo;
    public GameObject deathParticle;
    public GameObject slotOni;
    public GameObject slotGoblin;
    public GameObject cartaOni;
    public GameObject cartaGoblin;
    public SpriteRenderer filtroDropGoblin;
    public GameObject myOni;
    public GameObject myGoblin;
    public GameObject myGoblinInfoCanvas;
    public List<SpriteRenderer> secondoFiltroCamminata;
    public List<SpriteRenderer> terzoFiltroCamminata;
    public GameObject endGamePanel;
    /// <summary>
    /// Damage popups over the player's units. Each rises to local y 0.4, then after 1.5 s it snaps
    /// back to -0.4 and its text is cleared, ready for reuse.
    /// </summary>
    public TextMeshPro dannoRicevuto1;
    public TextMeshPro dannoRicevuto2;
    public GameObject GUI_Canvas;

    /// <summary>
    /// The kept instances live from SoundInit until OnDestroy. The entrance, walk and death
    /// instances get their unit parameters set just before each start.
    /// </summary>
    private EventInstance entranceSound;
    private EventInstance familiarAttackSound;
    private EventInstance oniAttackSound;
    private EventInstance goblinAttackSound;
    private EventInstance deathSound;
    private EventInstance walkSound;

    /// <summary>
    /// Read by ManoCheDiceDiTappareSuFamiliar. IlluminazioneFiltroRossoEntrataIndicatori sets it 2
    /// s before that step runs, via EstrazioneFamiliar.
    /// </summary>
    bool indicatorsShown;

    public Image bar1;
    /// <summary>
    /// Each slot is lifted 0.2 units only on its first drag start. Without these flags, a failed
    /// drag followed by a new one would stack the lift, leaving the slot 0.4 higher after two
    /// tries.
    /// </summary>
    bool oniSlotLifted, goblinSlotLifted;
    public Image bar2;
    public TextMeshProUGUI enemySummonerText;
    /// <summary>
    /// Makes SkipTutorial act only once, even when it is pressed repeatedly.
    /// </summary>
    private bool skipPressed;

    // Use this for initialization
    void Start()
    {
        // The instances must exist before entranceSound is configured below.
        SoundInit();

        leftIndicators.SetActive(true);
        rightSummoner.SetActive(true);
        // The dialogue chain runs dialogue 01, then Battuta2 (dialogue 02), then Battuta5. Each
        // step starts only when the previous dialogue's event fires.
        NotificationManager.Instance.ShowDialogue(SmartLocalization.LanguageManager.Instance.GetTextValue("TUTORIAL_PARTE_1_DIALOG_01"), Character.ALLEN_TALKING, Side.LEFT, false, false, false).AddEvent(() => Battuta2());
        // Both summoners enter together; the second plays on an instance of its own, so the first
        // is not cut off. Parameter index 0 uses the same unit numbering as the "Character" values
        // in SoundInit: 3 for the familiar, 4 for the Oni, 0 for the goblin.
        entranceSound.setParameterValueByIndex(0, 3);
        entranceSound.start();
        EventInstance secondEntrance = FMODUnity.RuntimeManager.CreateInstance("event:/Generic/unit_entrance");
        secondEntrance.setParameterValueByIndex(0, 0);
        secondEntrance.start();
        secondEntrance.release();
        // The enemy summoner uses goblin entrance speed and the player's summoner uses familiar
        // speed. This matches entrance parameters 0 and 3 above. These lookups are unguarded,
        // unlike the walk and attack lookups further down.
        rightSummoner.GetComponent<Animator>().speed = PedineAnimationsSpeed.dic[Breed.GOBLIN]["Entrance"];
        leftSummoner.GetComponent<Animator>().speed = PedineAnimationsSpeed.dic[Breed.FAMILIAR]["Entrance"];
        // Tutorial step 1 stays open until EstrazioneFamiliar completes it.
        AnalyticsManager.Instance.StartTutorialStep(1);
    }

    void SoundInit()
    {
        entranceSound = FMODUnity.RuntimeManager.CreateInstance("event:/Generic/unit_entrance");
        walkSound = FMODUnity.RuntimeManager.CreateInstance("event:/Generic/unit_walk");
        // The three attack instances share one event and differ only in "Character" (3 familiar, 4
        // Oni, 0 goblin). That value is fixed here, so each later start plays the right unit
        // without further setup.
        familiarAttackSound = FMODUnity.RuntimeManager.CreateInstance("event:/Attack/attack_common");
        oniAttackSound = FMODUnity.RuntimeManager.CreateInstance("event:/Attack/attack_common");
        goblinAttackSound = FMODUnity.RuntimeManager.CreateInstance("event:/Attack/attack_common");
        familiarAttackSound.setParameterValue("Character", 3f);
        oniAttackSound.setParameterValue("Character", 4f);
        goblinAttackSound.setParameterValue("Character", 0f);
        deathSound = FMODUnity.RuntimeManager.CreateInstance("event:/Generic/unit_death");
    }

    void OnDestroy()
    {
        // The kept instances are stopped and freed with the scene.
        foreach (EventInstance sound in new[] { entranceSound, walkSound, familiarAttackSound, oniAttackSound, goblinAttackSound, deathSound })
        {
            // ALLOWFADEOUT lets a sound still playing fade out instead of cutting off.
            sound.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
            sound.release();
        }
    }

    public void Battuta2()
    {
        NotificationManager.Instance.ShowDialogue(SmartLocalization.LanguageManager.Instance.GetTextValue("TUTORIAL_PARTE_1_DIALOG_02"), Character.ALLEN_TALKING, Side.LEFT, false, false, false).AddEvent(() => Battuta5());
    }

    /// <summary>
    /// Waits 1 s, then EntrataSummonerAvversario waits 2 s more, so Battuta5 opens 3 s after this
    /// call.
    /// </summary>
    void EntrataIndicatoriMirai()
    {
        Invoke("EntrataSummonerAvversario", 1.0f);
    }

    void EntrataSummonerAvversario()
    {
        Invoke("Battuta5", 2.0f);
    }

    public void Battuta5()
    {
        // When this dialogue closes, the enemy side is highlighted and the card sequence begins.
        NotificationManager.Instance.ShowDialogue(SmartLocalization.LanguageManager.Instance.GetTextValue("TUTORIAL_PARTE_1_DIALOG_03"), Character.ALLEN_TALKING, Side.LEFT, true, false, false).AddEvent(() => IlluminazioneFiltroRossoEntrataIndicatori());
    }

    void IlluminazioneFiltroRossoEntrataIndicatori()
    {
        for (int i = 0; i < redRightFilter.Count; i++)
        {
            redRightFilter[i].enabled = true;
        }
        rightIndicators.SetActive(true);
        mirinoSulSummoner.SetActive(true);
        // The card shows 1 s after the indicators, and ManoCheDiceDiTappareSuFamiliar follows 1 s
        // after that.
        Invoke("EstrazioneFamiliar", 1.0f);
        indicatorsShown = true;
    }

    void EstrazioneFamiliar()
    {
        cartaFamiliar.SetActive(true);
        Invoke("ManoCheDiceDiTappareSuFamiliar", 1.0f);
        AnalyticsManager.Instance.CompleteTutorialStep(1);
    }

    /// <summary>
    /// Lifts the card 0.2 units over 0.2 s and hides its button, so no tap is asked for. It then
    /// shows the drag hint at once instead of waiting.
    /// </summary>
    void ManoCheDiceDiTappareSuFamiliar()
    {
        if (!indicatorsShown)
        {
            return;
        }
        cartaFamiliar.transform.DOMove(new Vector3(cartaFamiliar.transform.position.x, cartaFamiliar.transform.position.y + 0.2f, cartaFamiliar.transform.position.z), 0.2f);
        cartaFamiliar.GetComponentInChildren<Button>().gameObject.SetActive(false);
        Invoke("MostroManoCheDiceDiDraggareIlFamiliar", 0.0f);
    }

    public void PrimoTapSuFamiliar()
    {

    }

    /// <summary>
    /// The board drop filter, the hand hint and the dragger come on together. The dragger reports
    /// back through StartPrimoDrag and PrimoSpawnFamiliar_Failed or PrimoSpawnFamilar_Win.
    /// </summary>
    void MostroManoCheDiceDiDraggareIlFamiliar()
    {
        filtroDropSullaBoard.enabled = true;
        manoCheFaDrag.SetActive(true);
        draggerCarta1.SetActive(true);
    }

    /// <summary>
    /// Hides the card and the hand while the drag is in progress. If the drop fails,
    /// PrimoSpawnFamiliar_Failed shows both again.
    /// </summary>
    public void StartPrimoDrag()
    {
        cartaFamiliar.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f);
        manoCheFaDrag.SetActive(false);
        cartaFamiliar.SetActive(false);
    }

    /// <summary>
    /// The Illumina and Scurisci methods are public so the drag code can toggle the path highlight.
    /// FirstGoPressed also calls ScurisciPrimoFiltro to clear it before the walk.
    /// </summary>
    public void IlluminaPrimoFiltro()
    {
        for (int i = 0; i < primoFiltroCamminata.Count; i++)
        {
            primoFiltroCamminata[i].gameObject.SetActive(true);
        }
    }

    public void ScurisciPrimoFiltro()
    {
        for (int i = 0; i < primoFiltroCamminata.Count; i++)
        {
            primoFiltroCamminata[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Restores exactly what StartPrimoDrag hid, so the player can drag again as many times as
    /// needed.
    /// </summary>
    public void PrimoSpawnFamiliar_Failed()
    {
        manoCheFaDrag.SetActive(true);
        cartaFamiliar.SetActive(true);
        NotificationManager.Instance.ShowTutorialMessage(SmartLocalization.LanguageManager.Instance.GetTextValue("TUTORIAL_PARTE_1_MESSAGGE_01"), 0.5f);
    }

    /// <summary>
    /// Destroying the dragger prevents a second drop. Entrance parameter 3 selects the familiar
    /// sound. Tutorial step 2 runs from here until FaccioComparireTastoPlay completes it.
    /// </summary>
    public void PrimoSpawnFamilar_Win()
    {
        manoCheFaDrag.SetActive(false);
        Destroy(draggerCarta1);
        filtroDropSullaBoard.enabled = false;
        entranceSound.setParameterValueByIndex(0, 3);
        entranceSound.start();
        familiar.GetComponent<Animator>().speed = PedineAnimationsSpeed.dic[Breed.FAMILIAR]["Entrance"];
        familiar.SetActive(true);
        Invoke("CompareIlValoreDiAttaccoSulFamiliar", 1.0f);
        AnalyticsManager.Instance.StartTutorialStep(2);
    }

    void CompareIlValoreDiAttaccoSulFamiliar()
    {
        familiarInfoCavas.SetActive(true);
        Invoke("FaccioComparireTastoPlay", 1.0f);
    }

    /// <summary>
    /// The GUI canvas is switched to ScreenSpaceCamera before the play button and tap hint appear.
    /// The hint is offset 0.5 units to the left of the button.
    /// </summary>
    void FaccioComparireTastoPlay()
    {
        manoCheIndicaAttacco.SetActive(false);
        GUI_Canvas.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
        playButton.SetActive(true);
        playButton.GetComponentInChildren<Button>().onClick.AddListener(() => FirstGoPressed());
        FindObjectOfType<TutorialTapManager>().ShowTap(playButton.transform, new Vector3(-0.5f, 0, 0));
        AnalyticsManager.Instance.CompleteTutorialStep(2);
    }

    /// <summary>
    /// The button is disabled and its listeners cleared, so a second click cannot start the walk
    /// again. PremiGo re-enables it later with a new listener.
    /// </summary>
    public void FirstGoPressed()
    {
        playButton.GetComponentInChildren<Button>().interactable = false;
        playButton.GetComponentInChildren<Button>().onClick.RemoveAllListeners();
        ScurisciPrimoFiltro();
        filtroDropSullaBoard.enabled = false;
        FindObjectOfType<TutorialTapManager>().KillTap();
        // "Walk" 5 and walk-sound parameter 0 set to 5 match each other. Parameter 1 uses the unit
        // numbering, here 3 for the familiar. The speed is changed only if both keys exist;
        // otherwise the animator keeps its entrance speed.
        familiar.GetComponent<Animator>().SetInteger("Walk", 5);
        walkSound.setParameterValueByIndex(0, 5);
        walkSound.setParameterValueByIndex(1, 3);
        walkSound.start();
        if (PedineAnimationsSpeed.dic.ContainsKey(Breed.FAMILIAR) && PedineAnimationsSpeed.dic[Breed.FAMILIAR].ContainsKey("Walk5")) familiar.GetComponent<Animator>().speed = PedineAnimationsSpeed.dic[Breed.FAMILIAR]["Walk5"];
        Invoke("FirstAttack", 1.1f);
        AnalyticsManager.Instance.StartTutorialStep(3);
    }

    /// <summary>
    /// Setting "Walk" to 0 and firing "Idle" ends the walk. The hit on the summoner is applied 0.45
    /// s after the attack starts.
    /// </summary>
    void FirstAttack()
    {
        familiar.GetComponent<Animator>().SetInteger("Walk", 0);
        familiar.GetComponent<Animator>().SetTrigger("Idle");
        familiar.GetComponent<AttackParticleTutorial>().Attack(rightSummoner);
        familiarAttackSound.start();
        if (PedineAnimationsSpeed.dic.ContainsKey(Breed.FAMILIAR) && PedineAnimationsSpeed.dic[Breed.FAMILIAR].ContainsKey("Attack")) familiar.GetComponent<Animator>().speed = PedineAnimationsSpeed.dic[Breed.FAMILIAR]["Attack"];
        Invoke("PrimoColpoAlSummonerAvversario", 0.45f);
    }

    /// <summary>
    /// The bar drops from full to half. The popup text "2" starts at y -0.5, turns transparent at
    /// once, fades in over 0.2 s while rising to 0.5 over 0.3 s, then fades out over 0.3 s after a
    /// 1.2 s delay.
    /// </summary>
    void PrimoColpoAlSummonerAvversario()
    {
        enemySummonerLifeBar.fillAmount = 0.5f;
        enemySummonerText.text = "2";
        enemySummonerText.GetComponent<RectTransform>().localPosition = new Vector3(0, -0.5f);
        enemySummonerText.DOFade(0, 0);
        enemySummonerText.DOFade(1, 0.2f);
        enemySummonerText.GetComponent<RectTransform>().DOLocalMoveY(0.5f, 0.3f);
        enemySummonerText.DOFade(0, 0.3f).SetDelay(1.2f);
        rightSummoner.GetComponent<Animator>().SetTrigger("Hit");
        Invoke("Battuta9", 2.0f);
    }

    public void Battuta9()
    {
        NotificationManager.Instance.ShowDialogue(SmartLocalization.LanguageManager.Instance.GetTextValue("TUTORIAL_PARTE_1_DIALOG_09"), Character.ALLEN_TALKING, Side.LEFT, true, false, false).AddEvent(() => CambioTurno());
    }

    /// <summary>
    /// The enemy turn banner shows, and the enemy Oni enters 2 s later with entrance parameter 4.
    /// </summary>
    void CambioTurno()
    {
        rightSummoner.GetComponent<Animator>().SetTrigger("Idle");
        ManagerUI.Instance.ShowEnemyTurn();
        Invoke("SummonerNemicoSpawnaOni", 2.0f);
    }

    void SummonerNemicoSpawnaOni()
    {
        oni.SetActive(true);
        entranceSound.setParameterValueByIndex(0, 4);
        entranceSound.start();
        oni.GetComponent<Animator>().speed = PedineAnimationsSpeed.dic[Breed.ONI]["Entrance"];
        Invoke("MostraInfoOniEPuppet", 1.0f);
    }

    void MostraInfoOniEPuppet()
    {
        oniInfo.SetActive(true);
        Invoke("OniAttaccaFamiliar", 1.0f);
    }

    /// <summary>
    /// The canvas render mode is set again before the attack, as in FaccioComparireTastoPlay. The
    /// hit lands 0.35 s later.
    /// </summary>
    void OniAttaccaFamiliar()
    {
        GUI_Canvas.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
        manoCheIndicaDifesa.SetActive(false);
        oni.GetComponent<AttackParticleTutorial>().Attack(familiar);
        oniAttackSound.start();
        if (PedineAnimationsSpeed.dic.ContainsKey(Breed.ONI) && PedineAnimationsSpeed.dic[Breed.ONI].ContainsKey("Attack")) oni.GetComponent<Animator>().speed = PedineAnimationsSpeed.dic[Breed.ONI]["Attack"];
        Invoke("FamiliarRiceveIlColpo", 0.35f);
    }

    /// <summary>
    /// Tweens bar1 from its current fill to 0 over 0.3 s. The string expression gives "-4". The
    /// death sound uses parameter 3 for the familiar.
    /// </summary>
    void FamiliarRiceveIlColpo()
    {
        familiar.GetComponent<Animator>().SetTrigger("Die");
        deathSound.setParameterValueByIndex(0, 3);
        deathSound.start();
        DOTween.To(x => bar1.fillAmount = x, bar1.fillAmount, 0.0f, 0.3f);
        dannoRicevuto1.text = "-" + 4 + string.Empty;
        dannoRicevuto1.transform.DOLocalMoveY(0.4f, 0.5f);
        dannoRicevuto1.transform.DOLocalMoveY(-0.4f, 0).SetDelay(1.5f).OnComplete(() => { dannoRicevuto1.text = string.Empty; });
        Invoke("FamiliarMuore", 0.7f);
    }

    /// <summary>
    /// The particle is spawned at the familiar's position before Destroy. No later step touches
    /// familiar again.
    /// </summary>
    void FamiliarMuore()
    {
        Instantiate(deathParticle, familiar.transform.position, Quaternion.identity);
        Destroy(familiar);

        familiarInfoCavas.SetActive(false);
        cartaFamiliar.SetActive(false);
        Invoke("OniCammina", 0.7f);
    }

    /// <summary>
    /// The enemy Oni walks with "Walk" 3. The walk sound gets 3 and unit 4, and the speed falls
    /// back to the current value if "Walk3" is missing.
    /// </summary>
    void OniCammina()
    {
        oni.GetComponent<Animator>().SetInteger("Walk", 3);
        walkSound.setParameterValueByIndex(0, 3);
        walkSound.setParameterValueByIndex(1, 4);
        walkSound.start();
        if (PedineAnimationsSpeed.dic.ContainsKey(Breed.ONI) && PedineAnimationsSpeed.dic[Breed.ONI].ContainsKey("Walk3")) oni.GetComponent<Animator>().speed = PedineAnimationsSpeed.dic[Breed.ONI]["Walk3"];
        Invoke("MioSecondoTurno", 1.5f);
    }

    /// <summary>
    /// After the Oni stops, the player's turn is shown, and the Oni slot is drawn 2 s later.
    /// </summary>
    void MioSecondoTurno()
    {
        oni.GetComponent<Animator>().SetInteger("Walk", 0);
        oni.GetComponent<Animator>().SetTrigger("Idle");
        ManagerUI.Instance.ShowYourTurn(true);
        Invoke("PescaOni", 2.0f);
    }

    void PescaOni()
    {
        slotOni.SetActive(true);
        Invoke("ManoCheDraggaOni", 0.7f);
    }


    /// <summary>
    /// Invoked 2 s after SecondoSpawn_Win has already started tutorial step 4. Step 3 is completed
    /// here.
    /// </summary>
    void PescaGoblin()
    {
        slotGoblin.SetActive(true);
        Invoke("MostraDragPerGoblin", 0.7f);
        AnalyticsManager.Instance.CompleteTutorialStep(3);
    }

    /// <summary>
    /// Only the hint's start point moves to the Oni slot. Its end point is left as it was, which is
    /// the board target.
    /// </summary>
    void ManoCheDraggaOni()
    {
        manoCheFaDrag.GetComponent<ZampaCheTiDiceDiDraggare>().startDrag = slotOni.transform;
        filtroDropSullaBoard.enabled = true;
        manoCheFaDrag.SetActive(true);
        cartaOni.SetActive(true);
    }

    public void IlluminaSecondoFiltro()
    {
        for (int i = 0; i < secondoFiltroCamminata.Count; i++)
        {
            secondoFiltroCamminata[i].gameObject.SetActive(true);
        }
    }

    public void ScurisciSecondoFiltro()
    {
        for (int i = 0; i < secondoFiltroCamminata.Count; i++)
        {
            secondoFiltroCamminata[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Scales the slot every time, but lifts it only once (see oniSlotLifted). It then hides the
    /// slot and hint until SecondoSpawn_Win or SecondoSpawn_Fail.
    /// </summary>
    public void StartSecondoDrag()
    {
        slotOni.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f);
        if (!oniSlotLifted)
        {
            oniSlotLifted = true;
            slotOni.transform.DOMove(new Vector3(slotOni.transform.position.x, slotOni.transform.position.y + 0.2f, slotOni.transform.position.z), 0.2f);
        }
        
        manoCheFaDrag.SetActive(false);
        slotOni.SetActive(false);
    }

    /// <summary>
    /// The familiar's info canvas is reused for myOni by giving its follower a new target. bar1 was
    /// tweened to 0 in FamiliarRiceveIlColpo, so both bars are reset here. The goblin slot follows
    /// 2 s later.
    /// </summary>
    public void SecondoSpawn_Win()
    {
        manoCheFaDrag.SetActive(false);
        slotOni.SetActive(false);
        Destroy(cartaOni);
        filtroDropSullaBoard.enabled = false;
        myOni.SetActive(true);
        familiarInfoCavas.SetActive(true);
        entranceSound.setParameterValueByIndex(0, 4);
        entranceSound.start();
        myOni.GetComponent<Animator>().speed = PedineAnimationsSpeed.dic[Breed.ONI]["Entrance"];
        familiarInfoCavas.GetComponent<PedinaFollower>().SetTarget(myOni.transform);
        bar1.fillAmount = 1;
        bar2.fillAmount = 2;
        Invoke("PescaGoblin", 2.0f);
        AnalyticsManager.Instance.StartTutorialStep(4);
    }

    /// <summary>
    /// Shows message 04 and puts the slot and hint back for another try.
    /// </summary>
    public void SecondoSpawn_Fail()
    {
        manoCheFaDrag.SetActive(true);
        NotificationManager.Instance.ShowTutorialMessage(SmartLocalization.LanguageManager.Instance.GetTextValue("TUTORIAL_PARTE_1_MESSAGGE_04"), 0.5f);
        slotOni.SetActive(true);
    }

    /// <summary>
    /// Both ends of the hint are set here, because the goblin drops onto its own filter, not the
    /// board.
    /// </summary>
    void MostraDragPerGoblin()
    {        
        filtroDropGoblin.enabled = true;
        manoCheFaDrag.SetActive(true);
        manoCheFaDrag.GetComponent<ZampaCheTiDiceDiDraggare>().endDrag = filtroDropGoblin.transform;
        manoCheFaDrag.GetComponent<ZampaCheTiDiceDiDraggare>().startDrag = slotGoblin.transform;
        cartaGoblin.SetActive(true);
    }

    public void IlluminaTerzoFiltro()
    {
        for (int i = 0; i < terzoFiltroCamminata.Count; i++)
        {
            terzoFiltroCamminata[i].gameObject.SetActive(true);
        }
    }

    public void ScurisciTerzoFiltro()
    {
        for (int i = 0; i < terzoFiltroCamminata.Count; i++)
        {
            terzoFiltroCamminata[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same flow as StartSecondoDrag, guarded by goblinSlotLifted.
    /// </summary>
    public void StartTerzoDrag()
    {
    
        slotGoblin.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f);
        if (!goblinSlotLifted)
        {
            goblinSlotLifted = true;
            slotGoblin.transform.DOMove(new Vector3(slotGoblin.transform.position.x, slotGoblin.transform.position.y + 0.2f, slotGoblin.transform.position.z), 0.2f);
        }
        manoCheFaDrag.SetActive(false);
        slotGoblin.SetActive(false);
    }

    /// <summary>
    /// Entrance parameter 0 selects the goblin sound. The goblin's info canvas follows it, and the
    /// play prompt returns 2 s later.
    /// </summary>
    public void TerzoSpawn_Win()
    {
        manoCheFaDrag.SetActive(false);
        slotGoblin.SetActive(false);
        Destroy(cartaGoblin);
        filtroDropGoblin.enabled = false;
        myGoblin.SetActive(true);
        entranceSound.setParameterValueByIndex(0, 0);
        entranceSound.start();
        myGoblinInfoCanvas.SetActive(true);
        myGoblin.GetComponent<Animator>().speed = PedineAnimationsSpeed.dic[Breed.GOBLIN]["Entrance"];
        myGoblinInfoCanvas.GetComponent<PedinaFollower>().SetTarget(myGoblin.transform);
        Invoke("PremiGo", 2.0f);
    }

    public void TerzoSpawn_Fail()
    {
        manoCheFaDrag.SetActive(true);
        NotificationManager.Instance.ShowTutorialMessage(SmartLocalization.LanguageManager.Instance.GetTextValue("TUTORIAL_PARTE_1_MESSAGGE_05"), 0.5f);
        slotGoblin.SetActive(true);
    }

    /// <summary>
    /// Listeners are cleared before MossaFinale is added, so the click that was wired to
    /// FirstGoPressed cannot run again.
    /// </summary>
    void PremiGo()
    {
        FindObjectOfType<TutorialTapManager>().ShowTap(playButton.transform, new Vector3(-0.5f, 0, 0));
        playButton.GetComponentInChildren<Button>().interactable = true;
        playButton.GetComponentInChildren<Button>().onClick.RemoveAllListeners();
        playButton.GetComponentInChildren<Button>().onClick.AddListener(() => MossaFinale());
    }

    /// <summary>
    /// Clears both the second and third path highlights directly, then walks myOni with "Walk" 2
    /// and walk parameters 2 and 4.
    /// </summary>
    void MossaFinale()
    {
        playButton.GetComponentInChildren<Button>().interactable = false;
        FindObjectOfType<TutorialTapManager>().KillTap();
        for (int i = 0; i < terzoFiltroCamminata.Count; i++)
        {
            terzoFiltroCamminata[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < secondoFiltroCamminata.Count; i++)
        {
            secondoFiltroCamminata[i].gameObject.SetActive(false);
        }
        myOni.GetComponent<Animator>().SetInteger("Walk", 2);
        walkSound.setParameterValueByIndex(0, 2);
        walkSound.setParameterValueByIndex(1, 4);
        walkSound.start();
        if (PedineAnimationsSpeed.dic.ContainsKey(Breed.ONI) && PedineAnimationsSpeed.dic[Breed.ONI].ContainsKey("Walk2")) myOni.GetComponent<Animator>().speed = PedineAnimationsSpeed.dic[Breed.ONI]["Walk2"];
        Invoke("MyOniAttacca", 1.2f);
    }

    /// <summary>
    /// myOni reuses oniAttackSound, since its "Character" is already 4. The enemy Oni is hit 0.32 s
    /// later.
    /// </summary>
    void MyOniAttacca()
    {
        myOni.GetComponent<Animator>().SetInteger("Walk", 0);
        myOni.GetComponent<Animator>().SetTrigger("Idle");
        myOni.GetComponent<AttackParticleTutorial>().Attack(oni);
        oniAttackSound.start();
        if (PedineAnimationsSpeed.dic.ContainsKey(Breed.ONI) && PedineAnimationsSpeed.dic[Breed.ONI].ContainsKey("Attack")) myOni.GetComponent<Animator>().speed = PedineAnimationsSpeed.dic[Breed.ONI]["Attack"];
        Invoke("AvversarioVieneColpito", 0.32f);
    }

    /// <summary>
    /// Mirrors FamiliarRiceveIlColpo for the enemy Oni, using bar2, dannoRicevuto2 and death
    /// parameter 4.
    /// </summary>
    void AvversarioVieneColpito()
    {
        oni.GetComponent<Animator>().SetTrigger("Die");
        deathSound.setParameterValueByIndex(0, 4f);
        deathSound.start();
        DOTween.To(x => bar2.fillAmount = x, bar2.fillAmount, 0.0f, 0.3f);

        dannoRicevuto2.text = "-" + 4 + string.Empty;
        dannoRicevuto2.transform.DOLocalMoveY(0.4f, 0.5f);
        dannoRicevuto2.transform.DOLocalMoveY(-0.4f, 0).SetDelay(1.5f).OnComplete(() => { dannoRicevuto2.text = string.Empty; });
        Invoke("AvversarioVieneDistrutto", 0.7f);
    }

    /// <summary>
    /// After the enemy Oni is destroyed, its info is hidden and the goblin starts walking 2 s
    /// later.
    /// </summary>
    void AvversarioVieneDistrutto()
    {
        Instantiate(deathParticle, oni.transform.position, Quaternion.identity);
        Destroy(oni);

        oniInfo.SetActive(false);
        Invoke("GoblinCammina", 2.0f);
    }

    /// <summary>
    /// Walk 2 with unit parameter 0 for the goblin. The speed is changed only if "Walk2" exists for
    /// GOBLIN.
    /// </summary>
    void GoblinCammina()
    {
        myGoblin.GetComponent<Animator>().SetInteger("Walk", 2);
        walkSound.setParameterValueByIndex(0, 2);
        walkSound.setParameterValueByIndex(1, 0);
        walkSound.start();
        if (PedineAnimationsSpeed.dic.ContainsKey(Breed.GOBLIN) && PedineAnimationsSpeed.dic[Breed.GOBLIN].ContainsKey("Walk2")) myGoblin.GetComponent<Animator>().speed = PedineAnimationsSpeed.dic[Breed.GOBLIN]["Walk2"];
        Invoke("MyGoblinAttacca", 0.9f);
    }

    /// <summary>
    /// goblinAttackSound already has "Character" set to 0. The summoner's hit is applied 1 s later.
    /// </summary>
    void MyGoblinAttacca()
    {
        myGoblin.GetComponent<Animator>().SetInteger("Walk", 0);
        myGoblin.GetComponent<Animator>().SetTrigger("Idle");
        myGoblin.GetComponent<AttackParticleTutorial>().Attack(rightSummoner);
        goblinAttackSound.start();
        if (PedineAnimationsSpeed.dic.ContainsKey(Breed.GOBLIN) && PedineAnimationsSpeed.dic[Breed.GOBLIN].ContainsKey("Attack")) myGoblin.GetComponent<Animator>().speed = PedineAnimationsSpeed.dic[Breed.GOBLIN]["Attack"];
        Invoke("RightSummonerVieneColpito", 1.0f);
    }

    /// <summary>
    /// The summoner's death sound uses parameter 0, matching the goblin entrance it used in Start.
    /// The bar goes to 0, and the same "2" popup sequence as PrimoColpoAlSummonerAvversario plays.
    /// </summary>
    void RightSummonerVieneColpito()
    {
        rightSummoner.GetComponent<Animator>().SetTrigger("Die");
        deathSound.setParameterValueByIndex(0, 0f);
        deathSound.start();
        enemySummonerLifeBar.fillAmount = 0.0f;

        enemySummonerText.text = "2";
        enemySummonerText.GetComponent<RectTransform>().localPosition = new Vector3(0, -0.5f);
        enemySummonerText.DOFade(0, 0);
        enemySummonerText.DOFade(1, 0.2f);
        enemySummonerText.GetComponent<RectTransform>().DOLocalMoveY(0.5f, 0.3f);
        enemySummonerText.DOFade(0, 0.3f).SetDelay(1.2f);
        Invoke("RightSummonerMuore", 0.6f);
    }

    /// <summary>
    /// The bar is set to 0 again before the summoner and its sight are destroyed. The end panel
    /// follows 0.5 s later.
    /// </summary>
    void RightSummonerMuore()
    {
        Instantiate(deathParticle, rightSummoner.transform.position, Quaternion.identity);
        enemySummonerLifeBar.fillAmount = 0;
        Destroy(rightSummoner);
        Destroy(mirinoSulSummoner);
        Invoke("EndGame", 0.5f);
    }

    /// <summary>
    /// Completes tutorial step 4, which started in SecondoSpawn_Win, and shows the end panel.
    /// </summary>
    void EndGame()
    {
        AnalyticsManager.Instance.CompleteTutorialStep(4);
        AudioManager.Instance.EndMatch(1);
        endGamePanel.SetActive(true);
    }

    /// <summary>
    /// Closes any dialogue through NotificationManager before loading "Tutorial_parte_2".
    /// </summary>
    public void NextPart()
    {
        NotificationManager.Instance.ForceExitDialogue();
        ScenesManager.Instance.LoadlLevel("Tutorial_parte_2");
    }

    /// <summary>
    /// Resets NotificationManager events, and records the skip in analytics only when the stored
    /// summoner id is 0. It then leaves through NextPart like the normal end.
    /// </summary>
    public void SkipTutorial()
    {
        if(skipPressed) { return; }
        skipPressed = true;
        
        NotificationManager.Instance.ResetEvents();

        StoredSummonerInfo storedSummonerInfo = SaveManager.Instance.LoadSummonerInfo();
        if (storedSummonerInfo.id == 0)
        {
            AnalyticsManager.Instance.TrackSkipTutorial(1);
        }

        NextPart();
    }
}
