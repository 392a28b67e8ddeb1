using UnityEngine;
using TMPro;
using PlayFab.ClientModels;

/// <summary>
/// Profile card inside the user info popup. It opens empty with a loading mark while the player's
/// data is asked for, then shows the name and the public "popup_statistics" the player's
/// PlayFabManager saves ("trophies,max trophies,weekly trophies,victories").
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

	public void ShowPopUp()
	{
		SetInfo(string.Empty, new PopUpStats());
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
		loading.SetActive(false);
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
