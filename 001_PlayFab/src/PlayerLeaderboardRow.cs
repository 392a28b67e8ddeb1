/*
 * Shows one leaderboard entry and opens its player's detail popup. Awake hides the status flags
 * and the battle button. ShowUserPopup subscribes to PlayFabManager's data callbacks, requests the
 * player's data by userId, and opens the popup. Whichever callback arrives first, success or
 * error, unsubscribes both, so each request is handled once. OnDisable also unsubscribes in case
 * the row goes away before a reply. StartBattle joins the match room stored in room.
 */
using SmartLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using PlayFab.ClientModels;
using PlayFab;


public class PlayerLeaderboardRow : MonoBehaviour
{
    public TextMeshProUGUI nome;
    public TextMeshProUGUI posizione;
    public TextMeshProUGUI score;
    public string userId;
    public string displayName;
    public string room;
    public GameObject onlineFlag;
    public GameObject offlineFlag;
    public GameObject battleButton;

    private PopupLeaderboardController popupController;

    void Awake()
    {
        onlineFlag.SetActive(false);
        offlineFlag.SetActive(false);
        battleButton.SetActive(false);
    }

    void OnEnable()
    {
        // Looked up on every enable; the popup calls are skipped when no controller exists in the
        // scene.
        popupController = FindObjectOfType<PopupLeaderboardController>();
    }

    void OnDisable()
    {
        // With no manager left there is nothing to unsubscribe from.
        if (PlayFabManager.Instance == null)
            return;
        PlayFabManager.Instance.UserDataReady -= UserDataReady;
        PlayFabManager.Instance.UserDataError -= UserDataError;
    }

    public void ShowUserPopup()
    {
        PlayFabManager.Instance.UserDataReady += UserDataReady;
        PlayFabManager.Instance.UserDataError += UserDataError;
        PlayFabManager.Instance.GetPlayerData(userId);
        if (popupController != null)
            popupController.ShowPopupUserInfo();
    }

    public void StartBattle()
    {
        Network_MatchMaking.Instance.JoinFriendsMatch(room);
    }

    private void UserDataReady(GetUserCombinedInfoResult result)
    {
        PlayFabManager.Instance.UserDataReady -= UserDataReady;
        PlayFabManager.Instance.UserDataError -= UserDataError;

        if (popupController != null)
            popupController.SetPopupUserInfo(result);
    }

    /// <summary>
    /// On failure the popup opened by ShowUserPopup is hidden again.
    /// </summary>
    private void UserDataError(int errorCode)
    {
        PlayFabManager.Instance.UserDataReady -= UserDataReady;
        PlayFabManager.Instance.UserDataError -= UserDataError;

        if (popupController != null)
            popupController.HidePopupUserInfo();
    }
}

/// <summary>
/// Serializable group of four integer counters, each starting at zero.
/// </summary>
[System.Serializable]
public class PopUpStats
{
    public int trofei = 0;
    public int maxTrofei = 0;
    public int trofeiSettimanali = 0;
    public int vittorie = 0;
}
