/*
 * Shows a chest popup: its name, model, arena and a summary of its contents. It also offers either
 * an open button with the unlock time or a speed-up button priced in hard currency.
 * SetChestConsumable fills the fields and starts UpdatePopupInfo once per second; each tick
 * recomputes the time left from the chest's stored start timestamp and refreshes price and timer
 * through SetCost. Buying, opening and closing all end in CloseButtonPressed, which stops the
 * tick, hides the canvas and tells the popup controller if a chest was started or sped up here.
 */
using UnityEngine;
using System;
using TMPro;
using UnityEngine.UI;

public class PopupStoreSpeedUp : MonoBehaviour {
    public Sprite softMoneySprite;
    public Sprite hardMoneySprite;

    public TextMeshProUGUI chestName;
    public ChestAnimatePrefab chest3D;
    public Image chestBackImage;
    public TextMeshProUGUI textArena;
    public TextMeshProUGUI[] stripeDescription;

    public Image costCurrency;
    public TextMeshProUGUI costValue;
    public TextMeshProUGUI timeOpen;

    public TextMeshProUGUI textTimer;

    public GameObject buttonSpeedUp;
    public GameObject buttonOpen;
    public GameObject backButton;

    public PopupController popupController;

    public GameObject canvas;

    /// <summary>
    /// The chest on display; null while the popup is closed, which turns the repeating tick into a
    /// no-op.
    /// </summary>
    private StoredChestInfo storedChestInfo;
    private ChestElement chestInfo;

    /// <summary>
    /// Seconds left on a running timer, refreshed each tick; zero until the first tick.
    /// </summary>
    private int remaningSeconds;

    /// <summary>
    /// Set when a non-training chest was started or sped up here, so that closing notifies
    /// popupController once.
    /// </summary>
    private bool thereIsAnOpenedChest;

    /// <summary>
    /// Clears every text and button first so nothing from the previous chest remains, then fills
    /// the popup for this chest; OpenButtonPressed calls it again on an open popup.
    /// </summary>
    public void SetChestConsumable(StoredChestInfo chest)
    {
        foreach (TextMeshProUGUI s in stripeDescription)
        {
            s.text = string.Empty;
        }

        textTimer.text = string.Empty;
        costValue.text = string.Empty;
        timeOpen.text = string.Empty;

        remaningSeconds = 0;

        buttonOpen.SetActive(false);
        buttonSpeedUp.SetActive(false);
        backButton.SetActive(true);

        storedChestInfo = chest;

        chestInfo = GameUtility.chest.GetChestByType(chest.ctype);
        chestName.text = string.Format("{0}", SmartLocalization.LanguageManager.Instance.GetTextValue("CHEST_NAME_" + chestInfo.chestType));
        chest3D.SetChestType(chestInfo.chestType);
        chestBackImage.color = chestInfo.chestBackgroundColor;

        costCurrency.sprite = hardMoneySprite;

        int actualArenaNumber = EconomyManager.Instance.GetCurrentArena();

        // A stored arena of 0 means the player's current arena; contents are read from that
        // arena's entry at index arena-1.
        if (storedChestInfo.arena != 0)
        {
            actualArenaNumber = storedChestInfo.arena;
        }

        textArena.text = string.Format("{0} {1}", SmartLocalization.LanguageManager.Instance.GetTextValue("POPUP_CHEST_COLLECTIBLE_ARENA"), actualArenaNumber);

        TutorialSeiSempreTu tutorial = FindObjectOfType<TutorialSeiSempreTu>();

        // During the tutorial the back button is hidden and the stripes show fixed counts instead
        // of table values.
        if (tutorial != null && tutorial.tutorialInCorso)
        {
            backButton.SetActive(false);
            stripeDescription[0].text = string.Format("{0} {1}", 8, SmartLocalization.LanguageManager.Instance.GetTextValue("POPUP_CHEST_COLLECTIBLE_CARDS"));
            stripeDescription[1].text = string.Format("{0} {1}", 1, SmartLocalization.LanguageManager.Instance.GetTextValue("POPUP_CHEST_COLLECTIBLE_EXTRAORDINARY"));
            stripeDescription[2].text = string.Format("{0} {1}", 1, SmartLocalization.LanguageManager.Instance.GetTextValue("POPUP_CHEST_COLLECTIBLE_RARE"));
            stripeDescription[3].text = string.Format("{0} {1}", 2, SmartLocalization.LanguageManager.Instance.GetTextValue("POPUP_CHEST_COLLECTIBLE_RUNE"));
        }
        else
        {
            int stripeDescriptionIndex = 0;

            int numberOfCards = 0;
            // The card total is the sum of all rarity counts for the arena; for example,
            // {5,2,1,0,0} gives 8.
            foreach (int c in chestInfo.cardsExtraction[actualArenaNumber - 1].cardsNumber)
            {
                numberOfCards += c;
            }

            stripeDescription[stripeDescriptionIndex].text = string.Format("{0} {1}", numberOfCards, SmartLocalization.LanguageManager.Instance.GetTextValue("POPUP_CHEST_COLLECTIBLE_CARDS"));
            stripeDescriptionIndex++;

            // One stripe per non-zero rarity, from index 4 down to 1, each written to the next
            // free stripe so no gaps appear; runes come last, from runeExtraction.
            if (chestInfo.cardsExtraction[actualArenaNumber - 1].cardsNumber[4] > 0)
            {
                stripeDescription[stripeDescriptionIndex].text = string.Format("{0} {1}", chestInfo.cardsExtraction[actualArenaNumber - 1].cardsNumber[4], SmartLocalization.LanguageManager.Instance.GetTextValue("POPUP_CHEST_COLLECTIBLE_LEGGENDARY"));
                stripeDescriptionIndex++;
            }

            if (chestInfo.cardsExtraction[actualArenaNumber - 1].cardsNumber[3] > 0)
            {
                stripeDescription[stripeDescriptionIndex].text = string.Format("{0} {1}", chestInfo.cardsExtraction[actualArenaNumber - 1].cardsNumber[3], SmartLocalization.LanguageManager.Instance.GetTextValue("POPUP_CHEST_COLLECTIBLE_ABERRANT"));
                stripeDescriptionIndex++;
            }

            if (chestInfo.cardsExtraction[actualArenaNumber - 1].cardsNumber[2] > 0)
            {
                stripeDescription[stripeDescriptionIndex].text = string.Format("{0} {1}", chestInfo.cardsExtraction[actualArenaNumber - 1].cardsNumber[2], SmartLocalization.LanguageManager.Instance.GetTextValue("POPUP_CHEST_COLLECTIBLE_EXTRAORDINARY"));
                stripeDescriptionIndex++;
            }

            if (chestInfo.cardsExtraction[actualArenaNumber - 1].cardsNumber[1] > 0)
            {
                stripeDescription[stripeDescriptionIndex].text = string.Format("{0} {1}", chestInfo.cardsExtraction[actualArenaNumber - 1].cardsNumber[1], SmartLocalization.LanguageManager.Instance.GetTextValue("POPUP_CHEST_COLLECTIBLE_RARE"));
                stripeDescriptionIndex++;
            }

            if (chestInfo.runeExtraction[actualArenaNumber - 1].cardsNumber[0] > 0)
            {
                stripeDescription[stripeDescriptionIndex].text = string.Format("{0} {1}", chestInfo.runeExtraction[actualArenaNumber - 1].cardsNumber[0], SmartLocalization.LanguageManager.Instance.GetTextValue("POPUP_CHEST_COLLECTIBLE_RUNE"));
                stripeDescriptionIndex++;
            }
        }

        // The first call runs at once (delay 0), then every second.
        InvokeRepeating("UpdatePopupInfo", 0, 1);

        canvas.SetActive(true);
    }

    private void SetCostAndTimer(int time)
    {
        // Splits seconds into hours, minutes and seconds; for example, 3725 gives 01:02:05.
        int hours = time / 3600;
        int minutes = (time % 3600) / 60;
        int seconds = (time % 60) % 60;

        // SetCost runs first because it clears textTimer, so the timer written afterwards stays
        // visible.
        SetCost(time);

        textTimer.text = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
    }

    private void SetCost(int time)
    {
        // While a paid chest is in progress, this chest can only be sped up. The price is the
        // remaining minutes divided by speedUpGap, rounded up: 3725 s with a gap of 10 gives
        // ceil(6.21)=7.
        if (GameUtility.chest.notFreeChestInProgressList.Count > 0)
        {
            textTimer.text = string.Empty;
            
            buttonSpeedUp.SetActive(true);

            int value = Mathf.CeilToInt(time / 60f / EconomyManager.Instance.speedUpGap);

            costValue.text = value.ToString();

            // An unaffordable price turns red and the model closes; otherwise the model shakes.
            if (value > EconomyManager.Instance.GetHardMoney())
            {
                chest3D.Close();
                costValue.color = Color.red;
            }
            else
            {
                chest3D.Shake();
                costValue.color = Color.white;
            }
        }
        else
        {
            // The unlock time is rounded to the nearest hour: 6000 seconds shows 2h.
            int value = Mathf.RoundToInt(chestInfo.secondsOpenCap / 60f / 60f);
            string timer = string.Format("{0} {1}h", SmartLocalization.LanguageManager.Instance.GetTextValue("HOME_CHEST_BOX_OPEN"), value);

            // Falls back to minutes, then seconds, when the larger unit rounds to zero.
            if (value <= 0)
            {
                value = Mathf.RoundToInt(chestInfo.secondsOpenCap / 60f);
                timer = string.Format("{0} {1}m", SmartLocalization.LanguageManager.Instance.GetTextValue("HOME_CHEST_BOX_OPEN"), value);
            }

            if (value <= 0)
            {
                value = Mathf.RoundToInt(chestInfo.secondsOpenCap);
                timer = string.Format("{0} {1}s", SmartLocalization.LanguageManager.Instance.GetTextValue("HOME_CHEST_BOX_OPEN"), value);
            }

            textTimer.text = string.Empty;

            // With no paid chest running, the chest can be started instead, showing its full
            // unlock time.
            buttonOpen.SetActive(true);

            timeOpen.text = timer;
            chest3D.Shake();
        }
    }

    /// <summary>
    /// Notifies the controller only once per opened chest, then clears the state and stops the
    /// tick; the user's close and an expired timer both end here.
    /// </summary>
    public void CloseButtonPressed()
    {
        if (thereIsAnOpenedChest)
        {
            thereIsAnOpenedChest = false;

            popupController.ChestOpened();
        }

        storedChestInfo = null;

        CancelInvoke("UpdatePopupInfo");

        canvas.SetActive(false);
    }

    /// <summary>
    /// A ready chest is handed over for opening without any charge. Otherwise the price uses the
    /// remaining seconds, or the full unlock time if the chest has no start timestamp yet.
    /// </summary>
    public void BuyButtonPressed()
    {
        if (storedChestInfo.ready)
        {
            popupController.ShowOpenChestCollectible(storedChestInfo);
            
            CloseButtonPressed();

            return;
        }

        int finalValue = remaningSeconds;

        if (storedChestInfo.data == string.Empty)
        {
            finalValue = chestInfo.secondsOpenCap;
        }

        // EconomyManager decides affordability from the seconds; if the price can't be paid, an
        // out-of-money notice is shown and the popup stays open.
        if (EconomyManager.Instance.IsSpeedupBuyable(finalValue))
        {
            GameUtility.chest.SpeedUpChest(storedChestInfo, finalValue);
            popupController.ShowOpenChestCollectible(storedChestInfo);

            if (storedChestInfo.ctype != ChestType.TRAINING)
            {
                thereIsAnOpenedChest = true;
            }

            CloseButtonPressed();
        }
        else
        {
            NotificationManager.Instance.ShowNotificationEmptyMoney(true);
        }
    }

    public void OpenButtonPressed()
    {
        // A chest can be started only while no paid chest is running; the popup is then rebuilt
        // from the chest that StartChestTimer returns.
        if (GameUtility.chest.notFreeChestInProgressList.Count == 0)
        {
            storedChestInfo = GameUtility.chest.StartChestTimer(storedChestInfo);

            SetChestConsumable(storedChestInfo);

           if (storedChestInfo.ctype != ChestType.TRAINING)
            {
                thereIsAnOpenedChest = true;
            }
        }
    }

    private void UpdatePopupInfo()
    {
        if (storedChestInfo == null)
        {
            return;
        }

        // Once the remaining time has gone negative, further ticks do nothing.
        if (remaningSeconds < 0)
        {
            return;
        }

        // No timestamp means the timer has not started, so the full unlock time is priced.
        if (storedChestInfo.data == string.Empty)
        {
            SetCost(chestInfo.secondsOpenCap);

            return;
        }

        DateTime startTimer;
        // If parsing fails, startTimer stays DateTime.MinValue, the end time lies long in the past
        // and the popup closes.
        DateTime.TryParse(storedChestInfo.data, out startTimer);

        DateTime endTimer = startTimer.AddSeconds(chestInfo.secondsOpenCap);

        // Time left is the end time minus the local clock: a chest started 10 minutes ago with a
        // one-hour cap leaves 3000 seconds.
        TimeSpan timeLeft = endTimer.Subtract(DateTime.Now);

        remaningSeconds = (int)timeLeft.TotalSeconds;

        if (remaningSeconds > 0) {
            SetCostAndTimer(remaningSeconds);
        }
        else {
            // Time is up, so the popup closes itself.
            CloseButtonPressed();
        }
    }

	// Update is called once per frame
	void Update () {
        // While a tutorial object exists, Escape is ignored.
        if (FindObjectOfType<TutorialSeiSempreTu>() != null)
        {
            return;
        }

        // Escape closes the popup only while it is visible.
        if (Input.GetKeyUp(KeyCode.Escape) && canvas.activeSelf)
        {
            CloseButtonPressed();

            return;
        }
    }
}
