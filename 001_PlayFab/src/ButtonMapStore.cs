/*
 * Map store button that opens the store after training ends and shows a notification when
 * GameUtility.chest reports an update; it listens to ChestUtility.ChestInfoUpdated while enabled
 * and rechecks on enable and on EnableButton.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonMapStore : MonoBehaviour
{
    public GameObject notification;
    public Image icon;


    private void OnEnable()
    {
        ChestUtility.ChestInfoUpdated += NotificationUpdate;
        NotificationUpdate();
    }


    private void OnDisable()
    {
        ChestUtility.ChestInfoUpdated -= NotificationUpdate;
    }


    void NotificationUpdate()
    {
        // The badge is hidden first, so each early return below leaves it off: no MatchManager, or
        // training not finished.
        DisableNotification();
        if (MatchManager.Instance == null)
            return;
        if (!MatchManager.Instance.trainingInfo.end)
            return;
        if (GameUtility.chest.updateAvailable)
        {
            EnableNotification();
        }
    }



    public void EnableButton()
    {
        GetComponent<Button>().interactable = true;
        icon.gameObject.SetActive(true);
        NotificationUpdate();
    }

    public void DisableButton()
    {
        GetComponent<Button>().interactable = false;
        icon.gameObject.SetActive(false);
        DisableNotification();
    }

    public void ButtonStorePressed()
    {

        if (MatchManager.Instance.trainingInfo.end)
        {
            // Loads the store with a plain scene change, not the animated or overlay loads used by
            // the other map buttons.
            ScenesManager.Instance.LoadlLevel("Store_Scene",string.Empty);
        }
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
