/*
 * Drives the second tutorial match as a chain of dialogs, delayed Invoke calls and per-frame
 * checks of GameManager state. Start loads the tutorial piece assets, shows two intro dialogs and
 * then restarts the tutorial game manager. Update watches the turn, phase and pieces on the board,
 * and one-shot bool flags make each stage fire once: on turn 1 a dark elf is placed and elements
 * are explained, and on turn 2 a dominator is placed, its special technique is shown and a drag
 * hint leads to the attack. Analytics tutorial steps 5 to 7 are started and completed along this
 * path, and GoToSummonerSelection or SkipTutorial end it.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using SmartLocalization;

//TUTORIAL PARTE 2


public class TutorialManager_2 : MonoBehaviour {

    /// <summary>
    /// Hand hints: manoCheFaTap is hidden when the phase button is pressed, manoCheFaDrag is
    /// pointed from a card to a target, and mano is the prefab cloned over the placed elf.
    /// </summary>
    public GameObject manoCheFaTap;
    public GameObject manoCheFaDrag;
    public GameObject mano;

    #region Singleton
    public static TutorialManager_2 Instance;

    private void Awake()
	{
        // A second instance destroys its whole game object, so the first one stays as Instance.
        if (Instance != null) { Destroy(this.gameObject);return; }
		Instance = this;
	}   
    #endregion

	/// <summary>
	/// Filled in Start from the Resources folders Tutorial/Mie and Tutorial/Enemy.
	/// </summary>
	public List<PedinaInfo> myPedine;
	public List<PedinaInfo> enemyPedine;
    /// <summary>
    /// One-shot stage flags read by Update; each is set before or as its stage starts so later
    /// frames do not start it again.
    /// </summary>
    bool faiPosizionareElf = false;
    bool pipponeSuElementi = false;
    bool faiPosizionareDominatore = false;
    bool pipponeSuSuperTecniche = false;
    bool tapSuperTecnica = false;
    bool dominAttack = false;
    bool dominatoreDialogStarted = false;
    /// <summary>
    /// Transform of the waypoint made starter for the current placement, used as the drag hint's
    /// end point.
    /// </summary>
    Transform target1;
    GameObject elf;
    GameObject manoElf;
    public GameObject ruota;
    Transform dominSlot;
    /// <summary>
    /// Set in ManoCheFaDragSuDominatore; once non-null, Update polls it every frame to detect the
    /// attack.
    /// </summary>
    WayPointScript targetDrag = null;
    /// <summary>
    /// Drag hint for the dominator attack; it is only activated in ManoCheFaDragSuDominatore.
    /// </summary>
    public ZampaCheTiDiceDiDraggare zctddd = null;

    /// <summary>
    /// Makes SkipTutorial act only once.
    /// </summary>
    bool skipPressed = false;

	// Use this for initialization
	void Start () {

		myPedine = Resources.LoadAll("Tutorial/Mie", typeof(PedinaInfo)).Cast<PedinaInfo>().ToList();
		enemyPedine = Resources.LoadAll("Tutorial/Enemy", typeof(PedinaInfo)).Cast<PedinaInfo>().ToList(); ;
        
        // Pressing the phase button hides the tap hint.
        FaseButton.Instance.button.onClick.AddListener(NextTurnPressed);

        // Closing this dialog calls Intro, which shows the second dialog and then calls Intro2.
        NotificationManager.Instance.ShowDialogue(LanguageManager.Instance.GetTextValue("TUTORIAL_PARTE_2_DIALOG_01"), Character.RUOTA_DEGLI_ELEMENTI, Side.LEFT).AddEvent(
            () =>
            {
                Intro();
            }
        );

        // Step 5 is completed in FaiPosizionareElf.
        AnalyticsManager.Instance.StartTutorialStep(5);

	}

    public void Intro()
    {
        NotificationManager.Instance.ShowDialogue(LanguageManager.Instance.GetTextValue("TUTORIAL_PARTE_2_DIALOG_02"), Character.MARS, Side.RIGHT).AddEvent(
            () =>
            {
                Intro2();
            }
        );
    }

    /// <summary>
    /// GameManager.Instance must be a GameManagerTutorial here, otherwise the as-cast gives null
    /// and the call throws.
    /// </summary>
    public void Intro2()
    {
        //mando di nuovo
        (GameManager.Instance as GameManagerTutorial).OnStart();
    }
	
	// Update is called once per frame
	void Update () 
    {
        // Turn 1 in the left placement phase starts the elf placement once.
        if(GameManager.Instance.turnoCorrente == 1 && faiPosizionareElf == false && GameManager.Instance.faseCorrente == Fase.posizionamentoSx)
        {
            faiPosizionareElf = true;
            FaiPosizionareElf();
        }

        // After placement was requested, the first left piece on the field being a DARKELF hides
        // the drag hint and starts the element explanation 2 seconds later.
        if(faiPosizionareElf == true)
        if(pipponeSuElementi == false && GameManager.Instance.leftSS.GetPedineInCampo().Count > 0) 
        {
            if (GameManager.Instance.leftSS.GetPedineInCampo()[0].info.breed == Breed.DARKELF)
            {
                pipponeSuElementi = true;
                manoCheFaDrag.SetActive(false);
                Invoke("FaiPartirePipponeSuElementi", 2f);
            }
            
        }

        // dominatoreDialogStarted is set here, while faiPosizionareDominatore is only set once the drag hint is shown,
        // so a separate flag is needed to stop this from re-running in the meantime.
        if(dominatoreDialogStarted == false)
        if (GameManager.Instance.turnoCorrente == 2 && faiPosizionareDominatore == false && GameManager.Instance.faseCorrente == Fase.posizionamentoSx)
        {
            dominatoreDialogStarted = true;
            FaiPosizionareDominatore();
        }

        // After the dominator drag hint is shown, at least one left piece on the field hides it
        // and starts the special technique explanation 2 seconds later.
        if(faiPosizionareDominatore == true)
        if (pipponeSuSuperTecniche == false && GameManager.Instance.leftSS.GetPedineInCampo().Count >= 1) 
        {
            pipponeSuSuperTecniche = true;
            manoCheFaDrag.SetActive(false);
            Invoke("FaiPartirePipponeSuST", 2f);
        }

        // After the special technique stage, exactly one right piece on the field moves on to the
        // drag-to-attack hint.
        if(pipponeSuSuperTecniche == true)
        if (tapSuperTecnica == false && GameManager.Instance.rightSS.GetPedineInCampo().Count == 1)
        {
            tapSuperTecnica = true;
            ManoCheFaDragSuDominatore();
        }

        // checkCharacter returning true on the attack target triggers FaiAttaccareDominatore once.
        if(targetDrag != null)
        if(targetDrag.checkCharacter() && dominAttack == false)
        {
            dominAttack = true;
            FaiAttaccareDominatore();
        }
	}

    /// <summary>
    /// Completes step 5, clears all starters and makes the waypoint at y = 1 in the first right
    /// piece's x the placement target; cannotPass stays set until SpiegazioneElemento2 clears it.
    /// </summary>
    void FaiPosizionareElf()
    {
        AnalyticsManager.Instance.CompleteTutorialStep(5);

        BoardManager.Instance.RimuoviTuttiStarter();
        FaseButton.Instance.makeInactive();
        WayPointScript target = BoardManager.Instance.getWP(new Coordinate(GameManager.Instance.rightSS.GetPedineInCampo()[0].GetCurrentWP().coordinate.x, 1));
        target.makeStarter();
        target1 = target.transform;
        FaseButton.Instance.makeInactive();

        ManagerUI.Instance.cannotPass = true;
    }

    /// <summary>
    /// Points the drag hint from the first piece card slot to target1 and shows it.
    /// </summary>
    void ManoCheFaDragPerDarkElf()
    {
        FaseButton.Instance.makeInactive();
        manoCheFaDrag.GetComponent<ZampaCheTiDiceDiDraggare>().startDrag = GameManager.Instance.leftSS.deck.slotManager.GetCartePedina()[0].transform;
        manoCheFaDrag.GetComponent<ZampaCheTiDiceDiDraggare>().endDrag = target1;

        manoCheFaDrag.SetActive(true);
    }

    public void NextTurnPressed()
    {
        manoCheFaTap.SetActive(false);
    }

    /// <summary>
    /// Clones the hand onto the first left piece with a fixed local pose, slides it to z = -1.1
    /// over 1 s, then highlights the path 1 s later; with no left piece on the field it retries
    /// after 1 s.
    /// </summary>
    void FaiPartirePipponeSuElementi()
    {
        ManagerUI.Instance.DontTouch();
        manoElf = Instantiate(mano);
        if (GameManager.Instance.leftSS.GetPedineInCampo().Count == 0) { Invoke("FaiPartirePipponeSuElementi", 1); return; }
        elf = GameManager.Instance.leftSS.GetPedineInCampo()[0].gameObject;
        manoElf.transform.SetParent(elf.transform);
        manoElf.transform.localPosition = new Vector3(0, 1, -2.5f);
        manoElf.transform.localEulerAngles = new Vector3(37, 270, 116);
        manoElf.transform.localScale = new Vector3(0.8f, -0.8f, 0.8f);
        manoElf.transform.DOLocalMoveZ(-1.1f, 1);
        Invoke("MostraDebolezzaElemento", 1);
        // Step 6 is completed in FaiPartirePipponeSuST.
        AnalyticsManager.Instance.StartTutorialStep(6);
    }

    void MostraDebolezzaElemento()
    {
        BoardManager.Instance.illuminaPath(elf.GetComponent<PedinaCommon>());
        Invoke("SpiegazioneElemento", 1);
    }

    /// <summary>
    /// Closing the message moves the elf; meanwhile the wheel grows to 1.4, shifts by +25 on x and
    /// y, and its canvas switches to overlay so it draws over the scene.
    /// </summary>
    void SpiegazioneElemento()
    {
        NotificationManager.Instance.ShowTutorialMessage(LanguageManager.Instance.GetTextValue("TUTORIAL_PARTE_2_MESSAGE_01"), 0.5f).AddEvent(
            ()=>{
                SpostaDarkElf();
            }
        );
        ruota.transform.DOScale(new Vector3(1.4f,1.4f,1.4f), 0.3f);
        ruota.transform.DOLocalMove(new Vector3(ruota.transform.localPosition.x + 25, ruota.transform.localPosition.y + 25, ruota.transform.localPosition.z), 0.3f);
        ruota.GetComponentInParent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;


    }

    /// <summary>
    /// Moves the elf along its own y to the x of the second right piece, so at least two right
    /// pieces must be on the field. The old waypoint is cleared and piece and target are linked
    /// both ways before the 1 s tween; SpiegazioneElemento2 runs at 1.1 s, just after the tween
    /// ends.
    /// </summary>
    void SpostaDarkElf()
    {
        int y = elf.GetComponent<PedinaCommon>().GetCurrentWP().coordinate.y;
        int x = GameManager.Instance.rightSS.GetPedineInCampo()[1].GetCurrentWP().coordinate.x;
        WayPointScript target = BoardManager.Instance.getWP(new Coordinate(x, y));

        elf.GetComponent<PedinaCommon>().GetCurrentWP().removeCharacter();
        elf.GetComponent<PedinaCommon>().SetCurrentWP(target);
        target.setCharacter(elf.GetComponent<PedinaCommon>());
        elf.transform.DOMove(target.transform.position, 1);
        BoardManager.Instance.resetColors();
        Invoke("SpiegazioneElemento2", 1.1f);
    }

    /// <summary>
    /// Lifts the pass block and highlights the path again from the elf's new waypoint.
    /// </summary>
    void SpiegazioneElemento2()
    {
        ManagerUI.Instance.cannotPass = false;
        BoardManager.Instance.illuminaPath(elf.GetComponent<PedinaCommon>());
        Invoke("SpiegazioneElemento3", 1);
    }

    void SpiegazioneElemento3()
    {
        NotificationManager.Instance.ShowTutorialMessage(LanguageManager.Instance.GetTextValue("TUTORIAL_PARTE_2_MESSAGE_02"), 0.5f).AddEvent(
            () => {
                InizioSecondoTurno();
            }
        );
    }

    /// <summary>
    /// Reverses SpiegazioneElemento's wheel changes exactly (scale 1, -25 on x and y,
    /// ScreenSpaceCamera), removes the hand clone and advances the game.
    /// </summary>
    void InizioSecondoTurno()
    {
        RuotaScript.Instance.HideRuota();
        ruota.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f);
        ruota.transform.DOLocalMove(new Vector3(ruota.transform.localPosition.x - 25, ruota.transform.localPosition.y - 25, ruota.transform.localPosition.z), 0.3f);
        ruota.GetComponentInParent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;

        Destroy(manoElf);
        GameManager.Instance.next();
    }

    /// <summary>
    /// Two dominator dialogs in a row, then the placement setup in FaiPosizionareDominatore3.
    /// </summary>
    void FaiPosizionareDominatore()
    {
        NotificationManager.Instance.ShowDialogue(LanguageManager.Instance.GetTextValue("TUTORIAL_PARTE_2_DIALOG_05"), Character.DOMINATORE, Side.LEFT, false).AddEvent(
            () => {
                FaiPosizionareDominatore2();
            }
        );


    }

    void FaiPosizionareDominatore2()
    {
        NotificationManager.Instance.ShowDialogue(LanguageManager.Instance.GetTextValue("TUTORIAL_PARTE_2_DIALOG_06"), Character.DOMINATORE, Side.LEFT).AddEvent(
            () =>
            {
                FaiPosizionareDominatore3();
            }
        );

    }

    /// <summary>
    /// Like FaiPosizionareElf, but the starter is at y = 0 in the third right piece's x, so at
    /// least three right pieces must be on the field; the drag hint follows after 2 s.
    /// </summary>
    public void FaiPosizionareDominatore3()
    {
        FaseButton.Instance.makeInactive();

        BoardManager.Instance.RimuoviTuttiStarter();
        FaseButton.Instance.makeInactive();
        WayPointScript target = BoardManager.Instance.getWP(new Coordinate(GameManager.Instance.rightSS.GetPedineInCampo()[2].GetCurrentWP().coordinate.x, 0));
        
        target.makeStarter();
        target1 = target.transform;
        Invoke("ManoCheFaDragPerDominatore", 2);
    }

    /// <summary>
    /// Retries every 0.5 s until a piece card is in the left slots; CancelInvoke drops any other
    /// pending call before the hint is shown. Setting faiPosizionareDominatore here is what lets
    /// Update start watching the placement.
    /// </summary>
    void ManoCheFaDragPerDominatore()
    {
        FaseButton.Instance.makeInactive();
        if(GameManager.Instance.leftSS.deck.slotManager.GetCartePedina().Count == 0)
        {
            Invoke("ManoCheFaDragPerDominatore", 0.5f);
            return;
        }
        CancelInvoke("ManoCheFaDragPerDominatore");
        dominSlot = GameManager.Instance.leftSS.deck.slotManager.GetCartePedina()[0].transform;
        manoCheFaDrag.GetComponent<ZampaCheTiDiceDiDraggare>().startDrag = dominSlot;
        manoCheFaDrag.GetComponent<ZampaCheTiDiceDiDraggare>().endDrag = target1;

        manoCheFaDrag.SetActive(true);
        faiPosizionareDominatore = true;
    }

    /// <summary>
    /// Makes the first card's special ability usable at once (active, cooldown removed, card
    /// display refreshed), shows the special filter on the first left field piece and points a tap
    /// hint at the card.
    /// </summary>
    void FaiPartirePipponeSuST()
    {
        GameManager.Instance.leftSS.deck.slotManager.GetCartePedina()[0].pc.specialAbility.MakeActive();
        GameManager.Instance.leftSS.deck.slotManager.GetCartePedina()[0].pc.specialAbility.RemoveCooldown();
        GameManager.Instance.leftSS.deck.slotManager.GetCartePedina()[0].UpdateSpecialCoolDown();
        GameManager.Instance.leftSS.GetPedineInCampo()[0].GetComponent<PedinaCommon>().ShowSpecialFilter();
        ManoCheTappaSuST();
        AnalyticsManager.Instance.CompleteTutorialStep(6);
    }

    void ManoCheTappaSuST()
    {
        FindObjectOfType<TutorialTapManager>().ShowTap(GameManager.Instance.leftSS.deck.slotManager.GetCartePedina()[0].transform, new Vector3(-0.15f,0,0), 0.2f, new Vector3(-0.1f, 0.1f, 0.1f), 0.25f);
    }

    /// <summary>
    /// Removes the special filter and tap hint, then aims zctddd from the first left piece to the
    /// waypoint at y = 0 in the first right piece's x, marks it as starter and shows the hint with
    /// equal offsets at both ends.
    /// </summary>
    void ManoCheFaDragSuDominatore()
    {
        GameManager.Instance.leftSS.GetPedineInCampo()[0].GetComponent<PedinaCommon>().HideSpecialFilter();
        FindObjectOfType<TutorialTapManager>().KillTap();

        if(zctddd == null)
        {
            Debug.LogError("mano = null");
        }
        zctddd.startDrag = GameManager.Instance.leftSS.GetPedineInCampo()[0].transform;
        Coordinate coord = GameManager.Instance.rightSS.GetPedineInCampo()[0].GetCurrentWP().coordinate;
        coord.y = 0;
        targetDrag = BoardManager.Instance.getWP(coord);
        targetDrag.makeStarter();
        zctddd.endDrag = targetDrag.transform;
        zctddd.startOffsets = new Vector3(0, 2f, -1.5f);
        zctddd.endOffsets = new Vector3 (0, 2f, -1.5f);

        zctddd.gameObject.SetActive(true);
        ManagerUI.Instance.scritte.gameObject.SetActive(false);
        // Step 7 is completed in GoToSummonerSelection.
        AnalyticsManager.Instance.StartTutorialStep(7);
    }

    /// <summary>
    /// Cancels any pending drag hint call, hides the attack hint, clears starters and reactivates
    /// the phase button.
    /// </summary>
    void FaiAttaccareDominatore()
    {
        CancelInvoke("ManoCheFaDragPerDominatore");
        zctddd.gameObject.SetActive(false);
        BoardManager.Instance.RimuoviTuttiStarter();
        FaseButton.Instance.makeActive();
    }

    /// <summary>
    /// A saved summoner id of 0 loads summoner selection; any other id loads the home scene.
    /// </summary>
    public void GoToSummonerSelection()
    {
        StoredSummonerInfo storedSummoner = SaveManager.Instance.LoadSummonerInfo();
        NotificationManager.Instance.ForceExitDialogue();

        AnalyticsManager.Instance.CompleteTutorialStep(7);
        AnalyticsManager.Instance.CompleteTutorial("first_match");
        
        if(storedSummoner.id == 0)
            ScenesManager.Instance.LoadlLevel("SummonerSelection_Scene"); 
        else
            ScenesManager.Instance.LoadlLevel("Home_Scene");
    }

    /// <summary>
    /// Acts once, and only when a game manager with a right side exists: the right side takes
    /// BeAttacked(500), and the skip is reported to analytics only when the saved summoner id is 0.
    /// </summary>
    public void SkipTutorial()
    {
        if(skipPressed == true)
        {
            return;
        }

        if(GameManager.Instance == null || GameManager.Instance.rightSS == null)
        {
            return;
        }

        skipPressed = true;

        GameManager.Instance.rightSS.BeAttacked(500);

        StoredSummonerInfo storedSummoner = SaveManager.Instance.LoadSummonerInfo();

        if(storedSummoner.id == 0)
        {
            AnalyticsManager.Instance.TrackSkipTutorial(2);
        }
       
    }

}
