/*
 * Builds and deals the card deck for one side of a tutorial match. OnStart fills the inherited
 * carte list with pawn cards made from TutorialManager_3's pawn lists for this side, and
 * GetElements appends four element magic cards. Estrai_CR then deals cards from the front of carte
 * into free slots and activates them. After half a second it calls the placement manager's method
 * for the current phase. On the left side, when turnoCorrente is 0, it also schedules a dialogue
 * whose closing event starts the dragging-hand hint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MatchDeckManagerTutorialNew : MatchDeckManager {
    public int carteDaPescare;
    public int carteDaPescareAltriTurni;
    public int carteDaPescarePrimoTurno;
    UnityEngine.EventSystems.EventTrigger.Entry entryDown;

    private static NotificationManager.EVENT tutorialEvent;

    public override void OnStart() {
        // The summoner is picked by side, so slotManager and every card built here share the same
        // SummonerScript.
        if(side == Side.LEFT) {
            slotManager.summoner = GameManager.Instance.leftSS;
        } else {
            slotManager.summoner = GameManager.Instance.rightSS;
        }
        List<PedinaInfo> pedine;

        if(side == Side.LEFT) {
            pedine = TutorialManager_3.Instance.myPedine;
        } else {
            pedine = TutorialManager_3.Instance.enemyPedine;
        }

        foreach (var item in pedine) {
            GameObject pedina = Instantiate(card);
            pedina.transform.SetParent(this.transform);
            SummonerScript summoner;
            if (side == Side.LEFT) {
                summoner = GameManager.Instance.leftSS;
            } else {
                summoner = GameManager.Instance.rightSS;
            }
            // Initialize runs only when the prefab carries a CardPedina, and its last argument is
            // true for the left side.
            if (pedina.GetComponent<CardPedina>()) {
                pedina.GetComponent<CardPedina>().Initialize(item, summoner, side == Side.LEFT);  //BOOL -> side L or R
            }
            // Only the left side's pawns get a TutorialCardPositiong, started with the same pawn
            // info.
            if(side == Side.LEFT)
            {
                pedina.AddComponent<TutorialCardPositiong>().OnStart(item);
            }

            // Cards join carte in list order, which is the order Estrai_CR later deals them.
            carte.Add(pedina);
        }

        if (side == Side.RIGHT) {
                carteDaPescare = 3;
          
        }
    }

    /// <summary>
    /// The four cards are appended after any pawns already in carte, always in the order FULMINE,
    /// FUOCO, GHIACCIO, TERRA.
    /// </summary>
    public void GetElements() {
        GameObject element0 = Instantiate(magicCard);
        element0.transform.SetParent(this.transform);
        SummonerScript summoner;
        if (side == Side.LEFT) {
            summoner = GameManager.Instance.leftSS;
        } else {
            summoner = GameManager.Instance.rightSS;
        }
        if (element0.GetComponent<MagicCard>()) {
            element0.GetComponent<MagicCard>().Initialize(summoner, Element.FULMINE, 0, side == Side.LEFT);
        }
        carte.Add(element0);

        GameObject element1 = Instantiate(magicCard);
        element1.transform.SetParent(this.transform);
        if (element1.GetComponent<MagicCard>()) {
            element1.GetComponent<MagicCard>().Initialize(summoner, Element.FUOCO, 0, side == Side.LEFT);
        }
        carte.Add(element1);

        GameObject element2 = Instantiate(magicCard);
        element2.transform.SetParent(this.transform);
        if (element2.GetComponent<MagicCard>()) {
            element2.GetComponent<MagicCard>().Initialize(summoner, Element.GHIACCIO, 0, side == Side.LEFT);
        }
        carte.Add(element2);

        GameObject element3 = Instantiate(magicCard);
        element3.transform.SetParent(this.transform);
        if (element3.GetComponent<MagicCard>()) {
            element3.GetComponent<MagicCard>().Initialize(summoner, Element.TERRA, 0, side == Side.LEFT);
        }
        carte.Add(element3);
    }

    public override IEnumerator Estrai_CR(int n) {
        // The passed count is replaced: 4 for the left side and 3 for the right, then capped by
        // free slots. For example, the right side with 2 free slots deals 2.
        n = 4;
        if (side == Side.RIGHT) {
            n = 3;
        }
        int carteEstratteCount = 0;
        List<Transform> carteEstratte = new List<Transform>();

        if (n > slotManager.slotAvailable()) {
            n = slotManager.slotAvailable();
        }

        // Index 0 is always taken, so cards leave in the order they were added, and the loop also
        // ends when carte is empty.
        while (carteEstratteCount < n && carte.Count > 0) {
            if (carte.Count == 0) {
                yield break;
            }

            int first = 0;

            carteEstratte.Add(carte[first].transform);
            carte.Remove(carte[first]);
            carteEstratteCount++;
        }

        slotManager.AssignSlots(carteEstratte);
        // Slots are assigned before activation, and the activation coroutine runs alongside the
        // half-second wait below.
        StartCoroutine(ActivateCards_CR(carteEstratte));
        yield return new WaitForSeconds(0.5f);
        if (side == Side.LEFT) {

            if(GameManager.Instance.turnoCorrente == 0)
            {
                Invoke("DiciDiPiazzareLePedine", 0.5f);
            }

        }

        // Right placement or right action calls posizionaDx, left placement calls posizionaSx, and
        // any other phase calls neither.
        if (GameManager.Instance.faseCorrente == Fase.posizionamentoDx || GameManager.Instance.faseCorrente == Fase.azioneDx) {
            ManagerFasePosizionamento.Instance.posizionaDx();
        } else if (GameManager.Instance.faseCorrente == Fase.posizionamentoSx) {
            ManagerFasePosizionamento.Instance.posizionaSx();
        }
    }

    public void  DiciDiPiazzareLePedine()
    {
        // The event attached to the dialogue finds the scene's TutorialManager_3 and starts its
        // dragging-hand hint.
        NotificationManager.Instance.ShowDialogue2(SmartLocalization.LanguageManager.Instance.GetTextValue("TUTORIAL_PARTE_1NEW_DIALOG_02"), Character.ALLEN_TALKING, Side.RIGHT, true, false, false, false).AddEvent(() => {
            FindObjectOfType<TutorialManager_3>().ManoCheDragga();
            
        });
    }

    void HideTap() {

        TutorialManager_2.Instance.manoCheFaTap.SetActive(false);
        EventTrigger card_0_event = slotManager.GetCarte()[0].gameObject.GetComponentInChildren<EventTrigger>();
        card_0_event.triggers.Remove(entryDown);

        NotificationManager.Instance.ShowTutorialMessage(SmartLocalization.LanguageManager.Instance.GetTextValue("TUTORIAL_PARTE_2_MESSAGE_04"), 0.5f, false);

    }
}
