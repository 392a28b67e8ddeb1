/*
 * Shows one friend entry with name and trophy labels. An empty userId marks the local user's own
 * box, which hides the join button and shows the message object instead. Tapping the box fetches
 * that player's data through PlayFabManager events and shows it in the PopupController found on
 * enable. JoinMatch joins the stored room, and disableTap blocks both the popup and joining.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;

public class BoxOnlineUser : MonoBehaviour
{
	public TextMeshProUGUI username;
	public TextMeshProUGUI coppe;

	public string userId;
	public string displayName;
	public string room;

	public Button joinButton;
	public GameObject message;
	public GameObject messageBattagliaInCorspo;

	PopupController popupController;

	public bool disableTap;

	private void OnEnable()
	{
		popupController = FindObjectOfType<PopupController>();
	}

	private void Update()
	{
		// Checks the room list every frame, but only for boxes that have a battle message object,
		// a non-empty userId and a real room. The local "myroom" box is skipped.
		if (messageBattagliaInCorspo != null && userId != null && userId.Length > 0)
		{
			if (room != null && room.Length > 0 && room != "myroom")
			{
				RoomInfo[] rooms = PhotonNetwork.GetRoomList();

				bool isAlive = true;

				foreach (RoomInfo r in rooms)
				{
					if (room == r.name)
					{
						isAlive = false;
						break;
					}
				}

				if (isAlive)
				{
					messageBattagliaInCorspo.SetActive(true);
					joinButton.gameObject.SetActive(false);
				}
				else
				{
					messageBattagliaInCorspo.SetActive(false);
					joinButton.gameObject.SetActive(true);
				}
			}
		}
	}

	public void SetBox(string userId, string username, int coppe)
	{
		this.userId = userId;
		this.displayName = username;
		this.coppe.text = coppe.ToString();
		this.username.text = username;

		if (userId.Length == 0 && joinButton != null)
		{
			joinButton.gameObject.SetActive(false);
			message.SetActive(true);
		}
	}

	public void SetRoom(string room)
	{
		this.room = room;
	}

	public void ShowUserPopup()
	{
		if (userId.Length == 0)
		{
			return;
		}

		if (disableTap)
		{
			return;
		}

		// Both handlers are attached before the request, and each one detaches both. Whichever
		// response arrives first therefore leaves no listener behind.
		PlayFabManager.Instance.UserDataReady += UserDataReady;
		PlayFabManager.Instance.UserDataError += UserDataError;

		PlayFabManager.Instance.GetPlayerData(userId);
		popupController.ShowPopupUserInfo();
	}

	void UserDataReady(GetUserCombinedInfoResult result)
	{
		PlayFabManager.Instance.UserDataReady -= UserDataReady;
		PlayFabManager.Instance.UserDataError -= UserDataError;

		popupController.SetPopupUserInfo(result);
	}

	void UserDataError(int errorCode)
	{
		PlayFabManager.Instance.UserDataReady -= UserDataReady;
		PlayFabManager.Instance.UserDataError -= UserDataError;

		popupController.HidePopupUserInfo();
	}

	public void JoinMatch()
	{
		if (disableTap)
		{
			return;
		}

		Network_MatchMaking.Instance.JoinFriendsMatch(room);
	}
}
