/*
 * Keeps a grid of friend boxes in step with Photon friend presence and PlayFab friend data. Update
 * refreshes every two seconds, but only once PlayFabManager, its friend list and friend
 * leaderboard, and PhotonNetwork.Friends all exist. A refresh first drops boxes whose name is no
 * longer a PlayFab friend. It then removes boxes whose presence no longer fits them. Next it adds
 * match boxes for friends in "friend" rooms and plain boxes for other online friends, and finally
 * it writes the online counter. friendBoxList is the shared state that maps each name to its box
 * object.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;

public class BoxFriends : MonoBehaviour
{
	public GameObject boxOnlineUserPrefab;
	public GameObject boxOnlineUserWithMatchPrefab;

	public TextMeshProUGUI onlineUserCounter;
	public GameObject contentGrid;
	public bool showMyBattleRequest;

	/// <summary>
	/// Starts at 0, which is not below 0, so the first refresh comes one frame after the data is
	/// ready. After that the countdown restarts from the 2-second interval.
	/// </summary>
	float updateFriendListCountdown;
	float updateFriendListInterval = 2.0f;

	/// <summary>
	/// Keyed by name. Removals use box.displayName, so a box is only found again if its key equals
	/// its displayName.
	/// </summary>
	Dictionary<string, GameObject> friendBoxList = new Dictionary<string, GameObject>();

	private void Update()
	{
		if (PlayFabManager.Instance == null)
			return;

		if (PlayFabManager.Instance.friendList == null || PlayFabManager.Instance.friendGlobalLeaderboard == null)
			return;

		if (PhotonNetwork.Friends == null)
			return;

		if (updateFriendListCountdown < 0)
		{
			UpdateFriendsStatus();
			updateFriendListCountdown = updateFriendListInterval;
		}
		else
			updateFriendListCountdown -= Time.deltaTime;
	}

	void UpdateFriendsStatus()
	{
		if (PhotonNetwork.Friends == null)
			return;

		FriendInfo[] friendInfo = PhotonNetwork.Friends.ToArray();

		int online = 0;

		// Loops over a copy because entries are removed from friendBoxList inside the loop, and
		// changing a Dictionary while enumerating it throws InvalidOperationException.
		Dictionary<string, GameObject> tmpFriendBoxList = new Dictionary<string, GameObject>();

		foreach (KeyValuePair<string, GameObject> entry in friendBoxList)
			tmpFriendBoxList.Add(entry.Key, entry.Value);

		// Erase non-existent friends
		foreach (KeyValuePair<string, GameObject> entry in tmpFriendBoxList)
		{
			BoxOnlineUser box = entry.Value.GetComponent<BoxOnlineUser>();

			if (box != null)
			{
				string boxName = box.displayName;
				bool isFriend = false;

				// Friends are matched by TitleDisplayName against the box's displayName, through a
				// linear scan of the friend list for each box.
				foreach (PlayFab.ClientModels.FriendInfo friend in PlayFabManager.Instance.friendList)
				{
					if (friend.TitleDisplayName == boxName)
					{
						isFriend = true;
						break;
					}
				}

				if (!isFriend)
				{
					friendBoxList.Remove(boxName);
					Destroy(entry.Value);
				}
			}
		}

		// Copied again after the removals above, so the next loop only sees boxes that survived
		// them.
		tmpFriendBoxList = new Dictionary<string, GameObject>();

		foreach (KeyValuePair<string, GameObject> entry in friendBoxList)
			tmpFriendBoxList.Add(entry.Key, entry.Value);

		// With showMyBattleRequest set, every box is cleared on each refresh. Only a box for the
		// local user is kept, with an empty userId (which hides its join button), room "myroom"
		// and taps disabled. The loops below then rebuild the friend boxes.
		if (showMyBattleRequest)
		{
			foreach (KeyValuePair<string, GameObject> entry in tmpFriendBoxList)
			{
				BoxOnlineUser box = entry.Value.GetComponent<BoxOnlineUser>();

				if (box != null)
				{
					string boxName = box.displayName;

					Destroy(entry.Value);
					friendBoxList.Remove(boxName);
				}
			}

			GameObject newPlayerObj = Instantiate(boxOnlineUserWithMatchPrefab, Vector3.zero, Quaternion.identity);
			newPlayerObj.SetActive(true);

			BoxOnlineUser newPlayerBox = newPlayerObj.GetComponent<BoxOnlineUser>();
			newPlayerBox.SetBox(string.Empty, PlayFabManager.Instance.GetUserDisplayName(), EconomyManager.Instance.GetTrophy());
			newPlayerBox.SetRoom("myroom");
			newPlayerBox.disableTap = true;

			newPlayerObj.transform.SetParent(contentGrid.transform);
			newPlayerObj.transform.localScale = Vector3.one;
			newPlayerObj.transform.localPosition = Vector3.zero;

			friendBoxList.Add(PlayFabManager.Instance.GetUserDisplayName(), newPlayerObj);
		}

		// Update existing Friends Status
		foreach (FriendInfo info in friendInfo)
		{
			if (info.Name == null)
				continue;

			// online counts only entries that have a name, but the counter's total uses
			// friendInfo.Length. For example, 5 entries with 2 online shows "Online: 2/5".
			if (info.IsOnline)
				online++;

			if (friendBoxList.ContainsKey(info.Name))
			{
				GameObject friendObj = friendBoxList[info.Name];

				// Elimino chi è offline
				if (!info.IsOnline)
				{
					Destroy(friendObj);
					friendBoxList.Remove(info.Name);
				}
				else
				{
					BoxOnlineUser friendBox = friendObj.GetComponent<BoxOnlineUser>();

					if (friendBox != null)
					{
						// caso battaglie in corso
						if (friendBox.room.Length > 0)
						{
							// Caso battaglie in corso in cui l'utente non è più presente in stanza
							if (info.IsOnline && !info.IsInRoom)
							{
								Destroy(friendObj);
								friendBoxList.Remove(info.Name);
							}
						}
						// searching other
						else
						{
							// Caso battaglie in corso in cui l'utente è in una stanza diversa dalla friend
							if (info.IsInRoom && info.Room.StartsWith("friend"))
							{
								Destroy(friendObj);
								friendBoxList.Remove(info.Name);
							}
						}
					}
				}
			}
		}

		// Match boxes are added before plain boxes. SetParent puts each new box last among
		// contentGrid's children, so within one refresh the match boxes come ahead of the plain
		// ones.
		foreach (FriendInfo info in friendInfo)
		{
			if (info.Name == null)
				continue;

			if (friendBoxList.ContainsKey(info.Name))
				continue;

			if (info.IsOnline && info.IsInRoom && info.Room.StartsWith("friend"))	// Caso Friends in sfida
			{
				// A friend not yet on the friends' board (just added) gets a box at a later refresh.
				PlayerLeaderboardEntry player = PlayFabManager.Instance.GetFriendLeaderboardInfo(info.Name);
				if (player == null)
					continue;

				GameObject friendObj = Instantiate(boxOnlineUserWithMatchPrefab, Vector3.zero, Quaternion.identity);
				friendObj.SetActive(true);
								
				BoxOnlineUser newPlayerBox = friendObj.GetComponent<BoxOnlineUser>();

				newPlayerBox.SetBox(player.PlayFabId, player.DisplayName, player.StatValue);
				newPlayerBox.SetRoom(info.Room);

				if (showMyBattleRequest)
				{
					newPlayerBox.disableTap = true;
				}

				friendObj.transform.SetParent(contentGrid.transform);
				friendObj.transform.localScale = Vector3.one;
				friendObj.transform.localPosition = Vector3.zero;

				friendBoxList.Add(info.Name, friendObj);
			}
		}

		foreach (FriendInfo info in friendInfo)
		{
			if (info.Name == null)
				continue;

			if (friendBoxList.ContainsKey(info.Name))
				continue;

			// Catches online friends who are outside any room or in a room not starting with
			// "friend". They get the plain prefab with no room set.
			if (((info.IsOnline && !info.IsInRoom) || 
				(info.IsOnline && info.IsInRoom && !info.Room.StartsWith("friend")))) // Caso Friends Online
			{
				PlayerLeaderboardEntry player = PlayFabManager.Instance.GetFriendLeaderboardInfo(info.Name);
				if (player == null)
					continue;

				GameObject friendObj = Instantiate(boxOnlineUserPrefab, Vector3.zero, Quaternion.identity);
				friendObj.SetActive(true);

				BoxOnlineUser newPlayerBox = friendObj.GetComponent<BoxOnlineUser>();

				newPlayerBox.SetBox(player.PlayFabId, player.DisplayName, player.StatValue);

				if (showMyBattleRequest)
				{
					newPlayerBox.disableTap = true;
				}

				friendObj.transform.SetParent(contentGrid.transform);
				friendObj.transform.localScale = Vector3.one;
				friendObj.transform.localPosition = Vector3.zero;

				friendBoxList.Add(info.Name, friendObj);
			}
		}

		onlineUserCounter.text = "<size=80%>Online:</size> " + online + "/" + friendInfo.Length;
	}

	public void ShowFriendsLeaderbod()
	{
		ScenesManager.Instance.LoadlLevelOverlay("Leaderboard_Scene", "friends");
	}

	public void StartFirendMatchmaking()
	{
		Network_MatchMaking.Instance.StartFriendsMatchMaking();
	}
}
