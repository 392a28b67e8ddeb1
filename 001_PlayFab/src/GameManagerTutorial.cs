/*
 * Runs the tutorial match as a GameManager subclass: OnStart waits a frame, shows the GUI, then
 * Init builds both summoners, wires their health bars and indicators in GUISetup, and starts the
 * first phase. Phases cycle through left placement, left action, right placement and right action
 * via next, next_CR, avviaFase and ExecuteFase, which share faseCorrente, turnoCorrente and
 * manaIncrementTurns. Online, the network callback starts each phase; offline, ExecuteFase runs at
 * once and the AI drives the right side. finePartita either reruns the left action phase or, once
 * the right summoner has no hp, stops every running routine and ends the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManagerTutorial : GameManager
{

    /// <summary>
    /// Keeps one instance: a second copy destroys its own GameObject and returns before touching
    /// Instance, so the first one stays registered.
    /// </summary>
    new private void Awake()
    {
        if (GameManager.Instance != null)
        {
            Destroy (gameObject);
            return;
        }
        Instance = this;
    }

    public override int GetNewID () {
        // The first id handed out (pedinaId reaching 1) enables the phase button and aims the
        // tutorial hand at it to prompt a tap; later ids only increment.
        pedinaId++;
        if (pedinaId == 1) {
            FaseButton.Instance.makeActive ();
            TutorialManager_2.Instance.manoCheFaTap.GetComponent<ZampaCheDiceTiTappare> ().targetTap = FaseButton.Instance.gameObject.transform;
            TutorialManager_2.Instance.manoCheFaTap.SetActive (true);
        }
        return pedinaId;
    }

    public GameObject defaultSummoner;

    public GameObject defaultEnemySummoner;

    public bool gameStarted;
    public void OnStart()
    {
        StartCoroutine(startGameWithIntro_CR());
    }

    private IEnumerator startGameWithIntro_CR()
    {
        yield return new WaitForSeconds(0);
        // questa ci va altrimenti si bugga la scena
        ManagerUI.Instance.GUIEntrance();

        Init();
    }

    void Init()
    {
        StoredSummonerInfo ssi = SaveManager.Instance.LoadSummonerInfo();
        Drop d = new Drop();
        // Only a fresh save (summoner id 0 and tutorial step 0) gets a reward of 20 hard money,
        // 500 soft money and a training chest; any other save plays with no reward.
        if (ssi.id == 0 && SaveManager.Instance.LoadTutorial() == 0)
        {
            d.droppedHardMoney = 20;
            d.droppedSoftMoney = 500;
            d.droppedChest = ChestType.TRAINING;
            MatchManager.Instance.SetMatchInfo(d);
        }
        else
        {
            MatchManager.Instance.SetMatchInfo(null);
        }

        // Resets the turn state so ExecuteFase starts with left placement on turn 0.
        turnoCorrente = 0;
        faseCorrente = Fase.posizionamentoSx;
        currentPlayerFirstPlay = true;

        FaseButton.Instance.makeInactive();

        // Counts the placement phases that still grant one mana; startMana 3 gives 7, and only
        // right placement decrements it, so both sides get the same number of increments.
        manaIncrementTurns = 10 - startMana;

        GameObject leftSummoner = Instantiate(defaultSummoner);
        GameObject rightSummoner = Instantiate(defaultEnemySummoner);
        // SummonerScript is added at runtime, so these assignments must come before GUISetup,
        // which reads leftSS and rightSS.
        leftSS = leftSummoner.AddComponent<SummonerScript>();
        rightSS = rightSummoner.AddComponent<SummonerScript>();
        rightSS.maxHp = 20;
        leftSS.maxHp = 20;

        GUISetup(leftSummoner, rightSummoner);

        // These components are started only after GUISetup has linked summoners, decks and
        // indicators.
        AISummoner.Instance.OnStart();
        BoardManager.Instance.OnStart();
        rightSS.OnStart();
        leftSS.OnStart();
        ManagerFasePosizionamento.Instance.PescataIniziale();
        StartCoroutine(avviaFase());
    }

    public override void GUISetup(GameObject left, GameObject right)
    {
        leftSummonerGUI.transform.parent.gameObject.SetActive(true);
        IndicatorsManager leftIndicator = leftSummonerGUI.GetComponentInChildren<IndicatorsManager>();
        IndicatorsManager rightIndicator = rightSummonerGUI.GetComponentInChildren<IndicatorsManager>();

        left.transform.position = summLeftPos.position;
        left.tag = "leftSummoner";
        leftSS.side = Side.LEFT;

        right.transform.position = summRightPos.position;
        right.tag = "rightSummoner";
        right.GetComponent<SummonerScript>().side = Side.RIGHT;
        // Mirrors the right summoner: its rotation angles are negated and its x scale flipped, so
        // a scale of (1,1,1) becomes (-1,1,1).
        right.transform.localEulerAngles = right.transform.localEulerAngles * -1;
        right.transform.localScale = new Vector3(right.transform.localScale.x * -1, right.transform.localScale.y, right.transform.localScale.z);

        leftSS.enemySummoner = rightSS;
        rightSS.enemySummoner = leftSS;
        leftSS.indicatorsManager = leftIndicator;
        leftIndicator.summoner = left.GetComponent<SummonerScript>();
        leftSS.deck = leftDeck;

        SummonerFollower leftSummonerFollower = Instantiate(summonerHealtBar);
        leftSummonerFollower.name = "Left Summoner Healt Bar";
        leftSummonerFollower.target = leftSS.transform;
        leftSummonerFollower.SetSummoner(DeckManager.Instance.GetSelectedSummoner(), Side.LEFT);

        SummonerFollower rightSummonerFollower = Instantiate(summonerHealtBar);
        rightSummonerFollower.name = "Right Summoner Healt Bar";
        rightSummonerFollower.target = rightSS.transform;
        // The opponent always uses summoner info id 2 with its xp forced to 10, while the left
        // side uses the deck's selected summoner.
        SummonerElement rightSummonerElement = DeckManager.Instance.GetSummonerInfoById(2);
        rightSummonerElement.summonerXp = 10;
        rightSummonerFollower.SetSummoner(rightSummonerElement, Side.RIGHT);

        rightSS.indicatorsManager = rightIndicator;
        rightIndicator.summoner = right.GetComponent<SummonerScript>();
        rightSS.deck = rightDeck;

        // Points each side's indicator fields at the health bar, damage bar, hp text, popup and
        // icon of the follower created for that side.
        rightSS.indicatorsManager.hpBar = rightSummonerFollower.healtBar;
        rightSS.indicatorsManager.damageBar = rightSummonerFollower.damageBar;
        rightSS.indicatorsManager.hpText = rightSummonerFollower.hpText;
        rightSS.indicatorsManager.popup = rightSummonerFollower.popUp;
        rightSS.indicatorsManager.filterIcon = rightSummonerFollower.icon;

        leftSS.indicatorsManager.hpBar = leftSummonerFollower.healtBar;
        leftSS.indicatorsManager.damageBar = leftSummonerFollower.damageBar;
        leftSS.indicatorsManager.hpText = leftSummonerFollower.hpText;
        leftSS.indicatorsManager.popup = leftSummonerFollower.popUp;
        leftSS.indicatorsManager.filterIcon = leftSummonerFollower.icon;

        // Online, names come from Photon (the local player and the first other player, both
        // upper-cased); offline, fixed names are used.
        if (summonerLeftName != null)
        {
            if (onlineMode){ 
                summonerLeftName.text = PhotonNetwork.playerName.ToUpper();
            }else
            {
                summonerLeftName.text = "Mirai";
            }
        }
        if (summonerRightName != null)
        {
            if (onlineMode) { 
                summonerRightName.text = PhotonNetwork.otherPlayers[0].name.ToUpper();
            }else
            {
                summonerRightName.text = "Mars";
            }
        }
    }

    public override void next()
    {
        FaseButton.Instance.makeInactive();
        StartCoroutine(next_CR());
    }
    public override IEnumerator next_CR()
    {
        // Holds the phase change while any piece on either side still has a special action
        // running, checking again every 0.3 seconds.
        while (IsThereASuperMossaInAction())
        {
            yield return new WaitForSeconds(0.3f);
        }

        // The turn counter advances after whichever side acts second: after left action when
        // sxFirst is false, after right action when it is true.
        if (faseCorrente == Fase.posizionamentoSx)
        {
            if(onlineMode)
                SendUpdatePedineInCampoToOpponent(true);
            faseCorrente = Fase.azioneSx;
        }
        else if (faseCorrente == Fase.azioneSx)
        {
            if (!sxFirst)
            {
                nextTurno();
            }
            faseCorrente = Fase.posizionamentoDx;
        }
        else if (faseCorrente == Fase.posizionamentoDx)
        {
            faseCorrente = Fase.azioneDx;
        }
        else if (faseCorrente == Fase.azioneDx)
        {
            if (sxFirst)
            {
                nextTurno();
            }
            faseCorrente = Fase.posizionamentoSx;
        }
        BoardManager.Instance.resetColors();
        // If the right side has no army, the phase is forced to left action whatever the
        // transition above chose, so the left side keeps acting.
        if ((onlineMode && rightSS.noArmyOnline()) || (!onlineMode && rightSS.noArmy()))
        {
            faseCorrente = Fase.azioneSx;
        }

        StartCoroutine(avviaFase());
    }
    public override IEnumerator avviaFase()
    {
        yield return new WaitForSeconds(0);
        // Online, ExecuteFase waits until the network check calls back through ActionSyncFaseOk;
        // offline it starts at once.
        if (onlineMode)
        {
            Network_MatchMaking.Instance.ActionSyncFaseOk = StartExecuteFase;
            Network_MatchMaking.Instance.left.avviaFase(faseCorrente);
            Network_MatchMaking.Instance.StartCheckFase();
        }
        else
        {
            StartExecuteFase();
        }
    }

    void StartExecuteFase()
    {
        StartCoroutine(ExecuteFase());
    }

    bool IsThereASuperMossaInAction()
    {
        List<PedinaCommon> pedine = leftSS.GetPedineInCampo();
        foreach (PedinaCommon p in pedine)
        {
            if (p.useSpecialActionInThisTurn)
                return true;
        }

        pedine = rightSS.GetPedineInCampo();
        foreach (PedinaCommon p in pedine)
        {
            if (p.useSpecialActionInThisTurn)
                return true;
        }
        return false;
    }

    public override IEnumerator ExecuteFase()
    {
        switch (faseCorrente)
        {
            case Fase.posizionamentoSx:
                if (manaIncrementTurns > 0)
                {
                    leftSS.IncreaseMana(1);
                }
                ManagerUI.Instance.DontTouchForTime(1.5f);

                // On turn 0 the banner shows its first-turn form and the phase button stays
                // inactive; placement begins on turn 0 only when currentPlayerFirstPlay is false,
                // and Init sets it true.
                if (turnoCorrente == 0)
                {
                    ManagerUI.Instance.ShowYourTurn(false);
                    FaseButton.Instance.makeInactive();
                }
                else
                {
                    ManagerUI.Instance.ShowYourTurn(true);
                }

                if (turnoCorrente == 0)
                {
                    if (!currentPlayerFirstPlay)
                    {
                        ManagerFasePosizionamento.Instance.BeginSx();
                    }
                }
                else
                {
                    ManagerFasePosizionamento.Instance.BeginSx();
                }
                break;
            case Fase.azioneSx:
                // Clears the selection, blocks input and closes placement before left action
                // begins.
                SelectionManager.Instance.unselect();
                ManagerUI.Instance.DontTouch();
                ManagerFasePosizionamento.Instance.End();
                ManagerFaseAzione.Instance.BeginSx();
                break;
            case Fase.posizionamentoDx:

                if (manaIncrementTurns > 0)
                {
                    rightSS.IncreaseMana(1);
                    manaIncrementTurns--;
                }

                ManagerUI.Instance.ShowEnemyTurn();

                // Online, the method checks every 0.5 seconds until the opponent is done and then
                // advances the phase itself; offline, the AI is told to take its turn.
                if (onlineMode)
                {
                    ManagerFasePosizionamento.Instance.BeginDx();
                    //fase posizionamento online funziona in parallelo a quella di azione sx; idem positionamento dx-azione dx
                    //per adesso azione online destra = azione online sinistra per ogni turno (ignora sxFirst) perchè non c'è DX
                    while (Network_MatchMaking.Instance.right.CheckWaitForOpponent())
                    {
                        yield return new WaitForSeconds(0.5f);
                    }

                    next();
                }
                else
                {
                    ManagerFasePosizionamento.Instance.BeginDx();
                    AISummoner.Instance.nextFase();
                }

                break;
            case Fase.azioneDx:
                ManagerFasePosizionamento.Instance.End();
                ManagerFaseAzione.Instance.BeginDx();
                break;
        }
    }

    IEnumerator CountdownEnd()
    {
        yield break;
    }

    public override void finePartita(int winner)
    {
        // While the right summoner still has hp, the match does not end: the phase is reset to
        // left action and run again.
        if (rightSS.GetCurrentHp() > 0 )
        {
            faseCorrente = Fase.azioneSx;
            StartCoroutine(ExecuteFase());
        }
        else
        {
            leftSS.deck.slotManager.HideCards();
            gameEnded = true;
            // Stops this manager's coroutines, including any running next_CR or ExecuteFase, then
            // the AI and both phase managers, and also the left pieces when winner is 1.
            StopAllCoroutines();

            AISummoner.Instance.StopAllCoroutines();
            AISummoner.Instance.enabled = false;
            AISummoner.Instance.activeAndEnable = false;
            ManagerFaseAzione.Instance.StopAllCoroutines();
            ManagerFasePosizionamento.Instance.StopAllCoroutines();
            if (winner == 1)
            {
                foreach (PedinaCommon p in leftSS.GetPedineInCampo())
                {
                    p.StopAllCoroutines();
                }
            }

            // EndGame is always called with 1, whatever winner was passed.
            EndGameManger.Instance.EndGame(1);
        }
    }
}
