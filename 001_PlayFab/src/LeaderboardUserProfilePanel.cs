using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using PlayFab.ClientModels;

/// <summary>
/// Profile card inside the user info popup. It opens empty with a loading mark while the player's
/// data is asked for, then shows the name and the public "popup_statistics" the player's
/// PlayFabManager saves ("trophies,max trophies,weekly trophies,victories"), the units of the
/// player's deck from the public "army_info" (a tap shows one in armyInfo) and, for another player,
/// the button that adds them as a friend or removes them.
/// </summary>
public class LeaderboardUserProfilePanel : MonoBehaviour
{
	public GameObject popup;
	public GameObject loading;

	public TextMeshProUGUI username;
	public TextMeshProUGUI trofei;
	public TextMeshProUGUI maxTrofei;
	public TextMeshProUGUI trofeiSettimanali;
	public TextMeshProUGUI vittorie;

	public Button armyBoxPrefab;
	public Transform armyGrid;
	public LeaderboardPopupArmyInfo armyInfo;
	public GameObject addFriendButton;
	public GameObject removeFriendButton;

	string playFabId;

	void Update()
	{
		// Friendship as the friends' board says; it is asked again after an add or a removal.
		bool other = playFabId != null && playFabId != PlayFabManager.Instance.PlayFabId;
		addFriendButton.SetActive(other && !PlayFabManager.Instance.isMyFriend(playFabId));
		removeFriendButton.SetActive(other && PlayFabManager.Instance.isMyFriend(playFabId));
	}

	public void AddFriendPressed()
	{
		PlayFabManager.Instance.AddFriend(playFabId);
	}

	public void RemoveFriendPressed()
	{
		PlayFabManager.Instance.RemoveFriend(playFabId);
	}

	public void ShowPopUp()
	{
		SetInfo(string.Empty, new PopUpStats());
		playFabId = null;
		armyInfo.HidePopup();
		foreach (Transform box in armyGrid)
			Destroy(box.gameObject);
		loading.SetActive(true);
		popup.SetActive(true);
	}

	public void HidePopup()
	{
		popup.SetActive(false);
	}

	/// <summary>
	/// Fills the card; a player who never saved statistics shows zeros.
	/// </summary>
	public void ShowPanelWithInfo(GetUserCombinedInfoResult result)
	{
		string name = string.Empty;
		if (result.AccountInfo != null && result.AccountInfo.TitleInfo != null && result.AccountInfo.TitleInfo.DisplayName != null)
			name = result.AccountInfo.TitleInfo.DisplayName;

		UserDataRecord record;
		PopUpStats read = new PopUpStats();
		if (result.Data != null && result.Data.TryGetValue("popup_statistics", out record) && record.Value != null)
		{
			string[] values = record.Value.Split(',');
			if (values.Length > 0) int.TryParse(values[0], out read.trofei);
			if (values.Length > 1) int.TryParse(values[1], out read.maxTrofei);
			if (values.Length > 2) int.TryParse(values[2], out read.trofeiSettimanali);
			if (values.Length > 3) int.TryParse(values[3], out read.vittorie);
		}

		SetInfo(name, read);
		playFabId = result.PlayFabId;
		if (result.Data != null && result.Data.TryGetValue("army_info", out record) && record.Value != null)
			ShowDeck(new PedineInfoWrapper().FromJSON(record.Value).storedArmyList);
		loading.SetActive(false);
	}

	void ShowDeck(List<StoredArmyInfo> storedArmy)
	{
		storedArmy.Sort((a, b) => a.dp.CompareTo(b.dp));
		foreach (StoredArmyInfo stored in storedArmy)
		{
			PedinaInfo pedina = stored.d ? DeckManager.Instance.GetArmyCloneByCharacterId(stored.id) : null;
			if (pedina == null)
				continue;
			pedina.AddStoredInfo(stored);

			Button box = Instantiate(armyBoxPrefab, armyGrid);
			box.name = pedina.nome;
			box.GetComponent<Image>().sprite = pedina.avatarsDeck[Mathf.Min(pedina.evo, pedina.avatarsDeck.Count - 1)];
			box.onClick.AddListener(() => armyInfo.SetPopup(pedina));
			box.gameObject.SetActive(true);
		}
	}

	void SetInfo(string name, PopUpStats values)
	{
		username.text = name.ToUpper();
		trofei.text = values.trofei.ToString();
		maxTrofei.text = values.maxTrofei.ToString();
		trofeiSettimanali.text = values.trofeiSettimanali.ToString();
		vittorie.text = values.vittorie.ToString();
	}
}
