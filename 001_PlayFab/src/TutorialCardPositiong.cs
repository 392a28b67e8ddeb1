/*
 * Gives a tutorial card a fixed target waypoint on the board, chosen by the piece's breed, and
 * drives the drag hint around it. OnStart must run before WPCoord is read or the mouse handlers
 * use coordinate. TutorialManager_3 reads WPCoord to aim its drag hand. Pressing the card hides
 * that hand and marks the target as starter, and releasing clears all starters and restarts the
 * hand.
 */
using UnityEngine;

public class TutorialCardPositiong : MonoBehaviour
{
    Coordinate coordinate;
    public Vector3 WPCoord;
    void Update()
    {
        // Removes only this component, not the card, as soon as the card has no CardPositioning.
        if(GetComponent<CardPositioning>() == null)
        {
            Destroy(this);
        }
    }

    public void OnStart(PedinaInfo pi)
    {
        

        // A breed outside these four leaves coordinate unassigned, so getWP then receives its
        // default value.
        if(pi.breed == Breed.DENEB)
        {
            coordinate = new Coordinate(0, 1);
        }
        else if(pi.breed == Breed.GOLEM)
        {
            coordinate = new Coordinate(3, 0);
        }
        else if(pi.breed == Breed.KORN)
        {
            coordinate = new Coordinate(1, 0);
        }
        else if (pi.breed == Breed.DOMINATORE)
        {
            coordinate = new Coordinate(2, 1);
        }

        WPCoord = BoardManager.Instance.getWP(coordinate).transform.position;
    }

    private void OnMouseDown()
    {
        if (NotificationManager.Instance.isBlocking)
            return;

        FindObjectOfType<TutorialManager_3>().ManoCheDraggaHide();

        BoardManager.Instance.RimuoviTuttiStarter();
        WayPointScript wp = BoardManager.Instance.getWP(coordinate);
        wp.makeStarter();
        BoardManager.Instance.IlluminaFiltroStartSoft();
    }

    private void OnMouseUp()
    {
        if (NotificationManager.Instance.isBlocking)
            return;

        FindObjectOfType<TutorialManager_3>().ManoCheDragga();

        BoardManager.Instance.RimuoviTuttiStarter();
    }
}
