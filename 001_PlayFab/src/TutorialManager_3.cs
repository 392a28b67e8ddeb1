/*
 * Scripts the third tutorial as a chain of one-shot steps, each announced by a localized dialogue
 * whose close callback sets up the next action. Update polls the match state (turn, phase, pieces
 * on the field, cards in hand) every frame. Each branch flips its own flag first, so its delayed
 * Invoke fires only once. Delays come from Invoke by method name, so renaming those methods breaks
 * the chain silently. Analytics steps are started and completed in the same order as the
 * dialogues.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Linq;

public class TutorialManager_3 : MonoBehaviour
{
    public List<PedinaInfo> myPedine;
    public List<PedinaInfo> enemyPedine;

    public static TutorialManager_3 Instance;

    public ZampaCheTiDiceDiDraggare zampaCheDragga;
    public GameObject SX;
    public ManoCheDiceDiDraggare mcddd;

    private bool manaCharged = false;
    private bool firstGo = false;
    private bool spiegazioneElementi = false;
    public bool dialogGone = false;
    private bool dominDragged = false;
    private bool specialExplained = false;
    private bool specialUsed = false;
    private bool enterMagic = false;
    private bool summonerST = false;
    private bool summonerSTUsed = false;

    public GameObject manoCheMostrailMana;
    public GameObject nero;

    public GameObject tapOnSt;

    private bool skipPressed = false;

    /// <summary>
    /// Keeps the first instance; any later copy destroys its whole GameObject.
    /// </summary>
    private void Awake()
    {
        // check if instance already exists
        if (Instance != null)
        {
            // destroy if not instance
            Destroy(gameObject);
            return;
        }

        Instance = this;
    }

    void Start()
    {
        // A zero-delay Invoke still schedules the call for later instead of running it inside
        // Start.
        Invoke("OnStart", 0f);

        mcddd = FindObjectOfType<ManoCheDiceDiDraggare>();
    }

    private void OnStart()
    {
        // Loads every PedinaInfo asset in each folder; the lists are replaced, not appended to.
        myPedine = Resources.LoadAll("Tutorial/Mie2", typeof(PedinaInfo)).Cast<PedinaInfo>().ToList<PedinaInfo>();
        enemyPedine = Resources.LoadAll("Tutorial/Enemy2", typeof(PedinaInfo)).Cast<PedinaInfo>().ToList<PedinaInfo>();


        AnalyticsManager.Instance.StartTutorialStep(TutorialSteps.Draw_Starter);

        FindObjectOfType<GridLayout>().spacing = 0.03f;
        // The match itself only begins once this first dialogue closes, and it assumes
        // GameManager.Instance is a GameManagerTutorialNew.
        NotificationManager.Instance.ShowDialogue2(SmartLocalization.LanguageManager.Instance.GetTextValue("TUTORIAL_PARTE_1NEW_DIALOG_01"), Character.ALLEN_TALKING, Side.RIGHT, true, false, false, false)
            .AddEvent(() =>
            {
                ((GameManagerTutorialNew)GameManager.Instance).OnStart();
            });
    }

    void Update()
    {
        // Triggers once the left player has no draggable cards left.
        if(manaCharged == false && GameManager.Instance.leftSS != null && GameManager.Instance.leftSS.deck.slotManager.HoCarteDraggabili() == false)
        {
            // The Catastrofe special's damage is also replaced with five entries of 10, which
            // assumes summonerSpecial is a Catastrofe.
            manaCharged = true;
            Invoke("ManaDialog", 1.5f);
            ((Catastrofe)(GameManager.Instance.leftSS.summonerSpecial)).damage = new int[] { 10, 10, 10, 10, 10 };
        }

        // Fires when exactly four left pieces are on the field.
        if(firstGo == false && GameManager.Instance.leftSS != null && GameManager.Instance.leftSS.GetPedineInCampo().Count == 4)
        {
            firstGo = true;
            AnalyticsManager.Instance.CompleteTutorialStep(TutorialSteps.Drag_Pedine);
            Invoke("PressFirstGo", 1f);
            BoardManager.Instance.RimuoviTuttiStarter();
        }

        // On turn 1 placement this dialogue leaves only the DOMINATORE grabbable and shows the paw
        // hint.
        if(spiegazioneElementi == false && GameManager.Instance != null && GameManager.Instance.turnoCorrente == 1 && GameManager.Instance.faseCorrente == Fase.posizionamentoSx)
        {
            AnalyticsManager.Instance.StartTutorialStep(TutorialSteps.Professor_Talk_1);
            spiegazioneElementi = true;
            Invoke("SpiegazioneElementi", 1f);
        }

        // Polls waypoint (1,3), the endDrag target set in FaiDraggarePersonaggio, until the
        // DOMINATORE stands there.
        if (dominDragged == false && spiegazioneElementi == true)
        {
            WayPointScript wp = BoardManager.Instance.getWP(new Coordinate(1, 3));

            if (wp.checkCharacter() && wp.getCharacter().info.breed == Breed.DOMINATORE)
            {
                dominDragged = true;
                AnalyticsManager.Instance.CompleteTutorialStep(TutorialSteps.Professor_Talk_1);
                GameManager.Instance.next();
                zampaCheDragga.gameObject.SetActive(false);
                Invoke("DeactiveDomin", 0.11f);
            }
        }

        // ExplainST and Next work as a pair on turn 2: the first fires while a special is still
        // usable, and the second fires once none is.
        if(specialExplained == false && GameManager.Instance != null && GameManager.Instance.turnoCorrente == 2 && GameManager.Instance.faseCorrente == Fase.posizionamentoSx && GameManager.Instance.leftSS.deck.slotManager.PossoUsareST())
        {
            specialExplained = true;
            Invoke("ExplainST", 0.5f);
        }


        if(specialUsed == false && GameManager.Instance != null && GameManager.Instance.turnoCorrente == 2 && GameManager.Instance.faseCorrente == Fase.posizionamentoSx && GameManager.Instance.leftSS.deck.slotManager.PossoUsareST() == false)
        {
            specialUsed = true;
            Invoke("Next", 1f);
        }

        // On turn 3 the pieces' slots are freed and hidden, then the deck is refilled through
        // GetElements and estrazione.
        if(enterMagic == false && GameManager.Instance != null && GameManager.Instance.turnoCorrente == 3 && GameManager.Instance.faseCorrente == Fase.posizionamentoSx)
        {
            AnalyticsManager.Instance.StartTutorialStep(TutorialSteps.Magic_Cards);
            enterMagic = true;
            NotificationManager.Instance.ShowDialogue2(SmartLocalization.LanguageManager.Instance.GetTextValue("TUTORIAL_PARTE_1NEW_DIALOG_07"), Character.ALLEN_TALKING, Side.RIGHT, true, false, false, false)
                .AddEvent(() =>
                {
                    Invoke("ShowTapOnNextMagic", 2f);
                });
            foreach (PedinaCommon pc in GameManager.Instance.leftSS.GetPedineInCampo())
            {
                GameManager.Instance.leftSS.deck.slotManager.FreeSlot(pc.myslot);
                pc.myslot.gameObject.SetActive(false);
            }

            ((MatchDeckManagerTutorialNew)GameManager.Instance.leftSS.deck).GetElements();
            GameManager.Instance.leftSS.deck.estrazione();
        }

        // Fires once the hand is empty and the right player has exactly three pieces on the field.
        if(enterMagic && summonerST == false                                                                    &&  GameManager.Instance.leftSS.deck.slotManager.cards.Count == 0      && GameManager.Instance.rightSS.GetPedineInCampo().Count == 3)
        {
            summonerST = true;

            AnalyticsManager.Instance.CompleteTutorialStep(TutorialSteps.Magic_Cards);
            Invoke("SpiegazioneSTSummoner", 2f);
            AnalyticsManager.Instance.StartTutorialStep(TutorialSteps.Sub_Heroism);
        }

        // Ends the step once the right player has no pieces left.
        if(summonerST && summonerSTUsed == false && GameManager.Instance.rightSS.GetPedineInCampo().Count == 0)
        {
            summonerSTUsed = true;
            tapOnSt.SetActive(false);
            GameManager.Instance.next();
        }
    }

    /// <summary>
    /// SX is shown at once, and the special charge and tap hint follow only after the dialogue
    /// closes.
    /// </summary>
    public void SpiegazioneSTSummoner()
    {
        NotificationManager.Instance.ShowDialogue2(SmartLocalization.LanguageManager.Instance.GetTextValue("TUTORIAL_PARTE_1NEW_DIALOG_08"), Character.ALLEN_TALKING, Side.RIGHT, true, false, false, false)
            .AddEvent(() =>
            {
                ShowSummonerST();
            });
        SX.SetActive(true);
    }

    public void ManoCheDraggaHide()
    {
        mcddd.StopDrag();
    }
    public void ManoCheDragga()
    {
        // With nothing left to drag, the hand is stopped instead of restarted.
        if (GameManager.Instance.leftSS.deck.slotManager.HoCarteDraggabili() == false)
        {
            mcddd.StopDrag();
            return;
        }

        StartCoroutine(ManoCheDragga_CR());
    }

    public IEnumerator ManoCheDragga_CR()
    {
        yield return new WaitForSeconds(0.2f);

        // The first droppable card must carry a TutorialCardPositiong whose OnStart has already
        // set WPCoord.
        Card c = GameManager.Instance.leftSS.deck.slotManager.GetFirstDroppableCard();
        // Projects the waypoint to the screen and back at the near clip plane, so the hand sits in
        // front of the camera over that waypoint.
        Vector3 p = Camera.main.WorldToScreenPoint(c.GetComponent<TutorialCardPositiong>().WPCoord);
        p = Camera.main.ScreenToWorldPoint(new Vector3(p.x, p.y,  Camera.main.nearClipPlane));
        mcddd.StartDrag(c.transform, p, new Vector3(-0.2f, 0f, 0f), new Vector3(-0.2f, 0, 0.2f), 1f);
    }

    /// <summary>
    /// The hand and dark overlay appear right away; mana, their removal and the drag hint wait for
    /// the dialogue to close.
    /// </summary>
    public void ManaDialog()
    {
        AnalyticsManager.Instance.CompleteTutorialStep(TutorialSteps.Draw_Starter);
        NotificationManager.Instance.ShowDialogue2(SmartLocalization.LanguageManager.Instance.GetTextValue("TUTORIAL_PARTE_1NEW_DIALOG_03"), Character.ALLEN_TALKING, Side.RIGHT, true, false, false, false)
            .AddEvent(() =>
            {
                AddMana();
                Invoke("LevaLaMano", 1);
                AnalyticsManager.Instance.StartTutorialStep(TutorialSteps.Drag_Pedine);
            });
        manoCheMostrailMana.SetActive(true);
        nero.SetActive(true);
    }

    public void LevaLaMano()
    {
        manoCheMostrailMana.SetActive(false);
        // The overlay is deactivated only after its 0.3 s fade to zero alpha completes.
        nero.GetComponent<Image>().DOFade(0, 0.3f).OnComplete(() => nero.SetActive(false));
    }

    public void AddMana()
    {
        // Invoking ManoCheDragga 1 s later starts the first drag hint.
        GameManager.Instance.leftSS.IncreaseMana(10);
        Invoke("ManoCheDragga", 1f);
    }

    public void PressFirstGo()
    {
        AnalyticsManager.Instance.StartTutorialStep(TutorialSteps.Pedine_Roaming);
        // Advances the game once, then explains movement 1.5 s later.
        GameManager.Instance.next();
        Invoke("SpiegoIlMovimento", 1.5f);
    }

    public void SpiegoIlMovimento()
    {
        NotificationManager.Instance.ShowDialogue2(SmartLocalization.LanguageManager.Instance.GetTextValue("TUTORIAL_PARTE_1NEW_DIALOG_04"), Character.ALLEN_TALKING, Side.RIGHT, true, false, false, false)
            .AddEvent(() =>
            {
                // dialogGone stays false until this dialogue is dismissed.
                dialogGone = true;
                AnalyticsManager.Instance.CompleteTutorialStep(TutorialSteps.Pedine_Roaming);
            });
    }


    public void SpiegazioneElementi()
    {
        NotificationManager.Instance.ShowDialogue2(SmartLocalization.LanguageManager.Instance.GetTextValue("TUTORIAL_PARTE_1NEW_DIALOG_05"), Character.ALLEN_TALKING, Side.RIGHT, true, false, false, true)
            .AddEvent(() =>
            {
                FaiDraggarePersonaggio();
            });

        // Deactivates the Grabber children of every left piece except the DOMINATORE.
        foreach(PedinaCommon pc in GameManager.Instance.leftSS.GetPedineInCampo())
        {
            if(pc.info.breed != Breed.DOMINATORE)
            {
                foreach(Transform t in pc.transform)
                {
                    if (t.name.Contains("Grabber"))
                    {
                        t.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    public void DeactiveDomin()
    {
        // Kills running tweens on both wheel elements and forces their alpha back to 1, keeping
        // the RGB values.
        RuotaScript.Instance.bonusMalus.DOKill();
        RuotaScript.Instance.bonusText.DOKill();
        RuotaScript.Instance.bonusMalus.color = new Color(RuotaScript.Instance.bonusMalus.color.r, RuotaScript.Instance.bonusMalus.color.g, RuotaScript.Instance.bonusMalus.color.b, 1f);
        RuotaScript.Instance.bonusText.color = new Color(RuotaScript.Instance.bonusText.color.r, RuotaScript.Instance.bonusText.color.g, RuotaScript.Instance.bonusText.color.b, 1f);
        NotificationManager.Instance.ShowDialogue(SmartLocalization.LanguageManager.Instance.GetTextValue("TUTORIAL_PARTE_1NEW_DIALOG_05_01"), Character.ALLEN_TALKING, Side.RIGHT, true, false, true).AddEvent(() =>
        {
            RuotaScript.Instance.HideRuota();
        });
        // The DOMINATORE now at (1,3) loses its Grabber children as well.
        foreach (Transform t in BoardManager.Instance.getWP(new Coordinate(1, 3)).getCharacter().transform)
        {
            if (t.name.Contains("Grabber"))
            {
                t.gameObject.SetActive(false);
            }
        }
    }

    public void FaiDraggarePersonaggio()
    {
        zampaCheDragga.startDrag = BoardManager.Instance.getWP(new Coordinate(2, 3)).transform;
        zampaCheDragga.endDrag = BoardManager.Instance.getWP(new Coordinate(1, 3)).transform;
        zampaCheDragga.gameObject.SetActive(true);
    }

    public void ExplainST()
    {
        AnalyticsManager.Instance.StartTutorialStep(TutorialSteps.Special);
        NotificationManager.Instance.ShowDialogue2(SmartLocalization.LanguageManager.Instance.GetTextValue("TUTORIAL_PARTE_1NEW_DIALOG_06"), Character.ALLEN_TALKING, Side.RIGHT, true, false, false, false)
            .AddEvent(() =>
            {
                ShowTapOnNextST();
            });
    }

    /// <summary>
    /// If a special is still usable, resetting specialUsed lets Update schedule this check again.
    /// Otherwise the phase is forced to azioneSx before next() is called.
    /// </summary>
    public void Next()
    {
        if (GameManager.Instance.leftSS.deck.slotManager.PossoUsareST() == false)
        {
            GameManager.Instance.faseCorrente = Fase.azioneSx;
            GameManager.Instance.next();
            AnalyticsManager.Instance.CompleteTutorialStep(TutorialSteps.Special);
        }
        else {
            specialUsed = false;
        }
    }

    public void ShowSummonerST()
    {
        // Adds four special charges before the tap hint is shown.
        GameManager.Instance.leftSS.AddSpecialCharge(4);
        tapOnSt.SetActive(true);
    }

    public void GoToSummonerSelection()
    {
        AnalyticsManager.Instance.CompleteTutorialStep(TutorialSteps.Sub_Heroism);
        StoredSummonerInfo si = SaveManager.Instance.LoadSummonerInfo();
        NotificationManager.Instance.ForceExitDialogue();
        // Routing: a saved summoner id of 0 goes to summoner selection, offline mode starts a
        // training match, and everything else returns home.
        if (si.id == 0)
        {
            ScenesManager.Instance.LoadlLevel("SummonerSelection_Scene", "");
        }
        else if (PlayFabManager.Instance.offlineMode)
        {
            // The offline game: a match against the computer with its own drop.
            MatchManager.Instance.StartMatchTraining();
        }
        else
        {
            ScenesManager.Instance.LoadlLevel("Home_Scene", "");
        }
    }

    public void SkipTutorial()
    {
        // Runs at most once. An early return before the match sides exist leaves skipPressed
        // false, so a later press can still go through.
        if (skipPressed)
            return;
        if(GameManager.Instance == null || GameManager.Instance.rightSS == null)
            return;

        skipPressed = true;

        StoredSummonerInfo si = SaveManager.Instance.LoadSummonerInfo();
        // Only when no summoner is saved is the tutorial marked completed and the skip tracked.
        if (si.id == 0)
        {
            MatchManager.Instance.SetTutorialCompleted();
            AnalyticsManager.Instance.TrackSkipTutorial(1);
        }
        GoToSummonerSelection();
    }

    public void ShowTapOnNextST()
    {
        FindObjectOfType<TutorialTapManager>().KillTap();
        // Any old tap is removed first. No new tap appears when no special is usable or specials
        // are already in use.
        if (GameManager.Instance.leftSS.deck.slotManager.PossoUsareST() == false || GameManager.Instance.usingSpecials == true)
            return;

        // Reverses the list in place, so each call scans the hand in the opposite order to the
        // previous call.
        GameManager.Instance.leftSS.deck.slotManager.cards.Reverse();

        foreach (Card c in GameManager.Instance.leftSS.deck.slotManager.cards)
        {
            // Every card in hand is assumed to be a CardPedina; the first one with a special
            // action available gets the tap.
            CardPedina card = (CardPedina)c;
            if (card.pc.IsSpecialActionAvailable())
            {
                FindObjectOfType<TutorialTapManager>().ShowTap(card.transform, new Vector3(0.25f, 0.15f, 0), 0.1f, 0f);
                break;
            }
        }
    }

    public void ShowTapOnNextMagic()
    {
        FindObjectOfType<TutorialTapManager>().KillTap();
        // Returns after only clearing the old tap when the hand is empty or specials are in use.
        if (GameManager.Instance.leftSS.deck.slotManager.cards.Count == 0 || GameManager.Instance.usingSpecials == true)
            return;

        // Only the first card in hand gets the tap; the loop breaks after one pass.
        foreach (Card c in GameManager.Instance.leftSS.deck.slotManager.cards)
        {
            MagicCard card = (MagicCard)c;
            FindObjectOfType<TutorialTapManager>().ShowTap(card.transform, new Vector3(0.25f, 0.15f, 0), 0.1f, 0f);
            break;
        }
    }
}
