using UnityEngine;
using SmartLocalization;
using PlayFab.ClientModels;

/// <summary>
/// View of the leaderboard screen: switches between the global and the friend chart and shows the
/// result of a search by name (LeaderboardController.SearchUser) in the user info popup.
/// </summary>
public class LeaderboardViewController : MonoBehaviour {

	[HideInInspector]
	public LeaderboardController leaderboardController;

	[Header("Classifiche")]
	public GameObject viewGlobalListDx;
	public GameObject viewFriendListDx;

	[Header("Popup utente")]
	public PopupLeaderboardController popupController;

	void Start()
	{
		// The controller sets the link in its Awake and forwards every player-data reply here.
		leaderboardController.UserDataSearchOk = UserDataSearchOk;
		leaderboardController.UserDataSearchError = UserDataSearchError;
	}

	public void ShowGlobalLeaderboard()
	{
		viewGlobalListDx.SetActive(true);
		viewFriendListDx.SetActive(false);
	}

	public void ShowFriendList()
	{
		viewGlobalListDx.SetActive(false);
		viewFriendListDx.SetActive(true);
	}

	// A row tap opens the popup before asking, and fills it itself; a reply that finds the popup
	// closed answers a search by name.
	private void UserDataSearchOk(GetUserCombinedInfoResult result)
	{
		if (popupController.popupUserInfo.activeSelf)
			return;

		popupController.ShowPopupUserInfo();
		popupController.SetPopupUserInfo(result);
	}

	private void UserDataSearchError(int errorCode)
	{
		if (popupController.popupUserInfo.activeSelf)
			return;

		NotificationManager.Instance.ShowNotificationMessage(LanguageManager.Instance.GetTextValue("NOTIFICATION_USER_NOT_FOUND"), 3f);
	}
}
