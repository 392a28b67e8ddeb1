/*
 * Top-bar panel showing the player's name, image, trophies, currencies and summoner level and XP.
 * It redraws everything on enable and whenever EconomyManager raises EconomyStatusUpdated. After a
 * battle it shows values adjusted by the last match's drop instead of the live totals. It opens a
 * user-info popup through whichever of PopupController or PopupStoreController is in the scene.
 * The currency and leaderboard buttons route to scenes, but the Home_Scene routes work only once
 * training has ended.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using PlayFab.ClientModels;
using TMPro;


public class UserInfoPanelGUI : MonoBehaviour {

    [Header("Box Soft Money")]
    public TextMeshProUGUI textSoftMoney;

    [Header("Box Hard Money")]
    public TextMeshProUGUI textHardMoney;

    [Header("Box User")]
    public Image userImage;
    public TextMeshProUGUI textUsername;
    public TextMeshProUGUI textTropy;

    [Header("Box Summoner")]
    public Image imageSummoner;
    public TextMeshProUGUI levelSummoner;
    public TextMeshProUGUI summonerXpValue;
    public Image summonerBarXp;

    [Header("Popup del Summoner")]
    public PopupSummoner popupSummoner;

    //=== Local Variables ===
    private PopupController popupController;
    private PopupStoreController popupStoreController;

    void OnEnable()
    {
        // Subscribed before the null checks, so later economy events still call SetScene even when
        // the first draw is skipped.
        EconomyManager.EconomyStatusUpdated += SetScene;
        popupController = FindObjectOfType<PopupController>();
        popupStoreController = FindObjectOfType<PopupStoreController>();

		if (EconomyManager.Instance == null)
			return;
		
		if(DeckManager.Instance == null)
			return;

        // Skipped when EconomyManager or DeckManager is missing; a missing PlayFabManager is
        // handled inside SetUserInfo.
        SetScene();
    }

    void OnDisable()
    {
        EconomyManager.EconomyStatusUpdated -= SetScene;
    }

    // === GRAPHIC METHODS ===
    public void SetScene()
    {
        SetUserInfo();
        SetSummonerInfo();
        SetEconomyInfo();
    }

    public void SetUserInfo()
    {
        // Hidden first, and shown again only when a usable image is found below.
        userImage.gameObject.SetActive(false);
        
        if (PlayFabManager.Instance == null)
			return;

        // The image is used only when it is non-null and its raw data is longer than 23200 bytes;
        // otherwise it stays hidden.
        if (PlayFabManager.Instance.userImage != null && PlayFabManager.Instance.userImage.GetRawTextureData().Length > 23200)
        {
            Texture2D tex = PlayFabManager.Instance.userImage;
            // The sprite covers the whole texture, with its pivot at the bottom-left corner.
            userImage.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.0f, 0.0f));
            userImage.gameObject.SetActive(true);
        }
    }

    public void SetSummonerInfo()
    {
        SetUsername(DeckManager.Instance.GetSelectedSummoner().nomePlayer);
        SetSummonerAvatar(DeckManager.Instance.GetSelectedSummoner().avatarSmall);
        SetSummonerLevel(DeckManager.Instance.summonerLevel);

        // At max level the bar is full and shows the localized max-level text instead of numbers.
        if (DeckManager.Instance.MaxSummonerLevelHarned())
        {
            SetSummonerBarAmount(1);
            SetSummonerBarValue(LanguageManager.Instance.GetTextValue("HOME_POPUP_SUMMONER_MAXLEVEL"));
        }
        else
        {
            float levelGap = DeckManager.Instance.GetSummonerLevelGap(DeckManager.Instance.summonerLevel);
            float xp = DeckManager.Instance.GetCurrentSummonerXPBasedOnLevel();
            // Fill is XP earned in this level divided by the level gap; for example, xp 150 and
            // gap 600 give 0.25 and the text "<XP label> 150 / 600".
            SetSummonerBarAmount(xp / levelGap);
            SetSummonerBarValue(string.Format("{0} {1} / {2}", LanguageManager.Instance.GetTextValue("HOME_POPUP_SUMMONER_XP"), xp, levelGap));
        }

    }


    public void SetEconomyInfo()
    {
        // win is 0 for no battle, 1 for a win and -1 for a loss; any other value leaves the texts
        // unchanged.
        Drop lastDrop = MatchManager.Instance.GetMatchInfo();

        // no battle
        if (lastDrop.win == 0)
        {
            SetSoftMoney(EconomyManager.Instance.GetSoftMoney());
            SetHardMoney(EconomyManager.Instance.GetHardMoney());
            SetTrophy(EconomyManager.Instance.GetTrophy());

        }
        // winner
        else if (lastDrop.win == 1)
        {
            // After a win, each value shown is the current total minus what the match dropped,
            // clamped at 0; for example, 500 soft money with 120 dropped shows 380.
            int softMoneyValue = EconomyManager.Instance.GetSoftMoney() - lastDrop.droppedSoftMoney;
            softMoneyValue = softMoneyValue >= 0 ? softMoneyValue : 0;

            int hardMoneyValue = EconomyManager.Instance.GetHardMoney() - lastDrop.droppedHardMoney;
            hardMoneyValue = hardMoneyValue >= 0 ? hardMoneyValue : 0;

            int trophyValue = EconomyManager.Instance.GetTrophy() - lastDrop.trophyWinLose;
            trophyValue = trophyValue >= 0 ? trophyValue : 0;

            SetSoftMoney(softMoneyValue);
            SetHardMoney(hardMoneyValue);
            SetTrophy(trophyValue);
        }
        // looser
        else if (lastDrop.win == -1)
        {
            SetSoftMoney(EconomyManager.Instance.GetSoftMoney());
            SetHardMoney(EconomyManager.Instance.GetHardMoney());

            // After a loss, currencies show unchanged, and trophies show the current total plus
            // CalculateLostTrophy's result, clamped at 0.
            int trophyValue = EconomyManager.Instance.GetTrophy() + EconomyManager.Instance.CalculateLostTrophy(lastDrop);
            trophyValue = trophyValue >= 0 ? trophyValue : 0;
            SetTrophy(trophyValue);
        }
    }


    // === BUTTON UI METHODS ===
    public void ShowUserPopup()
    {
        // Does nothing when neither popup controller was found.
        if(popupController != null || popupStoreController != null)
        {
            // One-shot handlers: the first reply removes both, and the request is for the player's
            // own PlayFabId.
            PlayFabManager.Instance.UserDataReady += UserDataReady;
            PlayFabManager.Instance.UserDataError += UserDataError;
            PlayFabManager.Instance.GetPlayerData(PlayFabManager.Instance.PlayFabId);

            if (popupController != null)
            {
                popupController.ShowPopupUserInfo();
            }
            else if (popupStoreController != null)
            {
                popupStoreController.ShowPopupUserInfo();
            }
        }
    }

    private void UserDataReady(GetUserCombinedInfoResult result)
    {
        PlayFabManager.Instance.UserDataReady -= UserDataReady;
        PlayFabManager.Instance.UserDataError -= UserDataError;

        if (popupController != null)
        {
            popupController.SetPopupUserInfo(result);
        }
        else if (popupStoreController != null)
        {
            popupStoreController.SetPopupUserInfo(result);
        }
    }

    private void UserDataError(int errorCode)
    {
        PlayFabManager.Instance.UserDataReady -= UserDataReady;
        PlayFabManager.Instance.UserDataError -= UserDataError;

        if (popupController != null)
        {
            popupController.HidePopupUserInfo();
        }
        else if (popupStoreController != null)
        {
            popupStoreController.HidePopupUserInfo();
        }
    }

    public void ButtonLeaderboardPressed()
    {
        // The leaderboard opens only after training ends, as an overlay that
        // LeaderboardController.LeaderboardClosed unloads.
        if (MatchManager.Instance.trainingInfo.end)
        {
            ScenesManager.Instance.LoadlLevelOverlay("Leaderboard_Scene");
        }
    }

    public void ButtonUserInfoPressed()
    {
        ShowUserPopup();
    }

    public void ButtonSoftMoneyPressed()
    {
        // From Home_Scene this loads the store with an option that StoreController.Start reads;
        // inside Store_Scene it switches section directly; other scenes ignore the press.
        if (ScenesManager.Instance.GetCurrentLevelName() == "Home_Scene")
        {
            if (MatchManager.Instance.trainingInfo.end)
            {
                ScenesManager.Instance.LoadlLevel("Store_Scene", "softmoney");
            }
        }
        else if (ScenesManager.Instance.GetCurrentLevelName() == "Store_Scene")
        {
            FindObjectOfType<StoreViewController>().GotoSoftMoney();
        }
    }

    public void ButtonHardMoneyPressed()
    {
        if (ScenesManager.Instance.GetCurrentLevelName() == "Home_Scene")
        {
            if (MatchManager.Instance.trainingInfo.end)
            {
                ScenesManager.Instance.LoadlLevel("Store_Scene", "hardmoney"); 
            }
        }
        else if (ScenesManager.Instance.GetCurrentLevelName() == "Store_Scene")
        {
            FindObjectOfType<StoreViewController>().GoToHardMoney();
        }
    }



    // === SET METHODS ===
    public void SetSoftMoney(int valueToSet)
    {
        textSoftMoney.text = valueToSet.ToString();
    }

    public void SetHardMoney(int valueToSet)
    {
        textHardMoney.text = valueToSet.ToString();
    }

    public void SetTrophy(int valueToSet)
    {
        textTropy.text = valueToSet.ToString();
    }

    public void SetUsername(string valueToSet)
    {
        // The name is shown upper-cased.
        textUsername.text = valueToSet.ToUpper();
    }

    public void SetSummonerAvatar(Sprite valueToSet)
    {
        imageSummoner.sprite = valueToSet;
    }

    public void SetSummonerLevel(int valueToSet)
    {
        levelSummoner.text = valueToSet.ToString();
    }

    public void SetSummonerBarAmount(float valueToSet)
    {
        summonerBarXp.fillAmount = valueToSet;
    }

    public void SetSummonerBarValue(string valueToSet)
    {
        summonerXpValue.text = valueToSet;
    }
}
