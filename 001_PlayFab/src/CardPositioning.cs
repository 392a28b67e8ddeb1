/*
 * Handles drag and drop of a hand card onto the board. A press checks that dragging is allowed,
 * marks the card as dragged and removes it from the grid. While hooked, Update moves the card
 * toward the cursor and raycasts; a new hit goes to Collision, which selects a starting waypoint
 * and highlights the path. A release, or GameManager's endTimeout, puts the card back in the grid
 * and calls EndDrag. EndDrag summons the piece when a cell is selected and mana is enough, and
 * shows the info popup when no cell is selected. After a summon, this component removes itself.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class CardPositioning : MonoBehaviour {
    private bool hooked;
    private CardPedina card;
    private WayPointScript currentWP;

    private List<Direction> direction;
    private int attackCoordinatesOffset;
    private List<Vector2> path;

    private void Start()
    {
        card = GetComponent<CardPedina>();
        path = new List<Vector2>();
        // The walk path and attack offset depend only on the card's category, so they are fetched
        // once here.
        direction = ClassPath.Instance.GetWalkPath(card.info.category);
        attackCoordinatesOffset = ClassPath.Instance.GetAttackPath(card.info.category);
    }

    public void OnEnable()
    {
        if (GameManager.Instance != null)
        {
            // A timeout ends a drag the same way a mouse release does. The handler is removed on
            // disable so a disabled or removed component isn't called.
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
        if (NotificationManager.Instance.isBlocking)
            return;

        if (!IsDraggable())
            return;

        GameManager.Instance.dragging = transform;
        hooked = true;
        card.ShowLevel();

        FindObjectOfType<GridLayout>().RemoveItem(transform);
    }

    void OnMouseUp()
    {
        // Dragging is cleared and the level hidden even when nothing was hooked, for example when
        // endTimeout fires with no drag.
        GameManager.Instance.dragging = null;

        card.HideLevel();
        if (!hooked)
            return;

        hooked = false;

        // The card goes back into the grid, and EndDrag then summons if the drop is valid; a
        // blocking notification only cancels the drop.
        FindObjectOfType<GridLayout>().AddToNearest(transform);

        if (NotificationManager.Instance.isBlocking)
            return;

        EndDrag();
    }

    void Update()
    {
        if (hooked)
        {

            // The cursor is projected onto the near clip plane. A new 0.2 s tween starts every
            // frame, which smooths the card's follow.
            transform.DOMove(Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.nearClipPlane)), .2f);

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Debug.DrawRay(transform.position, ray.direction * 1000, Color.blue);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {
                // Collision runs only when the hit differs from the current waypoint's collider,
                // or when no waypoint is selected yet.
                if ((currentWP != null && hit.collider != currentWP.GetComponent<Collider>()) || currentWP == null)
                {
                    Collision(hit.collider);
                }
            }
        }
    }

    public void Collision(Collider coll)
    {

        // Only a free left-side starter cell for this unit selects a waypoint. Occupied cells and
        // other colliders keep the last valid selection, and a "NoDrag" collider clears it.
        if (coll.GetComponent<WayPointScript>() != null && coll.GetComponent<WayPointScript>().isStarter(Side.LEFT, card.info))
        {
            if (!coll.GetComponent<WayPointScript>().checkCharacter())
            {
                currentWP = coll.gameObject.GetComponent<WayPointScript>(); ;
                BoardManager.Instance.resetColors();

                BoardManager.Instance.illuminaPath(attackCoordinatesOffset, direction, currentWP, card.info.element, card.info.currentAttackPoint, Side.LEFT);

                BoardManager.Instance.IlluminaFiltroStartSoft();
                BoardManager.Instance.IlluminaZonaDiDrop(currentWP);
            }
        }
        else if (coll.tag == "NoDrag")
        {
            BoardManager.Instance.resetColors();
            BoardManager.Instance.IlluminaFiltroStartSoft();
            currentWP = null;
        }
    }

    public void EndDrag()
    {
        BoardManager.Instance.NascondiFiltroStart();

        // Mana is checked again at drop time. Destroy(this) removes only this component, so the
        // card can't be dragged again.
        if (currentWP != null && card.info.manaCost <= card.summoner.GetMana())
        { //se ha un waypoint e istanzio pedina e se il mio mana >= manaCost carta

            CreatePedina();
            card.summoner.indicatorsManager.DecreaseMana();

            GameManager.Instance.SendUpdatePedineInCampoToOpponent();

            Destroy(this);

        }
        // Released without reaching a cell: a tap, which shows the unit's info.
        else if (currentWP == null)
            PopupPedina.Instance.ShowPopup(card.info);
        // This cleanup runs on every path, including a selected cell with too little mana, where
        // nothing is summoned and no popup appears.
        BoardManager.Instance.resetColors();
        RuotaScript.Instance.HideRuota();
    }

    private void CreatePedina()
    {

        // The prefab variant is picked by the GameManager LOD index.
        GameObject pedina = Instantiate(card.info.pedina[GameManager.Instance.GetLODIndex()]);

        pedina.name = "Pedina_" + card.info.nome + "(Amica)";

        if (card.info.breed != Breed.RAVEN)
        {
            pedina.AddComponent<PedinaCommon>();
        }
        else
        {
            pedina.AddComponent<RavenIntegration>();
        }

        pedina.GetComponent<PedinaCommon>().Initialization(card.info, currentWP, Side.LEFT, card);


    }

    /// <summary>
    /// Intersects the screen ray with a plane whose normal is the normalized camera position and
    /// which passes through (-1, -1, -1).
    /// </summary>
    public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        Vector3 normal = Camera.main.transform.position;
        normal.Normalize();
        Plane plane = new Plane(normal, Vector3.one * -1);
        float planeDist;
        plane.Raycast(ray, out planeDist);
        return ray.GetPoint(planeDist);
    }

    bool IsDraggable()
    {
        // Checked in order: mana, then phase, then active specials. Each failure shows a localized
        // message, and the last two show the same one.
        if (card.info.manaCost > card.summoner.GetMana())
        {
            NotificationManager.Instance.ShowMessageWithAnimation(SmartLocalization.LanguageManager.Instance.GetTextValue("MATCH_NO_MANA"));
            return false;
        }
        else if (GameManager.Instance.faseCorrente != Fase.posizionamentoSx)
        {
            NotificationManager.Instance.ShowMessageWithAnimation(SmartLocalization.LanguageManager.Instance.GetTextValue("MATCH_FASE_WAIT_YOUR_TURN"));
            return false;
        }
        else if (GameManager.Instance.usingSpecials)
        {
            NotificationManager.Instance.ShowMessageWithAnimation(SmartLocalization.LanguageManager.Instance.GetTextValue("MATCH_FASE_WAIT_YOUR_TURN"));
            return false;
        }

        return true;
    }
}
