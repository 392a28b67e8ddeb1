/*
 * Looks up a player by PlayFab id and shows the result in a user-info popup, and also forwards
 * piece info to the piece popup. SearchUser opens the popup at once, subscribes one-shot handlers
 * and sends the request. Whichever reply comes first removes both handlers, then fills the popup
 * on success or hides it on error.
 */
using UnityEngine;
using PlayFab.ClientModels;

public class PopupLogController : MonoBehaviour {

    [Tooltip("Popup con le informazioni dell'utente")]
    public PopupUserInfo popupUserInfo;
    [Tooltip("Popup della singola pedina")]
    public LeaderboardPopupArmyInfo popupPedina;

    public void SearchUser(string playfabId)
    {
        // Each call adds one pair of handlers and each reply removes one pair.
        PlayFabManager.Instance.UserDataReady += UserDataReady;
        PlayFabManager.Instance.UserDataError += UserDataError;

        ShowPopupUserInfo();
        PlayFabManager.Instance.GetPlayerData(playfabId);
    }

    private void UserDataReady(GetUserCombinedInfoResult result)
    {
        PlayFabManager.Instance.UserDataReady -= UserDataReady;
        PlayFabManager.Instance.UserDataError -= UserDataError;

        SetPopupUserInfo(result);
    }

    private void UserDataError(int errorCode)
    {
        PlayFabManager.Instance.UserDataReady -= UserDataReady;
        PlayFabManager.Instance.UserDataError -= UserDataError;

        HidePopupUserInfo();
    }

    public void ShowPopupUserInfo()
    {
        popupUserInfo.Active();
    }

    public void SetPopupUserInfo(GetUserCombinedInfoResult result)
    {
        popupUserInfo.ShowPanelWithInfo(result);
    }

    public void HidePopupUserInfo()
    {
        popupUserInfo.Disactive();
    }

    public void ShowPedinaInfo(PedinaInfo pedina)
    {
        popupPedina.SetPopup(pedina);
    }

}
