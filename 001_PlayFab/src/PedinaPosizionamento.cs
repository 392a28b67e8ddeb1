/*
 * Lets the player drag a board unit between waypoints, either onto a free cell or into a swap with
 * an ally on the same side. The dragged object is a child of the unit. StartDrag detaches it,
 * OnDrag makes it follow the pointer, and each time its collider enters a waypoint OnTriggerEnter
 * tweens the parent unit there. EndDrag, which the game's timeout event also calls, reattaches the
 * object and snaps it back onto the unit. Two modes gate moves: active allows placement on starter
 * cells, and dragPhase keeps moves inside the row fixed by enableDrag. Both modes share the
 * minX..maxX column range that GetDragBound computes.
 */
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PedinaPosizionamento : MonoBehaviour
{
    /// <summary>
    /// Start looks this up on the parent, so it replaces any value assigned in the Inspector.
    /// </summary>
    public PedinaCommon pedina;
    public bool dragging = false;
    public bool active = false;
    /// <summary>
    /// Set by enableDrag and cleared by disableDrag; while it is set, moves are accepted only in
    /// the row of referenceWP.
    /// </summary>
    public bool dragPhase = false;
    public int maxX = 3;    
    private Camera myCamera;
    private List<Coordinate> path;
    private List<Coordinate> attackPath;
    /// <summary>
    /// Cell the unit held before its latest move; Switch sends the swapped ally to this cell.
    /// </summary>
    public WayPointScript lastWP;
    private WayPointScript switchWP;
    /// <summary>
    /// Captured once in enableDrag; its y is the only row that dragPhase accepts for the rest of
    /// the phase.
    /// </summary>
    private WayPointScript referenceWP;
    private float deltaNonCiVedoUnaMazzaIlDitoCopreTutto;
    /// <summary>
    /// Original parent, which EndDrag restores after StartDrag has detached this object.
    /// </summary>
    private Transform myParent;
    private Vector3 velocity = Vector3.zero;
    private Vector3 target;
    private Vector3 mousePosition;    
    private List<DragParticleScript> listOfManaParticles;

    /// <summary>
    /// With maxX, the inclusive range of columns a move may target in the unit's row.
    /// </summary>
    public int minX;

    private void Start()
    {
        myCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        path = new List<Coordinate>();
        target = transform.parent.position;
        myParent = transform.parent;
        listOfManaParticles = new List<DragParticleScript>();
        pedina = transform.parent.gameObject.GetComponent<PedinaCommon>();
    }

    /// <summary>
    /// Registers EndDrag on the game's timeout event so a drag still in progress is ended when the
    /// timer runs out; outside a match (a unit shown in a popup) there is none.
    /// </summary>
    public void OnEnable()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.endTimeout += EndDrag;
        }
    }

    public void OnDisable()
    {
        //If we suddenly go back from the battlescene before the battle has finished we will have a nullreference
        if (GameManager.Instance != null)
        {
            GameManager.Instance.endTimeout -= EndDrag;
        }
    }

    public void enableDrag()
    {
        referenceWP = pedina.GetCurrentWP();
        target = transform.position;
        lastWP = pedina.GetCurrentWP();
        // An immobilized or hibernating unit keeps dragPhase false, so StartDrag does nothing for
        // it unless active is also set.
        if (!pedina.currentStates.ContainsKey(State.IMMOBILIZED) && !pedina.currentStates.ContainsKey(State.HIBERNATE))
        {
            dragPhase = true;
            GetDragBound();
        }
    }

    public void enable()
    {
        active = true;
    }
    public void disable()
    {
        active = false;
    }

    public void disableDrag()
    {
        dragPhase = false;
    }

    public bool isActive()
    {
        return active;
    }

    /// <summary>
    /// Scans outward from the unit's column in both directions and stops at the first enemy. Free
    /// cells and allied cells both widen the range. Example: unit at x=3 with an enemy at x=1: i=2
    /// gives minX=2, and i=1 breaks, so minX stays 2.
    /// </summary>
    public void GetDragBound()
    {
        //we need to know the row we are in ( for the dragPhase mechanic that limit the drag in the same row )
        int row = pedina.GetCurrentWP().coordinate.y;

        //the high bound of the row...
        minX = pedina.GetCurrentWP().coordinate.x;
        maxX = pedina.GetCurrentWP().coordinate.x;
        for (int i = pedina.GetCurrentWP().coordinate.x - 1; i >= 0; i--)
        {
            WayPointScript currentWP = BoardManager.Instance.getWP(new Coordinate(i, row));
            
            //if i had touch an enemy character, i stop here
            if(currentWP.checkCharacter() && currentWP.getCharacter().side != pedina.side)
            {
                break;
            }
            minX = i;
        }

        //the low bound of the row...
        maxX = pedina.GetCurrentWP().coordinate.x;
        // The rightward scan is bounded by BoardManager.Instance.righe; without an enemy, maxX
        // ends at righe - 1.
        for (int i = pedina.GetCurrentWP().coordinate.x + 1; i < BoardManager.Instance.righe; i++)
        {
            WayPointScript currentWP = BoardManager.Instance.getWP(new Coordinate(i, row));
            if (currentWP.checkCharacter() && currentWP.getCharacter().side != pedina.side)
            {
                break;
            }
            maxX = i;
        }
    }

    public void StartDrag()
    {
        // With neither mode on, dragging stays false, so OnDrag and OnTriggerEnter ignore all
        // input.
        if (!active && !dragPhase)
            return;
        // No drag starts while special actions are in use.
        if(GameManager.Instance.usingSpecials == true)
        {
            return;
        }
        dragging = true;
        // Detaching lets this object move freely in world space while the parent stays on its cell
        // until a waypoint is accepted.
        transform.SetParent(null);
        lastWP = pedina.GetCurrentWP();
        // The bounds come from the cell where the drag starts and are not recomputed as the unit
        // moves during the drag.
        GetDragBound();
    }

    /// <summary>
    /// Projects a screen point onto the horizontal plane at height z (world y), not onto a plane
    /// along the z axis.
    /// </summary>
    public Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        Plane xy = new Plane(Vector3.up, new Vector3(0, z, 0));
        float distance;
        xy.Raycast(ray, out distance);
        return ray.GetPoint(distance);
    }

    public void OnDrag()
    {
        if (!dragging)
            return;
        mousePosition = GetWorldPositionOnPlane(Input.mousePosition, 0);       
        // Only a debug visual; it has no effect on play.
        Debug.DrawLine(transform.position, Camera.main.transform.position, Color.red, 0.5f, true);

        if (active || dragPhase)
            transform.position = mousePosition;
    }

    public void EndDrag()
    {
        // EndDrag can also come from the timeout when no drag is running, so highlights are reset
        // only after a real drag.
        if (dragging)
        {
            BoardManager.Instance.resetColors();
        }

        // Zeroing the local position puts the object back onto the parent, which has already been
        // tweened to the last accepted waypoint.
        transform.SetParent(myParent);
        dragging = false;

        if (active)
            transform.localPosition = Vector3.zero;
        if (dragPhase)
            transform.localPosition = Vector3.zero;

        SelectionManager.Instance.unselect();
        // Runs after every EndDrag, the timeout call included, whether or not the unit moved.
        GameManager.Instance.SendUpdatePedineInCampoToOpponent(false);
    }

    
    /// <summary>
    /// Reacts to the dragged collider entering a waypoint and decides, by mode, whether the unit
    /// moves there, swaps with an ally, or stays.
    /// </summary>
    private void OnTriggerEnter(Collider coll)
    {
        if (!dragging)
            return;

        if (coll.GetComponent<WayPointScript>() == null)
            return;
        WayPointScript wayPointScript = coll.GetComponent<WayPointScript>();
        if (active)
        {
            // In active mode, only the starter cells for this unit's side and info are considered.
            if (wayPointScript.isStarter(pedina.side,pedina.info) )
            {
                if (!wayPointScript.checkCharacter())
                {                    
                    // Only the column is checked here, so the row of the target cell is not
                    // restricted in active mode.
                    if (wayPointScript.coordinate.x < minX || wayPointScript.coordinate.x > maxX)
                    {
                        //the drag position is over the limits, no activation is done
                        return;
                    }
                    // The unit may have no cell yet, for example on first placement, so there may
                    // be nothing to clear.
                    if (pedina.GetCurrentWP())
                        pedina.GetCurrentWP().removeCharacter();
                    pedina.SetCurrentWP(wayPointScript);
                    pedina.GetCurrentWP().setCharacter(pedina);
                    target = coll.transform.position;                    
                    // The parent unit glides there over 0.2 s while the dragged child keeps
                    // following the pointer.
                    myParent.transform.DOMove(target, 0.2f);
                    lastWP = pedina.GetCurrentWP();
                }

                else if (wayPointScript.getCharacter() != pedina)
                {
                    if (wayPointScript.getCharacter().side == pedina.side)
                    {
                        // An ally can be swapped only if it can move itself: not immobilized, not
                        // hibernating, and with its own active flag set.
                        bool check = (!wayPointScript.getCharacter().currentStates.ContainsKey(State.IMMOBILIZED) && !wayPointScript.getCharacter().currentStates.ContainsKey(State.HIBERNATE) && wayPointScript.getCharacter().scriptPosizionamento.active);
                        if (check)
                        {
                            if (wayPointScript.coordinate.x < minX || wayPointScript.coordinate.x > maxX)
                            {
                                //the drag position is over the limits, no switch is done
                                return;
                            }
                            Switch(coll);
                        }
                    }
                        
                }
                // Highlights are refreshed for any starter cell entered, even when no move
                // happened, such as on an enemy cell.
                BoardManager.Instance.resetColors();
                BoardManager.Instance.illuminaPath(pedina);
            }
        }
        else if (dragPhase)
        {
            // Example: with referenceWP at y=2 and bounds 1..4, a cell at (3,2) passes, while
            // (3,1) or (5,2) is ignored.
            if (wayPointScript.coordinate.x < minX || wayPointScript.coordinate.x > maxX || wayPointScript.coordinate.y != referenceWP.coordinate.y)
            {
                //the drag position is over the limits or out of the row, no activation or switch is done
                return;
            }
            if (!wayPointScript.checkCharacter())
            {
                pedina.GetCurrentWP().removeCharacter();
                pedina.SetCurrentWP(wayPointScript);
                pedina.GetCurrentWP().setCharacter(pedina);
                target = coll.transform.position;
                myParent.transform.DOMove(target, 0.2f);
                switchWP = null;
                lastWP = pedina.GetCurrentWP();
            }

            else if (wayPointScript.getCharacter() != pedina)
            {
                // In dragPhase, unlike active mode, a swap does not need the ally's active flag.
                if (wayPointScript.getCharacter().side == pedina.side)
                {
                    //gestione switch in drag phase
                    if (!wayPointScript.getCharacter().currentStates.ContainsKey(State.IMMOBILIZED) && !wayPointScript.getCharacter().currentStates.ContainsKey(State.HIBERNATE))
                    {                        
                        Switch(coll);
                    }
                }

            }
            BoardManager.Instance.resetColors();
            BoardManager.Instance.illuminaPath(pedina);
        }
    }

    PedinaCommon switchCharacter;
    /// <summary>
    /// Swaps this unit with the ally on the touched cell. Example: unit A on lastWP (2,0) touches
    /// ally B on (3,0): B moves to (2,0), A moves to (3,0), and A's lastWP becomes (3,0). The old
    /// cell is not cleared with removeCharacter because B is set onto it instead. B's own lastWP is
    /// updated so that its later moves start from its new cell.
    /// </summary>
    public void Switch(Collider coll)
    {
        switchWP = coll.GetComponent<WayPointScript>();
        switchCharacter = switchWP.getCharacter();
        switchCharacter.scriptPosizionamento.lastWP = lastWP;
        switchCharacter.SetCurrentWP(lastWP);
        switchCharacter.GetCurrentWP().setCharacter(switchCharacter);
        switchCharacter.transform.DOMove(switchCharacter.GetCurrentWP().transform.position, 0.2f);
        target = coll.transform.position;
        myParent.transform.DOMove(target, 0.2f);
        pedina.SetCurrentWP(switchWP);
        pedina.GetCurrentWP().setCharacter(pedina);
        lastWP = switchWP;
        switchWP = null;
    }
}
