using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The host's part for LogMatch_Scene: the list of matches (MatchLogController) with its row (MatchLogBox, a hidden
// prefab: result, date, trophies, chest, both players and their decks), the empty log's notice, the back button, and
// the popups a row opens (PopupLogController: the opponent's profile, a unit's details).
public static class MatchLogScene
{
	public const int deckSlots = 4;

	public static void Build()
	{
		MatchScene.Make("Main Camera").AddComponent<Camera>().tag = "MainCamera";
		Transform ui = MatchScene.Make("Canvas").AddComponent<Canvas>().transform;

		GameObject row = MatchScene.Make("Row", MatchScene.Template("Prefabs").transform);
		MatchLogBox box = row.AddComponent<MatchLogBox>();
		box.userDeck = Deck("userDeck", row.transform);
		box.enemyDeck = Deck("enemyDeck", row.transform);
		Wiring.Fill(box);

		MatchLogController log = MatchScene.Make("MatchLog", ui).AddComponent<MatchLogController>();
		log.MatchLogPrefab = row;
		log.content = MatchScene.Make("Content", ui).transform;
		log.matchNoLog = MatchScene.Make("NoLog", ui);
		log.matchNoLog.SetActive(false);
		Wiring.Button("Back", ui, log.ButtonBackPressed);

		// Each popup's root is what it shows and hides, its texts inside it.
		PopupLogController popups = MatchScene.Make("PopupLog", ui).AddComponent<PopupLogController>();
		PopupUserInfo user = popups.popupUserInfo = MatchScene.Make("PopupUserInfo", ui).AddComponent<PopupUserInfo>();
		user.canvas = user.gameObject;
		user.profilePanel = MatchScene.Make("Profile", user.transform).AddComponent<LeaderboardUserProfilePanel>();
		user.profilePanel.popup = user.profilePanel.gameObject;
		Wiring.Fill(user.profilePanel);
		Wiring.Button("Close", user.transform, user.CloseButtonPressed);
		user.Disactive();
		LeaderboardPopupArmyInfo unit = popups.popupPedina = MatchScene.Make("PopupPedina", ui).AddComponent<LeaderboardPopupArmyInfo>();
		unit.popup = unit.gameObject;
		unit.armyStars = Wiring.Items("Star", unit.transform, 5);
		Wiring.Fill(unit);
		Wiring.Button("Close", unit.transform, unit.HidePopup);
		unit.HidePopup();
	}

	// A deck's slots: a unit's portrait, its level, a tap on it.
	static List<Image> Deck(string name, Transform row)
	{
		List<Image> slots = new List<Image>();
		for (int i = 0; i < deckSlots; i++)
		{
			Image slot = MatchScene.Ui<Image>(name + i, row);
			slot.gameObject.AddComponent<Button>();
			MatchScene.Ui<TextMeshProUGUI>("Level", slot.transform);
			slots.Add(slot);
		}
		return slots;
	}
}
