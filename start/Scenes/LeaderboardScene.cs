using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The host's part for Leaderboard_Scene, the overlay over Home (Home's Leaderboard button, the top bar's trophies, the
// friends box): the top bar's statistics, the global (and weekly) and the friends' charts with their row
// (PlayerLeaderboardRow), the tabs, the search by name, the close button and the user info popup. Also the parts Home
// takes from here: the user info popup (profile with the deck's units and the friendship buttons), the friends box
// (BoxFriends) and the popup of the Facebook friends to invite.
public static class LeaderboardScene
{
	public static void Build()
	{
		Transform ui = MatchScene.Make("LeaderboardCanvas").AddComponent<Canvas>().transform;
		ui.gameObject.SetActive(false);
		LeaderboardController board = MatchScene.Make("LeaderboardController", ui).AddComponent<LeaderboardController>();
		LeaderboardViewController view = board.viewController = MatchScene.Make("View", ui).AddComponent<LeaderboardViewController>();
		view.viewGlobalListDx = MatchScene.Make("Global", ui);
		view.viewFriendListDx = MatchScene.Make("Friends", ui);
		board.targetPanelChart = MatchScene.Make("Chart", view.viewGlobalListDx.transform).transform;
		board.targetPanelFriendChart = MatchScene.Make("Chart", view.viewFriendListDx.transform).transform;
		board.playerPrefab = MatchScene.Template("Row");
		board.playerPrefab.AddComponent<CanvasGroup>();
		PlayerLeaderboardRow row = Wiring.Fill(board.playerPrefab.AddComponent<PlayerLeaderboardRow>());
		Tap(board.playerPrefab.AddComponent<Button>(), row, "ShowUserPopup");
		Tap(row.battleButton.AddComponent<Button>(), row, "StartBattle");
		view.popupController = MatchScene.Make("Popups", ui).AddComponent<PopupLeaderboardController>();
		view.popupController.popupUserInfo = UserInfo(ui);
		Wiring.Fill(board);
		Wiring.Button("TabGlobal", ui, board.ShowGlobal);
		Wiring.Button("TabWeekly", ui, board.ShowWeekly);
		Wiring.Button("TabFriends", ui, board.ShowFriend);
		InputField search = MatchScene.Ui<InputField>("SearchName", ui);
		Wiring.Button("Search", ui, () => board.SearchUser(search.text));
		Wiring.Button("Close", ui, board.LeaderboardClosed);
		ui.gameObject.SetActive(true);
	}

	// The user info popup: the profile card, its deck's units (a template each) with the unit's popup, the buttons that
	// add or remove the player as a friend, and its close button.
	public static PopupUserInfo UserInfo(Transform ui)
	{
		PopupUserInfo info = MatchScene.Make("PopupUserInfo", ui).AddComponent<PopupUserInfo>();
		info.canvas = MatchScene.Make("Profile", info.transform);
		info.canvas.SetActive(false);
		LeaderboardUserProfilePanel panel = info.profilePanel = info.canvas.AddComponent<LeaderboardUserProfilePanel>();
		panel.popup = info.canvas;
		Transform p = info.canvas.transform;
		panel.armyInfo = MatchScene.Make("ArmyInfo", p).AddComponent<LeaderboardPopupArmyInfo>();
		panel.armyInfo.popup = panel.armyInfo.gameObject;
		Wiring.Fill(panel.armyInfo).popup.SetActive(false);
		Wiring.Button("Close", panel.armyInfo.transform, panel.armyInfo.HidePopup);
		panel.armyBoxPrefab = MatchScene.Ui<Button>("Unit", p);
		panel.armyBoxPrefab.gameObject.AddComponent<Image>();
		panel.armyBoxPrefab.gameObject.SetActive(false);
		panel.addFriendButton = Wiring.Button("AddFriend", p, panel.AddFriendPressed).gameObject;
		panel.removeFriendButton = Wiring.Button("RemoveFriend", p, panel.RemoveFriendPressed).gameObject;
		Wiring.Button("Close", p, info.CloseButtonPressed);
		Wiring.Fill(panel);
		return info;
	}

	// Home's friends box and Facebook friends popup, and its user info popup in place of the plain one.
	public static void Home(Transform ui, PopupController popups)
	{
		popups.popupUserInfo = UserInfo(ui);
		BoxFriends friends = MatchScene.Make("BoxFriends", ui).AddComponent<BoxFriends>();
		friends.boxOnlineUserPrefab = OnlineUser("OnlineUser", false);
		friends.boxOnlineUserWithMatchPrefab = OnlineUser("OnlineUserWithMatch", true);
		Wiring.Fill(friends);
		Wiring.Button("Leaderboard", friends.transform, friends.ShowFriendsLeaderbod);
		Wiring.Button("Battle", friends.transform, friends.StartFirendMatchmaking);

		GameObject go = MatchScene.Make("PopupFacebookFriends", ui);
		go.SetActive(false);
		PopupFacebookFriends facebook = go.AddComponent<PopupFacebookFriends>();
		facebook.content = MatchScene.Make("Friends", go.transform).transform;
		facebook.boxPrefab = MatchScene.Template("Friend");
		boxFacebookUserToInvite box = Wiring.Fill(facebook.boxPrefab.AddComponent<boxFacebookUserToInvite>());
		Tap(facebook.boxPrefab.AddComponent<Button>(), box, "ButtonClick");
		Wiring.Button("Invite", go.transform, facebook.InviteButtonPressed);
		Wiring.Button("Close", go.transform, facebook.CloseButtonPressed);
		popups.popupFacebookFriends = go;
	}

	// A friend's box: name and trophies, a tap shows the profile; with a match, its join button and messages.
	static GameObject OnlineUser(string name, bool match)
	{
		GameObject go = MatchScene.Template(name);
		BoxOnlineUser box = go.AddComponent<BoxOnlineUser>();
		box.username = MatchScene.Ui<TextMeshProUGUI>("username", go.transform);
		box.coppe = MatchScene.Ui<TextMeshProUGUI>("coppe", go.transform);
		Tap(go.AddComponent<Button>(), box, "ShowUserPopup");
		if (!match) return go;
		box.joinButton = MatchScene.Ui<Button>("joinButton", go.transform);
		Tap(box.joinButton, box, "JoinMatch");
		box.message = MatchScene.Make("message", go.transform);
		box.message.SetActive(false);
		box.messageBattagliaInCorspo = MatchScene.Make("messageBattagliaInCorspo", go.transform);
		box.messageBattagliaInCorspo.SetActive(false);
		return go;
	}

	// A prefab's button wired in the inspector: the call (its target and method) is kept with the prefab, so each copy
	// calls its own target.
	static void Tap(Button button, Component target, string method)
	{
		PrefabTap tap = button.gameObject.AddComponent<PrefabTap>();
		tap.target = target;
		tap.method = method;
	}
}

public class PrefabTap : MonoBehaviour
{
	public Component target;
	public string method;

	void Awake() { GetComponent<Button>().onClick.AddListener(() => target.SendMessage(method)); }
}
