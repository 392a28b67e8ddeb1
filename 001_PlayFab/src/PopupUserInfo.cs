/*
 * Wraps the leaderboard profile panel in a canvas. It shows and hides both together, passes
 * PlayFab combined user info on to the panel, and closes when Escape is released.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using PlayFab.ClientModels;

public class PopupUserInfo : MonoBehaviour
{
    public GameObject canvas;
    public LeaderboardUserProfilePanel profilePanel;

    public bool activeSelf
    {
        get
        {
            return canvas.activeSelf;
        }
    }

    public void Disactive()
    {
        canvas.SetActive(false);
        profilePanel.HidePopup();
    }

    public void Active()
    {
        canvas.SetActive(true);
        profilePanel.ShowPopUp();
    }

    public void ShowPanelWithInfo(PlayFab.ClientModels.GetUserCombinedInfoResult result)
    {
        profilePanel.ShowPanelWithInfo(result);
    }

    public void CloseButtonPressed()
    {
        Disactive();
    }

    void Update()
    {
        //prendiamo in input dall'utente il tasto back
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // This runs on every Escape release, even when the canvas is already hidden.
            CloseButtonPressed();
            return;
        }
    }
}
