/*
 * Map button that opens the deck scene and shows a notification while DeckManager reports an
 * update; it subscribes to DeckManager.NotificationUpdate only while enabled.
 */
using UnityEngine;

public class ButtonMapDeck : MonoBehaviour
{

    public GameObject notification;


    private void OnEnable()
    {
        DeckManager.NotificationUpdate += NotificationUpdate;
        // Refreshes at once so the badge is right without waiting for the next event.
        NotificationUpdate();
    }

 
    private void OnDisable()
    {
        DeckManager.NotificationUpdate -= NotificationUpdate;
    }


    void NotificationUpdate()
    {
        DisableNotification();
        if (DeckManager.Instance == null)
            return;
        if (DeckManager.Instance.updateAvailable)
        {
            EnableNotification();
        }
    }

    public void ButtonDeckPressed()
    {

        ScenesManager.Instance.LoadlLevelWithAnimation ("Deck_Scene");
    }


    public void DisableNotification()
    {
        notification.SetActive(false);
    }

    public void EnableNotification()
    {
        notification.SetActive(true);
    }
}
