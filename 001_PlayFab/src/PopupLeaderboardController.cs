/*
 * Thin pass-through that fills a PopupUserInfo with a PlayFab combined-info result, shows it, or
 * hides it.
 */
using UnityEngine;
using PlayFab.ClientModels;

public class PopupLeaderboardController : MonoBehaviour {

    public PopupUserInfo popupUserInfo;


    public void SetPopupUserInfo(GetUserCombinedInfoResult result)
    {
        popupUserInfo.ShowPanelWithInfo(result);
    }

    public void ShowPopupUserInfo()
    {
        popupUserInfo.Active();
    }

    public void HidePopupUserInfo()
    {
        popupUserInfo.Disactive();
    }

}
