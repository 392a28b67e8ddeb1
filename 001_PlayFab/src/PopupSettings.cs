/*
 * Switches between the main settings panel and its change-name and change-language sub-panels.
 * Opening a sub-panel hides the main panel, and closing it shows the main panel again. A name
 * change goes to PlayFabManager, and its result arrives through the UpdatePlayerNameOk and
 * UpdatePlayerNameError events, which are subscribed only while this object is enabled. Escape
 * closes panels one level at a time.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupSettings : MonoBehaviour {

    public GameObject popupSettings;
    public GameObject popupChangeName;
    public GameObject popupChangeLanguage;
    public InputField nameField;

    void OnEnable()
    {
        PlayFabManager.Instance.UpdatePlayerNameOk += NameChanged;
        PlayFabManager.Instance.UpdatePlayerNameError += NameRefused;
    }

    void OnDisable()
    {
        // With no manager left there is nothing to unsubscribe from.
        if (PlayFabManager.Instance == null)
            return;
        PlayFabManager.Instance.UpdatePlayerNameOk -= NameChanged;
        PlayFabManager.Instance.UpdatePlayerNameError -= NameRefused;
    }

    public void ShowPopupSettings()
    {
        popupSettings.SetActive(true);
    }

    public void HidePopupSettings()
    {
        popupSettings.SetActive(false);
    }

    public void ShowPopupChangeName()
    {
        HidePopupSettings();
        popupChangeName.SetActive(true);
    }

    public void HidePopupChangeName()
    {
        ShowPopupSettings();
        popupChangeName.SetActive(false);
    }   

    public void ChangeName()
    {
        // The change-name panel stays open until the manager reports success or refusal.
        PlayFabManager.Instance.UpdatePlayerName(nameField.text);
    }

    void NameChanged(string name)
    {
        HidePopupChangeName();
        // The top bar shows the new name too
        UserInfoPanelGUI panel = FindObjectOfType<UserInfoPanelGUI>();
        if (panel != null)
            panel.SetSummonerInfo();
    }

    void NameRefused(string error)
    {
        // On refusal the change-name panel stays open so the player can try another name.
        NotificationManager.Instance.ShowMessageWithAnimation(error);
    }

    public void ShowPopupChangeLanguage()
    {
        HidePopupSettings();
        popupChangeLanguage.SetActive(true);
    }

    public void HidePopupChangeLanguage()
    {
        ShowPopupSettings();
        popupChangeLanguage.SetActive(false);
    }

    public void ChangeLanguage(string language)
    {
        // The new language is applied right away and also stored through SaveManager.
        SmartLocalization.LanguageManager.Instance.ChangeLanguage(language);
        SaveManager.Instance.SetLanguage(language);
        HidePopupChangeLanguage();
    }

    private void Update()
    {
        //BLOCK BACK
        if (FindObjectOfType<TutorialSeiSempreTu>() != null)
            return;

        // The innermost open panel closes first. Example: with change-name open, the first Escape
        // closes it and shows settings again, and a second Escape hides settings.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (popupChangeLanguage.activeSelf)
            {
                HidePopupChangeLanguage();
                return;
            }
            if (popupChangeName.activeSelf)
            {
                HidePopupChangeName();
                return;
            }
            if (popupSettings.activeSelf)
            {
                HidePopupSettings();
                return;
            }
        }
    }
}
