/*
 * Shows the free-chest counter and countdown on the home screen, and opens the free-chest popup
 * once a chest is ready. The data comes from GameUtility.chest. The display is refreshed once on
 * enable and again whenever ChestUtility.ChestInfoUpdated fires. While the panel is enabled,
 * Timer_CR runs every second to redraw the countdown text. OnEnable and OnDisable add and remove
 * both the event handler and the repeating invoke, so neither keeps running while the panel is
 * disabled.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BoxFreeChest : MonoBehaviour
{
    public TextMeshProUGUI timerText;
    public TextMeshProUGUI numOfChest;
    public GameObject buttonReady;
    public GameObject buttonInProgres;
    public ChestAnimatePrefab chest3D;

    private PopupController popupController;

    private void Awake()
    {
        // Looked up once here; FreeChestPressed needs it to open the popup.
        popupController = FindObjectOfType<PopupController>();
    }

    void OnEnable()
    {
        InvokeRepeating("Timer_CR", 0f, 1f);
        ChestUtility.ChestInfoUpdated += SetFreeChest;
        // The timer and the event handler are set up before this check, so a panel enabled before
        // chest data exists still updates once ChestInfoUpdated fires.
        if (GameUtility.chest == null) return;
        SetFreeChest();

    }

    void OnDisable()
    {
        CancelInvoke("Timer_CR");
        ChestUtility.ChestInfoUpdated -= SetFreeChest;
    }

    private void SetFreeChest()
    {
        // The counter reads ready over maximum, e.g. 2 ready of 3 shows "2/3". Any ready chest
        // shows the ready button and shakes the 3D chest; with none, the in-progress button and a
        // closed chest are shown.
        numOfChest.text = string.Format("{0}/{1}", GameUtility.chest.freeChestReadyList.Count, GameUtility.chest.maxFreeChestAllowed);
        if (GameUtility.chest.freeChestReadyList.Count > 0)
        {
            buttonReady.SetActive(true);
            buttonInProgres.SetActive(false);
            chest3D.Shake();
        }
        else
        {
            buttonReady.SetActive(false);
            buttonInProgres.SetActive(true);
            chest3D.Close();
        }
    }

    public void FreeChestPressed()
    {
        if (GameUtility.chest.freeChestReadyList.Count > 0)
        {
            popupController.ShowOpenfreeChest();
        }
        else
        {
            NotificationManager.Instance.ShowMessageWithAnimation(SmartLocalization.LanguageManager.Instance.GetTextValue("NOTIFICATION_CHEST_NOT_AVAILABLE"));
        }
    }

    private void Timer_CR()
    {
        if(GameUtility.chest == null)
        {
            return;
        }

        // The countdown is drawn only while the latest free chest has a type, is not ready and has
        // non-negative seconds left. For example, 3725 seconds splits into 1 hour, 2 minutes and 5
        // seconds and shows "1h 02m 05s".
        if (GameUtility.chest.latestFreeChest.ctype != ChestType.NONE && GameUtility.chest.freeChestRemaningSeconds >= 0 && !GameUtility.chest.latestFreeChest.ready)
        {
            int seconds = GameUtility.chest.freeChestRemaningSeconds;
            int hours = seconds / 3600;
            int minutes = (seconds % 3600) / 60;
            int timeSeconds = (seconds % 60) % 60;
            timerText.text = string.Format("{0:0}h {1:00}m {2:00}s", hours, minutes, timeSeconds);
        }
        else
        {
            timerText.text = string.Empty;
            // In every other case the text is cleared, and the description appears only once the
            // ready list has reached the maximum allowed.
            if (GameUtility.chest.freeChestReadyList.Count >= GameUtility.chest.maxFreeChestAllowed)
            {
                timerText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("HOME_FREE_CHEST_DESCRIPTION");
            }
        }
    }
}
