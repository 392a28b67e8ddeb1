/*
 * Lets the player drag a card out of its hand layout and drop it on a board waypoint to fire its
 * special ability; a press and release without moving opens the card's info popup instead.
 * OnMouseDrag starts the drag once the pointer has moved and the special is usable. Update then
 * moves the card with the pointer and raycasts into the board, and Collision records in st whether
 * it is over a waypoint. OnMouseUp, also called when GameManager's endTimeout fires, clears the
 * drag, puts the card back into the layout, and fires the special only if st is set and the card
 * is active.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;

//This class gives capability to activate CardUnit gameObject
public class CardUnit_Activator : MonoBehaviour
{
    /// <summary>
    /// Gate checked in OnMouseUp: when false, a release never fires the special, even over a
    /// waypoint.
    /// </summary>
    public bool isActive;
    private float deltaTime = 0.5f;

    private bool popUpShown;
    private bool hooked;

    /// <summary>
    /// Cached in Start; the mouse and timeout handlers below read it through card.pc and
    /// card.slotManager.
    /// </summary>
    private CardUnit card;
    private Vector3 mousePos;
    private float timePressed, delay;
    private Vector3 pos;
    /// <summary>
    /// dragStep1 is set on the first drag frame and dragStep2 once the pointer has moved since
    /// then; both are cleared only in OnMouseUp.
    /// </summary>
    private bool dragStep1, dragStep2;
    /// <summary>
    /// True while the last raycast hit a waypoint collider; OnMouseUp reads it to decide whether to
    /// fire the special.
    /// </summary>
    private bool st;

    private void Start()
    {
        card = GetComponent<CardUnit>();
        card.slotManager.CardCheck();
    }

    public void OnEnable()
    {
        if (GameManager.Instance != null)
        {
            // Subscribed here and removed in OnDisable, so a timeout forces a release on enabled
            // cards only.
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

    private void OnMouseDrag()
    {
        // Once the drag has started, or has been refused, later drag frames do nothing until the
        // release clears the flags.
        if (dragStep2) return;
        if (!dragStep1)
        {
            dragStep1 = true;
            // The first drag frame only records the pointer position. For example, pressing and
            // holding still keeps returning at the next check, so a release counts as a click.
            pos = Input.mousePosition;
            return;
        }
        if (!dragStep2)
        {
            if (pos == Input.mousePosition) return;
            else dragStep2 = true;
        }
        // These checks run once, on the frame the drag starts. If they fail, dragStep2 is already
        // set, so the drag is not retried before release.
        if (NotificationManager.Instance.isBlocking)
            return;

        if (!SpecialCanBeUsed()) return;


        BoardManager.Instance.ActivateMagicDragZone();
        timePressed = Time.time;

        GameManager.Instance.dragging = transform;
        hooked = true;

        // The card leaves the layout while dragged. OnMouseUp puts it back with AddToNearest.
        FindObjectOfType<GridLayout>().RemoveItem(transform);
        card.slotManager.CardCheck();
    }

    private void OnMouseUp()
    {
        // A press that never moved the pointer is a click and shows the info popup.
        if (!dragStep2 && dragStep1)
        {
            PopupPedina.Instance.ShowPopup(card.info);
        }
        // Drag state, hook and board highlights are reset, and the card is back in the layout,
        // before the blocking check so they never stay set after a release.
        dragStep1 = false;
        dragStep2 = false;
        BoardManager.Instance.DeactivateMagicNoDragZone();
        BoardManager.Instance.resetColors(true);
        GameManager.Instance.dragging = null;
        BoardManager.Instance.NascondiFiltroStart();
        hooked = false;

        FindObjectOfType<GridLayout>().AddToNearest(transform);

        // The remaining steps, the glow refresh and the special, are skipped while a blocking
        // notification is shown.
        if (NotificationManager.Instance.isBlocking)
            return;
        if (card != null)
        {
            card.SpecialActionAvailableGlowCheck();
            BoardManager.Instance.resetColors(true);
        }
        // Cards that are not active stop here, so they cannot fire their special.
        if (!isActive)
            return;

        // Released over a waypoint: the special fires and the card is prepared for its next use.
        if (st)
        {//finisce in tile di magie
            st = false;
            card.Glow(Color.red);
            card.pc.SpecialAction();
            card.PrepareForSpecial();
            //reset special
        }
        card.slotManager.CardCheck();
    }

    private void Update()
    {
        if (hooked)
        {
            // The current waypoint is highlighted only after delay seconds have passed since the
            // drag began.
            if (Time.time - timePressed > delay)
            {
                BoardManager.Instance.IlluminaCasella(card.pc.GetCurrentWP());
            }
            // Each frame starts a 0.2 s tween toward the pointer, projected at the camera's near
            // clip plane, so the card trails the pointer smoothly.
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
    /// A waypoint hit turns st on with a red glow. A collider tagged NoDrag turns it off with a
    /// yellow glow. Other colliders leave st unchanged.
    /// </summary>
    public void Collision(Collider coll)
    {
        if (coll.GetComponent<WayPointScript>() != null)
        {
            st = true;
            card.Glow(Color.red);
        }
        if (coll.tag=="NoDrag")
        {
            st = false;
            card.Glow(Color.yellow);
        }
    }

    private void OnMouseExit()
    {
        // Leaving the card clears a pending drop on a waypoint and restores the yellow glow.
        if (st)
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
            // If the popup is not yet shown, stopping coroutines cancels a pending ShowPopUp
            // before it appears.
            StopAllCoroutines();

        }
    }

    private IEnumerator ShowPopUp()
    {
        // Waits deltaTime (0.5 s) before showing the popup.
        yield return new WaitForSeconds(deltaTime);
        popUpShown = true;
        ManagerUI.Instance.ShowSuperTecnicaPopUp(card.pc.specialAbility);
    }

    /// <summary>
    /// Returns true only in phase posizionamentoSx, when MissingTime() is 1, a target exists, and
    /// the unit is not hibernating. Each other failure except hibernation shows a localized
    /// message. Missing references return false silently.
    /// </summary>
    private bool SpecialCanBeUsed()
    {
        if (GameManager.Instance == null || card == null || card.pc == null || card.pc.specialAbility == null || card.pc.currentStates == null)
            return false;

        if (GameManager.Instance.faseCorrente != Fase.posizionamentoSx)
            NotificationManager.Instance.ShowMessageWithAnimation(LanguageManager.Instance.GetTextValue("MATCH_FASE_WAIT_YOUR_TURN"));
        else if (card.pc.specialAbility.MissingTime() != 1)
            NotificationManager.Instance.ShowMessageWithAnimation(LanguageManager.Instance.GetTextValue("MATCH_FASE_WAIT") + " " + card.pc.specialAbility.MissintTurns() + " " + LanguageManager.Instance.GetTextValue("MATCH_TURNI"));
        else if (!card.pc.specialAbility.HasTarget())
            NotificationManager.Instance.ShowMessageWithAnimation(LanguageManager.Instance.GetTextValue("MATCH_NO_TARGET"));
        else if (card.pc.currentStates.ContainsKey(State.HIBERNATE))
            return false;
        else return true;

        return false;
    }
}
