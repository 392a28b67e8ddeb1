/*
 * Drives the settings popup. Each frame it rewrites the account summary and colours every toggle
 * green or red with a localized label, based on the audio, push, Facebook and Game Center states.
 * Its public methods, wired to buttons, flip those settings or open help pages. The scroll view is
 * disabled on enable and only re-enabled when the entry animation calls EnterAnimationComplete.
 * Push changes arrive through SaveManager's ChangePushServiceNotification event, which is
 * subscribed in OnEnable and removed in OnDisable so a hidden popup is not refreshed.
 */
using SmartLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SettingsOptions : MonoBehaviour
{

    public Image musicImage, effectImage, pushImage, facebookImage, gamecenterImage, gamecenterIconiOS, gamecenterIconAndroid;

    public TextMeshProUGUI musicText, effectText, pushText, facebookText, gamecenterText;
    public GameObject languagePanel;
    public TextMeshProUGUI currentLanguage, userInfo, applicationVersionText, socialPlatformText;

    private void OnEnable()
    {
        GetComponentInChildren<ScrollRect>().enabled = false;
        SaveManager.ChangePushServiceNotification += ChangePushServiceNotification;
        // The version line is written once per enable, not in UpdateButton.
        applicationVersionText.text = "Application Version: " + Application.version+ "   Build: " +  GameAnalyticsSDK.GameAnalytics.SettingsGA.Build[0];
        gamecenterIconAndroid.gameObject.SetActive(true);
    }

    private void OnDisable()
    {
        SaveManager.ChangePushServiceNotification -= ChangePushServiceNotification;
    }

    /// <summary>
    /// Polling every frame means login, audio or push changes made outside this popup show up on
    /// the next frame.
    /// </summary>
    private void Update()
    {
        UpdateButton();
    }

    public void EnterAnimationComplete()
    {
        GetComponentInChildren<ScrollRect>().enabled = true;
    }

    void UpdateButton()
    {

        // Placeholders 0 to 6 are filled in order: account label, PlayFab id, name label, the
        // selected summoner's player name, then the Game Center, Google and Facebook ids.
        userInfo.text = string.Format("{0} {1} \n{2} {3}\nGameCenter: {4}\nGoogle Account: {5}\nFacebook:{6}",
            LanguageManager.Instance.GetTextValue("HOME_POPUP_SETTINGS_LABEL_ACCOUNT"), PlayFabManager.Instance.PlayFabId,
            LanguageManager.Instance.GetTextValue("HOME_POPUP_SETTINGS_LABEL_NOMEPLAYER"), DeckManager.Instance.GetSelectedSummoner().nomePlayer, PlayFabManager.Instance.GetGameCenterId(), PlayFabManager.Instance.GetGoogleAccountId(), PlayFabManager.Instance.GetFacebookAccountId());

        socialPlatformText.text = "Social Platform: " + Social.localUser.authenticated + " " + Social.localUser.userName + " " + Social.Active;
            

        // For every toggle below, green means enabled and red means disabled.
        if (AudioManager.Instance.IsMusicEnabled())
        {
            musicImage.color = Color.green;
            musicText.text = LanguageManager.Instance.GetTextValue("HOME_POPUP_SETTINGS_MUSICA_BUTTON_ENABLED");
        }
        else
        {
            musicImage.color = Color.red;
            musicText.text = LanguageManager.Instance.GetTextValue("HOME_POPUP_SETTINGS_MUSICA_BUTTON_DISABLED");
        }

        if (AudioManager.Instance.IsEffectEnabled())
        {
            effectImage.color = Color.green;
            effectText.text = LanguageManager.Instance.GetTextValue("HOME_POPUP_SETTINGS_EFFETTI_BUTTON_ENABLED");
        }
        else
        {
            effectImage.color = Color.red;
            effectText.text = LanguageManager.Instance.GetTextValue("HOME_POPUP_SETTINGS_EFFETTI_BUTTON_DISABLED");
        }


        if (SaveManager.Instance.isPushEnabled)
        {
            pushImage.color = Color.green;
            pushText.text = LanguageManager.Instance.GetTextValue("HOME_POPUP_SETTINGS_PUSH_BUTTON_ENABLED");
        }
        else
        {
            pushImage.color = Color.red;
            pushText.text = LanguageManager.Instance.GetTextValue("HOME_POPUP_SETTINGS_PUSH_BUTTON_DISABLED");
        }


        if (FacebookManager.Instance.isLoggedIn())
        {
            facebookImage.color = Color.green;
            facebookText.text = LanguageManager.Instance.GetTextValue("HOME_POPUP_SETTINGS_PUSH_BUTTON_ENABLED");
        }
        else
        {
            facebookImage.color = Color.red;
            facebookText.text = LanguageManager.Instance.GetTextValue("HOME_POPUP_SETTINGS_PUSH_BUTTON_DISABLED");
        }


        // This branch is overridden just below: the Game Center button always ends red with the
        // literal text "Not supported", whatever the connection state.
        if (PlayFabManager.Instance.IsGameCenterCurrentPlatformConnected())
        {
            gamecenterImage.color = Color.green;
            gamecenterText.text = LanguageManager.Instance.GetTextValue("HOME_POPUP_SETTINGS_PUSH_BUTTON_ENABLED");
        }
        else
        {
            gamecenterImage.color = Color.red;
            gamecenterText.text = LanguageManager.Instance.GetTextValue("HOME_POPUP_SETTINGS_PUSH_BUTTON_DISABLED");
        }

        gamecenterImage.color = Color.red;
        gamecenterText.text = "Not supported";
        currentLanguage.text = LanguageManager.Instance.CurrentlyLoadedCulture.nativeName;
    }


    public void Tutorial()
    {
        ScenesManager.Instance.LoadlLevel("Tutorial_Parte_3", string.Empty);
    }

    /// <summary>
    /// Calling UpdateButton right away shows the new label in the same frame as the click instead
    /// of waiting for Update.
    /// </summary>
    public void SwitchMusicSetting()
    {
        AudioManager.Instance.SwitchMusic();
        UpdateButton();
    }

    public void SwitchEffectsSetting()
    {
        AudioManager.Instance.SwitchEffect();
        UpdateButton();
    }

    void ChangePushServiceNotification()
    {
        UpdateButton();
    }

    /// <summary>
    /// Disabling takes effect immediately. Enabling only shows the permission popup; the button
    /// then refreshes through ChangePushServiceNotification or the next Update.
    /// </summary>
    public void SwitchPushSetting()
    {
        if (SaveManager.Instance.isPushEnabled)
        {
            SaveManager.Instance.DisablePush();
        }
        else
        {
            PushService.Instance.ShowPushRequestPopup(true);
        }
    }

    /// <summary>
    /// Each account toggle acts on the current login state, so a second tap reverses the first.
    /// </summary>
    public void SwitchFacebookAccount()
    {
        if (FacebookManager.Instance.isLoggedIn())
        {
            FacebookManager.Instance.Logout();
        }
        else
        {
            FacebookManager.Instance.LoginWithFacebook();
        }

    }



    public void SwitchGameCenterAccount()
    {
        if (PlayFabManager.Instance.IsGameCenterCurrentPlatformConnected())
        {
            PlayFabManager.Instance.UnLinkWithGameCenter();
        }
        else
        {
            PlayFabManager.Instance.LinkGameCenter();
        }

    }

    public void ChangeLanguageWindow(bool on)
    {
        languagePanel.SetActive(on);
    }

    /// <summary>
    /// The quality index is passed to SaveManager as is, with no range check here.
    /// </summary>
    public void SetQuality(int q)
    {
        SaveManager.Instance.SetQuality(q);
    }

    /// <summary>
    /// These five handlers only forward to HelpShiftManager's pages.
    /// </summary>
    public void ShowPrivacy()
    {
        HelpShiftManager.Instance.ShowPrivacyPolicy();
    }

    public void ShowSupport()
    {
        HelpShiftManager.Instance.ShowContactUsPanel();
    }

    public void ShowGuida()
    {
        HelpShiftManager.Instance.ShowFAQPanel();
    }

    public void ShowCredits()
    {
        HelpShiftManager.Instance.ShowCredits();
    }

    public void ShowTerminiDiServizio()
    {
        HelpShiftManager.Instance.ShowTerminiDiServizio();
    }

}
