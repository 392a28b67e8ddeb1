/*
 * Forwards show and hide requests to popup components assigned in the Inspector, and most methods
 * simply delegate to one popup. The static actions are shared by every instance and start as empty
 * lambdas, so they can be raised with no subscriber; listeners attach with +=. CloseAllPopup hides
 * only the chest and settings popups.
 */
using UnityEngine;
using System;

public class PopupController : MonoBehaviour {

	/// <summary>
	/// Static, so a handler added here hears the event whichever controller instance raises it.
	/// </summary>
	public static Action PopupOpened = ()=>{};
	public static Action PopupClosed = ()=>{};
	public static Action ChestOpenedEvent = ()=>{};

	[Tooltip("Popup dei Settings")]
	public PopupSettings popupSettings;
	[Tooltip("Popup dell'apertura delle chest")]
	public PopupStoreOpenChest popupOpenChest;
	[Tooltip("Popup dello SpeedUp di una chest")]
	public PopupStoreSpeedUp popupSpeedupChest;

	[Tooltip("Popup delle News")]
	public PopupNews popupNews;
	[Tooltip("Popup per la Review")]
	public PopupReview popupReview;

	[Tooltip("Popup con le informazioni dell'utente")]
	public PopupUserInfo popupUserInfo;
	[Tooltip("Popup degli amici di Facebook da invitare")]
	public GameObject popupFacebookFriends;
	/// <summary>
	/// Raises the static event, so every subscriber runs, in any scene.
	/// </summary>
	public void ChestOpened() {
		ChestOpenedEvent();
	}

	public void ShowOpenfreeChest() {
		popupOpenChest.ShowFree();
	}

	public void ShowOpenChestCollectible(StoredChestInfo chesInfo) {
		popupOpenChest.ShowCollectible(chesInfo);
	}

	public void ShowInfoChestCollectible(StoredChestInfo chesInfo) {
		popupSpeedupChest.SetChestConsumable(chesInfo);
	}

	public void HidePopupOpenChest() {
		popupOpenChest.Hide();
	}

	public void ShowPopupNews() {		
		popupNews.Show();
	}
	public void ShowPopupReview() {		
		popupReview.Show();
	}

	public void ShowPopupSettings() {		
		popupSettings.ShowPopupSettings();
	}

	public void HidePopupSettings() {		
		popupSettings.HidePopupSettings();
	}
	public void HidePopupNews() {		
		popupNews.Hide();
	}
	public void HidePopupReview() {		
		popupReview.Hide();
	}

	public void ShowPopupUserInfo() {
		popupUserInfo.Active();
	}

	/// <summary>
	/// Only fills the panel with the PlayFab result; ShowPopupUserInfo activates it separately.
	/// </summary>
	public void SetPopupUserInfo(PlayFab.ClientModels.GetUserCombinedInfoResult result) {
		popupUserInfo.ShowPanelWithInfo(result);
	}

	public void HidePopupUserInfo() {
		popupUserInfo.Disactive();
	}

	public void ShowPopupFacebookFriends() {
		popupFacebookFriends.SetActive(true);
	}

	/// <summary>
	/// News, review, user info and Facebook friends popups keep their current state.
	/// </summary>
	public void CloseAllPopup() {
		HidePopupOpenChest();
		popupSettings.HidePopupSettings();
	}
}
