using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;
using Hashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// Online play through Photon. Keeps the connection (in the lobby it asks every few seconds for the
/// friends' status that BoxFriends and the leaderboard show), opens a friend battle room or joins a
/// friend's one, and starts the online match when both players are in the room. During the match it
/// holds the two NetworkPlayers (left is this device's, right the opponent's) and tells GameManager
/// when both players have reached the same phase.
/// </summary>
public class Network_MatchMaking : Photon.PunBehaviour
{
	public static Network_MatchMaking Instance = null;

	// Friend battle rooms start with this: BoxFriends and the leaderboard look for it.
	public const string friendRoomPrefix = "friend";

	public string networkPlayerPrefab = "NetworkPlayer";
	public string matchScene = "Playscreen_Scene";
	public string homeScene = "Home_Scene";
	public float friendsUpdateInterval = 2f;
	public float reconnectDelay = 5f;

	// Set by NetworkPlayer.Start: left is the one this device owns, right the opponent's
	[HideInInspector]
	public NetworkPlayer left;
	[HideInInspector]
	public NetworkPlayer right;

	// GameManager's phase start, run once both players are in the same phase
	public Action ActionSyncFaseOk = delegate() { };

	private bool matchStarted;
	private bool opponentLeft;
	private bool checkingFase;
	private Coroutine startMatchRoutine;

	void Awake()
	{
		if (Instance != null)
		{
			Destroy(gameObject);
			return;
		}

		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	void Start()
	{
		StartCoroutine(Connect_CR());
	}

	//mi collego quando l'account e' pronto (offline non ci si collega)
	IEnumerator Connect_CR()
	{
		while (PlayFabManager.Instance == null || !PlayFabManager.Instance.isActive)
			yield return null;

		if (PlayFabManager.Instance.offlineMode)
			yield break;

		Connect();
	}

	// The user id is the display name: that is the name the friends look up.
	void Connect()
	{
		if (PhotonNetwork.connected || PhotonNetwork.connecting)
			return;

		string displayName = PlayFabManager.Instance.GetUserDisplayName();
		PhotonNetwork.AuthValues = new AuthenticationValues(displayName);
		PhotonNetwork.playerName = displayName;
		PhotonNetwork.autoJoinLobby = true;
		PhotonNetwork.ConnectUsingSettings(Application.version);
	}

	void Reconnect()
	{
		if (PlayFabManager.Instance != null && !PlayFabManager.Instance.offlineMode)
			Connect();
	}

	#region FRIENDS
	public override void OnJoinedLobby()
	{
		CancelInvoke("FindFriends");
		InvokeRepeating("FindFriends", 0f, friendsUpdateInterval);
	}

	// Online status and room of the PlayFab friends, by display name (PhotonNetwork.Friends)
	void FindFriends()
	{
		if (!PhotonNetwork.insideLobby || PlayFabManager.Instance == null || PlayFabManager.Instance.friendList == null)
			return;

		List<string> names = new List<string>();
		foreach (PlayFab.ClientModels.FriendInfo friend in PlayFabManager.Instance.friendList)
		{
			if (!string.IsNullOrEmpty(friend.TitleDisplayName))
				names.Add(friend.TitleDisplayName);
		}

		PhotonNetwork.FindFriends(names.ToArray());
	}
	#endregion

	#region MATCHMAKING
	/// <summary>
	/// Opens a battle room for two that the friends see and can join; the match starts when one does.
	/// </summary>
	public void StartFriendsMatchMaking()
	{
		if (!PhotonNetwork.connectedAndReady || PhotonNetwork.inRoom)
		{
			Debug.LogWarning("Friend match not started: not connected to Photon or already in a room");
			return;
		}

		SetPlayerProperties();

		RoomOptions options = new RoomOptions();
		options.maxPlayers = 2;
		options.isVisible = true;
		options.isOpen = true;

		PhotonNetwork.CreateRoom(friendRoomPrefix + "_" + PhotonNetwork.playerName + "_" + DateTime.UtcNow.Ticks, options, TypedLobby.Default);
	}

	/// <summary>
	/// Joins the battle room a friend opened.
	/// </summary>
	public void JoinFriendsMatch(string room)
	{
		if (string.IsNullOrEmpty(room) || !PhotonNetwork.connectedAndReady || PhotonNetwork.inRoom)
		{
			Debug.LogWarning("Friend match not joined: no room, not connected to Photon or already in a room");
			return;
		}

		SetPlayerProperties();
		PhotonNetwork.JoinRoom(room);
	}

	// What the opponent reads of this player: GameManager takes summonerHp, summonerXp and cardCount,
	// the rest fills its match info.
	void SetPlayerProperties()
	{
		SummonerElement summoner = DeckManager.Instance.GetSelectedSummoner();
		List<PedinaInfo> deck = DeckManager.Instance.GetAllArmyInDeck();

		int[] ids = new int[deck.Count];
		int[] levels = new int[deck.Count];
		for (int i = 0; i < deck.Count; i++)
		{
			ids[i] = deck[i].characterId;
			levels[i] = deck[i].realLevel;
		}

		Hashtable props = new Hashtable();
		props["summonerHp"] = DeckManager.Instance.summonerHealt;
		props["summonerXp"] = summoner.summonerXp;
		props["summonerId"] = summoner.idSummoner;
		props["summonerLevel"] = DeckManager.Instance.summonerLevel;
		props["cardCount"] = deck.Count;
		props["deck"] = ids;
		props["deckLevels"] = levels;
		props["trophy"] = EconomyManager.Instance.GetTrophy();
		props["playFabId"] = PlayFabManager.Instance.PlayFabId;
		PhotonNetwork.SetPlayerCustomProperties(props);
	}

	public override void OnJoinedRoom()
	{
		//entrato nella stanza di un amico
		if (PhotonNetwork.room.playerCount >= 2)
			StartOnlineMatch();
	}

	public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
	{
		//l'amico e' entrato nella mia stanza
		if (PhotonNetwork.room.playerCount >= 2)
			StartOnlineMatch();
	}

	public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
	{
		// The friend's room is gone, or its battle has already started.
		Debug.LogWarning("Friend match not joined: " + codeAndMsg[1]);
		if (NotificationManager.Instance != null)
			NotificationManager.Instance.ShowNotificationMessage(LanguageManager.Instance.GetTextValue("NOTIFICATION_PLAYER_LEFT_ROOM"), 3f);
	}

	public override void OnPhotonCreateRoomFailed(object[] codeAndMsg)
	{
		Debug.LogWarning("Friend room not created: " + codeAndMsg[1]);
	}

	// Both players are in the room: it is closed to others, each side keeps the opponent's data as
	// its match info, creates its NetworkPlayer and loads the match scene.
	void StartOnlineMatch()
	{
		if (matchStarted)
			return;

		matchStarted = true;
		opponentLeft = false;
		left = null;
		right = null;

		if (PhotonNetwork.isMasterClient)
		{
			PhotonNetwork.room.open = false;
			PhotonNetwork.room.visible = false;
		}

		MatchManager.Instance.SetMatchInfo(OpponentDrop(PhotonNetwork.otherPlayers[0]));
		PhotonNetwork.Instantiate(networkPlayerPrefab, Vector3.zero, Quaternion.identity, 0);
		ScenesManager.Instance.LoadlLevel(matchScene);

		startMatchRoutine = StartCoroutine(StartOnlineMatch_CR());
	}

	// The match starts once the scene's GameManager and both NetworkPlayers are there; the master
	// client plays first.
	IEnumerator StartOnlineMatch_CR()
	{
		while (GameManager.Instance == null || left == null || right == null)
		{
			if (opponentLeft || !PhotonNetwork.inRoom)
			{
				//l'avversario e' uscito prima dell'inizio: si torna alla home
				startMatchRoutine = null;
				EndMatch();
				if (NotificationManager.Instance != null)
					NotificationManager.Instance.ShowNotificationMessage(LanguageManager.Instance.GetTextValue("NOTIFICATION_PLAYER_LEFT_ROOM"), 3f);
				ScenesManager.Instance.LoadlLevel(homeScene);
				yield break;
			}
			yield return null;
		}

		startMatchRoutine = null;
		GameManager.Instance.SetOnlineMode();
		GameManager.Instance.StartGameWithIntro(PhotonNetwork.isMasterClient);
	}

	Drop OpponentDrop(PhotonPlayer opponent)
	{
		Hashtable props = opponent.customProperties;

		Drop drop = new Drop();
		drop.friend = true;
		drop.training = false;
		drop.offline = false;
		drop.dateOfMatch = DateTime.Now;
		drop.userTrophy = EconomyManager.Instance.GetTrophy();
		drop.enemyUsername = opponent.name;
		drop.enemyPlafabId = props["playFabId"] as string ?? string.Empty;
		drop.enemyTrophy = IntProperty(props, "trophy", drop.enemyTrophy);
		drop.enemySummonerID = IntProperty(props, "summonerId", drop.enemySummonerID);

		List<PedinaInfo> deck = new List<PedinaInfo>();
		int[] ids = props["deck"] as int[];
		int[] levels = props["deckLevels"] as int[];
		if (ids != null)
		{
			for (int i = 0; i < ids.Length; i++)
			{
				PedinaInfo pedina = DeckManager.Instance.GetArmyCloneByCharacterId(ids[i]);
				if (pedina == null)
					continue;
				if (levels != null && i < levels.Length)
					pedina.UpgradeToLevel(levels[i]);
				deck.Add(pedina);
			}
		}
		drop.droppedEnemyDeck = new DeckEnemy(deck);
		drop.droppedEnemyDeck.summonerLevel = IntProperty(props, "summonerLevel", drop.droppedEnemyDeck.summonerLevel);

		return drop;
	}

	static int IntProperty(Hashtable props, string key, int missing)
	{
		object value = props[key];
		return value is int ? (int)value : missing;
	}
	#endregion

	#region MATCH
	/// <summary>
	/// Waits until both players have announced the same phase, then runs ActionSyncFaseOk.
	/// </summary>
	public void StartCheckFase()
	{
		StopCoroutine("CheckFase_CR");
		checkingFase = true;
		StartCoroutine("CheckFase_CR");
	}

	IEnumerator CheckFase_CR()
	{
		while (!FasiAllineate())
		{
			// Without the opponent the phase starts anyway, and the match sees it is gone.
			if (opponentLeft)
				break;
			yield return null;
		}

		checkingFase = false;
		ActionSyncFaseOk();
	}

	// Each side names the phases from its own side: the opponent's left placement
	// (posizionamentoSx) is the right placement (posizionamentoDx) here.
	bool FasiAllineate()
	{
		if (left == null || right == null || left.faseCorrente == Fase.sync)
			return false;

		return right.faseCorrente == Speculare(left.faseCorrente);
	}

	static Fase Speculare(Fase fase)
	{
		switch (fase)
		{
			case Fase.posizionamentoSx: return Fase.posizionamentoDx;
			case Fase.posizionamentoDx: return Fase.posizionamentoSx;
			case Fase.azioneSx: return Fase.azioneDx;
			case Fase.azioneDx: return Fase.azioneSx;
			default: return fase;
		}
	}

	public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
	{
		opponentLeft = true;

		if (!matchStarted || startMatchRoutine != null)
			return;

		if (GameManager.Instance != null)
			GameManager.Instance.EnemyPlayerDisconnected();

		if (checkingFase)
		{
			StopCoroutine("CheckFase_CR");
			checkingFase = false;
			ActionSyncFaseOk();
		}
	}

	/// <summary>
	/// The match is over or left (also cancels a waiting friend room): leaving the room destroys
	/// both NetworkPlayers.
	/// </summary>
	public void EndMatch()
	{
		StopCoroutine("CheckFase_CR");
		if (startMatchRoutine != null)
		{
			StopCoroutine(startMatchRoutine);
			startMatchRoutine = null;
		}
		checkingFase = false;
		ActionSyncFaseOk = delegate() { };
		matchStarted = false;

		if (PhotonNetwork.inRoom)
			PhotonNetwork.LeaveRoom();
	}

	public override void OnLeftRoom()
	{
		matchStarted = false;
		opponentLeft = false;
		checkingFase = false;
	}
	#endregion

	#region CONNECTION
	public override void OnFailedToConnectToPhoton(DisconnectCause cause)
	{
		Debug.LogWarning("Photon connection failed: " + cause);
		Invoke("Reconnect", reconnectDelay);
	}

	public override void OnConnectionFail(DisconnectCause cause)
	{
		Debug.LogWarning("Photon connection lost: " + cause);
		Invoke("Reconnect", reconnectDelay);
	}
	#endregion
}
