using UnityEngine;

// The host's part for Home_Scene's friends box (BoxFriends): the grid of online friends with its counter and the
// button that opens a friend's match; a friend's box (BoxOnlineUser) comes from a template, the one of a friend
// waiting in a match room with its join button.
public static class FriendsBox
{
	public static void Build(Transform ui)
	{
		BoxFriends box = MatchScene.Make("Friends", ui).AddComponent<BoxFriends>();
		box.boxOnlineUserPrefab = User("Friend");
		box.boxOnlineUserWithMatchPrefab = User("FriendWithMatch");
		Wiring.Fill(box);
		Wiring.Button("FriendMatch", box.transform, box.StartFirendMatchmaking);
		Object.DestroyImmediate(box.boxOnlineUserPrefab.GetComponent<BoxOnlineUser>().joinButton.gameObject);
	}

	static GameObject User(string name)
	{
		GameObject user = MatchScene.Make(name, MatchScene.Template("Prefabs").transform);
		Wiring.Fill(user.AddComponent<BoxOnlineUser>());
		user.AddComponent<JoinTap>();
		return user;
	}
}

// The box's join button calls its JoinMatch, as the prefab wires it (the stand-in's copies start with no listener).
public class JoinTap : MonoBehaviour
{
	void Awake()
	{
		BoxOnlineUser user = GetComponent<BoxOnlineUser>();
		if (user.joinButton) user.joinButton.onClick.AddListener(user.JoinMatch);
	}
}
