/*
 * Mouse input for a GUI magic card. A press records the pointer, and the drag only starts once the
 * pointer moves on a later frame; a press and release without movement opens the card's info
 * popup. While the card is dragged, it follows the pointer and raycasts each frame to find a
 * waypoint. On release over a waypoint the special is applied; otherwise the card goes back to the
 * nearest grid slot. A game timeout is handled as a release.
 */
using UnityEngine;
using DG.Tweening;

public class CardMagic_Activator : MonoBehaviour
{
    public bool isActive;
    bool popUpShown;
    private bool hooked = false;
    private CardMagic card;
    Vector3 mousePos;
    private float deltaTime = 0.5f;
    FMOD.Studio.EventInstance magicSound;
    float timePressed;
    float delay;
    Vector3 pos;
    void Start()
    {
        this.card = this.GetComponent<CardMagic>();
        this.magicSound = FMODUnity.RuntimeManager.CreateInstance("event:/GUI/card_magic");
        this.magicSound.setParameterValue("Magic", (float)card.info.element);

        this.card.Checks();
    }


    public void OnEnable()
    {
        if (GameManager.Instance != null)
        {


            // Subscribing endTimeout to OnMouseUp makes a turn timeout run the same release logic;
            // OnDisable removes it.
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




    /// <summary>
    /// Step 1 is set on the first drag frame with the pointer recorded; step 2 is set once the
    /// pointer has moved. OnMouseUp resets both.
    /// </summary>
    bool dragStep1 = false;
    bool dragStep2 = false;

    void OnMouseDrag()
    {
        if (dragStep2)
        {
            return;
        }
        if (!dragStep1)
        {
            dragStep1 = true;
            pos = Input.mousePosition;
            return;
        }

        if (!dragStep2)
        {
            if (pos == Input.mousePosition)
            {
                return;
            }
            dragStep2 = true;
        }

        // These refusals come after step 2 is set, so the press no longer counts as a click for
        // the popup.
        if (NotificationManager.Instance.isBlocking)
        {
            return;
        }
        if (!SpecialCanBeUsed())
        {
            return;
        }


        BoardManager.Instance.ActivateMagicDragZone();
        timePressed = Time.time;
        GameManager.Instance.dragging = this.transform;
        hooked = true;
        // The card leaves the grid layout while dragged; OnMouseUp puts it back with AddToNearest
        // unless the special fires.
        FindObjectOfType<GridLayout>().RemoveItem(this.transform);
        this.card.slotManager.CardCheck();
    }

    void Update()
    {
        if (this.hooked)
        {
            if (Time.time - timePressed > delay)
            {

                BoardManager.Instance.IlluminaFiltroElemento(card.info.element, card.summoner);
            }

            this.transform.DOMove(Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane)), 0.2f);

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Debug.DrawRay(this.transform.position, ray.direction * 1000, Color.blue);
            RaycastHit hit;
            // Only the nearest hit is checked. A waypoint sets overWayPoint, a "NoDrag" tag clears
            // it, and any other collider leaves the last value in place.
            if (Physics.Raycast(ray, out hit))
            {
                this.Collision(hit.collider);
            }
        }
    }
    bool overWayPoint = false;
    public void Collision(Collider coll)
    {
        if (coll.GetComponent<WayPointScript>() != null)
        {

            overWayPoint = true;
            card.Glow(Color.yellow);
        }
        if (coll.tag == "NoDrag")
        {
            overWayPoint = false;
            card.Glow(Color.green);
        }
    }



    void OnMouseUp()
    {
        if (!dragStep2 && dragStep1)
        {
            PopupCarteMagia.Instance.ShowPopup(card.info);
        }
        dragStep1 = false;
        dragStep2 = false;
        GameManager.Instance.dragging = null;
        BoardManager.Instance.DeactivateMagicNoDragZone();
        if (NotificationManager.Instance.isBlocking)
        {
            return;
        }

        this.hooked = false;

        // A release over a waypoint applies the special and glows the card red; the card is then
        // left to ExecuteSpecialAction.
        if (this.overWayPoint)
        {

            this.overWayPoint = false;
            this.card.ApplySpecial();
            this.magicSound.start();
            this.card.Glow(Color.red);
        }
        else
        {
            FindObjectOfType<GridLayout>().AddToNearest(this.transform);
        }


        BoardManager.Instance.resetColors(true);
        BoardManager.Instance.NascondiFiltroStart();
        this.card.slotManager.CardCheck();

    }

    private bool SpecialCanBeUsed()
    {
        // The phase is checked before the target, and each failure shows its own localized
        // message.
        if (GameManager.Instance.faseCorrente != Fase.posizionamentoSx)
        {
            NotificationManager.Instance.ShowMessageWithAnimation(SmartLocalization.LanguageManager.Instance.GetTextValue("MATCH_FASE_WAIT_YOUR_TURN"));
            return false;
        }
        if (!card.CanUseSpecial())
        {
            NotificationManager.Instance.ShowMessageWithAnimation(SmartLocalization.LanguageManager.Instance.GetTextValue("MATCH_NO_TARGET"));
            return false;
        }
        return true;

    }
}
