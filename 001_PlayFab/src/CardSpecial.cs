/*
 * Lets the player fire a card's special ability by pressing and releasing on the card. A press
 * runs SpecialCanBeUsed, and if the card passes, it starts a delayed popup and makes the card glow
 * red. The st flag carries "release fires the special" between the press, exit, collision and
 * release handlers, and any of them can clear it. OnMouseUp also runs when GameManager raises
 * endTimeout, which OnEnable subscribes and OnDisable removes. A release or exit before the popup
 * appears stops the pending coroutine, so a short tap shows no popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using SmartLocalization;

public class CardSpecial : MonoBehaviour {

    /// <summary>
    /// When false, OnMouseUp still resets the glow and board colors, but it then returns before
    /// snapping the card to the grid or firing the special.
    /// </summary>
    public bool isActive;

    private bool popUpShown;
    private bool hooked = false; 
    private CardPedina card;
    private Vector3 mousePos;
    /// <summary>
    /// Seconds ShowPopUp waits before showing the ability popup.
    /// </summary>
    private float deltaTime = 0.5f;
    /// <summary>
    /// True while a release should fire the special. A blocked press, leaving the card, or a ray
    /// hitting a card or the left deck clears it.
    /// </summary>
    private bool st = false;

    private void Start()
    {
        card = GetComponent<CardPedina>();
    }

    public void OnEnable()
    {
        if (GameManager.Instance != null)
        {
            // The end of the timeout is handled like a release, so a press still in progress is
            // finished when time runs out.
            GameManager.Instance.endTimeout += OnMouseUp;
        }
    }

    public void OnDisable()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.endTimeout -= OnMouseUp;
        }
    }

    void OnMouseDown()
    {
        // While a blocking notification is on screen, presses are ignored.
        if (NotificationManager.Instance.isBlocking)
        {
            return;
        }

        if (!SpecialCanBeUsed())
        {
            if (card != null && card.pc != null)
            {
                // An orange glow and the highlighted walk start mark a card that can't use its
                // special right now.
                card.Glow(new Color(1f, 0.65f, 0f, 1f));
                card.pc.GetCurrentWP().illuminaStartWalk();
            }
            st = false;
            return;
        }

        mousePos = Input.mousePosition;
        StartCoroutine(ShowPopUp());
        st = true;
        card.Glow(Color.red);
    }

    void OnMouseDrag()
    {
    }

    void OnMouseUp()
    {
        if (NotificationManager.Instance.isBlocking)
        {
            return;
        }

        if (popUpShown)
        {
            popUpShown = false;
            ManagerUI.Instance.HideSuperTecnicaPopUp();
        }
        else
        {
            // The popup is not up yet, so this cancels the pending ShowPopUp and nothing appears.
            StopAllCoroutines();
        }

        if (card != null)
        {
            card.SpecialActionAvailableGlowCheck();
            BoardManager.Instance.resetColors();
        }

        if (!isActive)
        {
            return;
        }

        hooked = false;

        // Snaps the card back to the nearest grid slot.
        FindObjectOfType<GridLayout>().AddToNearest(transform);

        // Fires only if st survived the press, so a press that left the card or ended over a card
        // or the left deck does nothing.
        if (st)
        {
            st = false;
            card.Glow(Color.red);
            card.pc.SpecialAction();
            card.PrepareForSpecial();
        }

    }

    void Update()
    {
        if (hooked)
        {
            // Eases the card over 0.2 s toward the pointer at the near clip plane. Whatever the
            // pointer ray hits then sets the glow through Collision.
            transform.DOMove(Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane)), 0.2f);
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Debug.DrawRay(transform.position, ray.direction * 1000, Color.blue);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                Collision(hit.collider);
            }
        }
    }

    /// <summary>
    /// Over a card or the left deck, the card glows yellow and is disarmed. Over anything else, it
    /// glows red and is armed.
    /// </summary>
    public void Collision(Collider coll)
    {
        if (coll.tag == "card" || coll.tag == "leftDeck")
        {
            st = false;
            card.Glow(Color.yellow);
        }
        else
        {
            card.Glow(Color.red);
            st = true;
        }
    }

    void OnMouseExit()
    {
        if(st)
        {
            card.Glow(Color.yellow);
            st = false;
        }

        if (popUpShown)
        {
            popUpShown = false;
            ManagerUI.Instance.HideSuperTecnicaPopUp();
        }
        else
        {
            StopAllCoroutines();
        }

    }

    IEnumerator ShowPopUp()
    {
        yield return new WaitForSeconds(deltaTime);
        popUpShown = true;
        ManagerUI.Instance.ShowSuperTecnicaPopUp(card.pc.specialAbility);
    }

    /// <summary>
    /// Checks run in order. Missing references return false silently. Wrong phase, a cooldown not
    /// at 1 from MissingTime, or no target each show a localized message and return false. A
    /// hibernating card returns false without a message.
    /// </summary>
    private bool SpecialCanBeUsed()
    {
        if (GameManager.Instance == null || card == null || card.pc == null || card.pc.specialAbility == null || card.pc.currentStates == null)
        {
            return false;
        }

        if (GameManager.Instance.faseCorrente != Fase.posizionamentoSx)
        {
            NotificationManager.Instance.ShowMessageWithAnimation(LanguageManager.Instance.GetTextValue("MATCH_FASE_WAIT_YOUR_TURN"));
            return false;
        }
        else if (card.pc.specialAbility.MissingTime() != 1)
        {
            // The message is the localized wait text, the turns count, then the localized turns
            // word, joined with spaces.
            NotificationManager.Instance.ShowMessageWithAnimation(LanguageManager.Instance.GetTextValue("MATCH_FASE_WAIT") + " " + card.pc.specialAbility.MissintTurns() + " " + LanguageManager.Instance.GetTextValue("MATCH_TURNI"));
            return false;
        }
        else if (!card.pc.specialAbility.HasTarget())
        {
            NotificationManager.Instance.ShowMessageWithAnimation(LanguageManager.Instance.GetTextValue("MATCH_NO_TARGET"));
            return false;
        }
        else if (card.pc.currentStates.ContainsKey(State.HIBERNATE))
        {
            return false;
        }

        return true;
    }
}
