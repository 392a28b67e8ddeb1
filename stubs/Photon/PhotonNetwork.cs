// Stand-in for PUN's PhotonNetwork (classic): this process's client of the in-process server (PhotonServer).
// Connect, lobby and room list, create/join/leave rooms, players and master client, custom properties,
// friends' status, Instantiate from Resources and RPCs to [PunRPC] methods. As with PUN, the answers come on
// a later frame, as callbacks sent like Unity messages to every active MonoBehaviour (OnJoinedLobby,
// OnJoinedRoom, OnPhotonPlayerConnected, ...); leaving a room destroys the objects it instantiated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonNetwork
{
	public static readonly int MAX_VIEW_IDS = 1000;

	public static string gameVersion { get; set; }
	public static bool autoJoinLobby = true;
	public static AuthenticationValues AuthValues { get; set; }

	enum State { Disconnected, Connecting, ConnectedToMaster, JoinedLobby, Joining, Joined, Leaving, ToMaster }
	static State state;
	static State stateBeforeJoin;
	static Room currentRoom;
	static int masterId;
	static readonly List<PhotonPlayer> others = new List<PhotonPlayer>();
	static RoomInfo[] roomList = new RoomInfo[0];
	static bool fetchingFriends;
	// Objects built by Instantiate in the current room, with their owner's actor number.
	static readonly List<KeyValuePair<int, GameObject>> instantiated = new List<KeyValuePair<int, GameObject>>();

	internal static void ResetClient()
	{
		state = State.Disconnected;
		currentRoom = null;
		masterId = 0;
		others.Clear();
		roomList = new RoomInfo[0];
		fetchingFriends = false;
		Friends = null;
		instantiated.Clear();
		AuthValues = null;
		autoJoinLobby = true;
		gameVersion = null;
	}

	// ---- state ----

	public static PhotonPlayer player { get { return PhotonServer.local.player; } }

	public static string playerName
	{
		get { return player.name; }
		set { player.name = value; }
	}

	public static List<FriendInfo> Friends { get; internal set; }

	public static bool connected { get { return state != State.Disconnected && state != State.Connecting; } }
	public static bool connecting { get { return state == State.Connecting; } }
	public static bool connectedAndReady
	{
		get { return state == State.ConnectedToMaster || state == State.JoinedLobby || state == State.Joined; }
	}
	public static bool insideLobby { get { return state == State.JoinedLobby; } }
	public static bool inRoom { get { return state == State.Joined; } }

	public static Room room { get { return state == State.Joined || state == State.Leaving ? currentRoom : null; } }

	public static PhotonPlayer masterClient
	{
		get
		{
			if (currentRoom == null) return null;
			if (player.ID == masterId) return player;
			return others.FirstOrDefault(p => p.ID == masterId);
		}
	}

	public static bool isMasterClient { get { return currentRoom != null && masterId == player.ID; } }

	public static PhotonPlayer[] playerList
	{
		get
		{
			List<PhotonPlayer> list = new List<PhotonPlayer> { player };
			list.AddRange(others);
			return list.ToArray();
		}
	}

	public static PhotonPlayer[] otherPlayers { get { return others.OrderBy(p => p.ID).ToArray(); } }

	/// <summary>
	/// In this stub this is the local clock since startup, unlike PUN, where it is the server time,
	/// kept in step for every client in the room.
	/// </summary>
	public static double time { get { return Time.realtimeSinceStartup; } }
	/// <summary>
	/// This is the local clock in milliseconds, cast to int, unlike PUN, where it is the server's
	/// millisecond timestamp, the same for all clients.
	/// </summary>
	public static int ServerTimestamp { get { return (int)(Time.realtimeSinceStartup * 1000); } }

	// ---- connection and lobby ----

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (state != State.Disconnected)
		{
			Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + state);
			return false;
		}
		// Unlike PUN, which reads the PhotonServerSettings asset for the app id, server and
		// region, this stub reads no settings: only the game version is kept.
		PhotonNetwork.gameVersion = gameVersion;
		state = State.Connecting;
		PhotonServer.ToLocal(Connected);
		return true;
	}

	static void Connected()
	{
		if (state != State.Connecting) return;
		string userId = AuthValues != null && !string.IsNullOrEmpty(AuthValues.UserId) ? AuthValues.UserId : Guid.NewGuid().ToString();
		PhotonServer.Connect(PhotonServer.local, userId);
		state = State.ToMaster;
		SendMonoMessage("OnConnectedToPhoton");
		OnMaster();
	}

	// On the master server: into the lobby when autoJoinLobby, else ready for JoinLobby or a room.
	static void OnMaster()
	{
		if (state != State.ToMaster) return;
		if (autoJoinLobby)
		{
			state = State.JoinedLobby;
			roomList = PhotonServer.RoomList();
			SendMonoMessage("OnJoinedLobby");
			SendMonoMessage("OnReceivedRoomListUpdate");
		}
		else
		{
			state = State.ConnectedToMaster;
			SendMonoMessage("OnConnectedToMaster");
		}
	}

	public static void Disconnect()
	{
		if (state == State.Disconnected) return;
		bool wasInRoom = currentRoom != null;
		PhotonServer.Disconnect(PhotonServer.local);
		state = State.Disconnected;
		PhotonServer.ToLocal(() =>
		{
			if (wasInRoom)
			{
				LeftRoomCleanup();
				SendMonoMessage("OnLeftRoom");
			}
			SendMonoMessage("OnDisconnectedFromPhoton");
		});
	}

	public static bool JoinLobby()
	{
		return JoinLobby(null);
	}

	public static bool JoinLobby(TypedLobby typedLobby)
	{
		// The typedLobby argument is ignored in this stub: there is one lobby listing every room,
		// unlike PUN, which joins the lobby of the given name and type.
		if (state != State.ConnectedToMaster)
		{
			Debug.LogWarning("JoinLobby() failed. Can only join a lobby on the master server. Current state: " + state);
			return false;
		}
		state = State.ToMaster;
		PhotonServer.ToLocal(() =>
		{
			if (state != State.ToMaster) return;
			state = State.JoinedLobby;
			roomList = PhotonServer.RoomList();
			SendMonoMessage("OnJoinedLobby");
			SendMonoMessage("OnReceivedRoomListUpdate");
		});
		return true;
	}

	// The rooms the lobby lists (empty outside the lobby).
	public static RoomInfo[] GetRoomList()
	{
		return state == State.JoinedLobby ? (RoomInfo[])roomList.Clone() : new RoomInfo[0];
	}

	internal static void ReceiveRoomList(RoomInfo[] list)
	{
		if (state != State.JoinedLobby) return;
		roomList = list;
		SendMonoMessage("OnReceivedRoomListUpdate");
	}

	public static bool FindFriends(string[] friendsToFind)
	{
		if (state != State.ConnectedToMaster && state != State.JoinedLobby)
		{
			Debug.LogWarning("FindFriends() failed. It is only available on the master server. Current state: " + state);
			return false;
		}
		if (fetchingFriends) return false;
		fetchingFriends = true;
		List<FriendInfo> found = PhotonServer.FindFriends(friendsToFind);
		PhotonServer.ToLocal(() =>
		{
			fetchingFriends = false;
			Friends = found;
			SendMonoMessage("OnUpdatedFriendList");
		});
		return true;
	}

	// ---- rooms ----

	public static bool CreateRoom(string roomName)
	{
		return CreateRoom(roomName, null, null);
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!ReadyToJoin("CreateRoom")) return false;
		stateBeforeJoin = state;
		state = State.Joining;
		// The typedLobby argument is not passed on, so the room is listed in the single lobby,
		// unlike PUN, which lists it in the given lobby.
		int code = PhotonServer.CreateRoom(PhotonServer.local, roomName, roomOptions);
		if (code != ErrorCode.Ok) PhotonServer.ToLocal(() => JoinFailed("OnPhotonCreateRoomFailed", code));
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (!ReadyToJoin("JoinRoom")) return false;
		if (string.IsNullOrEmpty(roomName))
		{
			Debug.LogError("JoinRoom failed. A roomname is required. If you don't know one, how will you join?");
			return false;
		}
		stateBeforeJoin = state;
		state = State.Joining;
		int code = PhotonServer.JoinRoom(PhotonServer.local, roomName);
		if (code != ErrorCode.Ok) PhotonServer.ToLocal(() => JoinFailed("OnPhotonJoinRoomFailed", code));
		return true;
	}

	static bool ReadyToJoin(string operation)
	{
		if (state == State.ConnectedToMaster || state == State.JoinedLobby) return true;
		Debug.LogError(operation + " failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster.");
		return false;
	}

	static void JoinFailed(string callback, int code)
	{
		if (state != State.Joining) return;
		state = stateBeforeJoin;
		Debug.LogWarning(callback + " : " + code + " " + PhotonServer.ErrorMessage(code));
		SendMonoMessage(callback, new object[] { (short)code, PhotonServer.ErrorMessage(code) });
	}

	internal static void JoinedRoom(PhotonServer.JoinAnswer answer)
	{
		if (state != State.Joining) return;
		state = State.Joined;
		roomList = new RoomInfo[0];
		currentRoom = new Room(answer.name, answer.properties);
		currentRoom.SetState(answer.maxPlayers, answer.open, answer.visible, answer.others.Count + 1);
		currentRoom.propertiesListedInLobby = answer.lobbyProperties;
		currentRoom.isLocalClientInside = true;
		player.ID = answer.actorNr;
		masterId = answer.masterActorNr;
		others.Clear();
		foreach (PhotonServer.Message join in answer.others) others.Add(FromJoin(join));

		if (answer.created) SendMonoMessage("OnCreatedRoom");
		SendMonoMessage("OnJoinedRoom");
		// The room's cached events: objects that the others instantiated and their buffered RPCs.
		foreach (PhotonServer.Message cached in answer.cache) Receive(cached);
	}

	static PhotonPlayer FromJoin(PhotonServer.Message join)
	{
		PhotonPlayer p = join.player ?? new PhotonPlayer(false, join.sender, join.name);
		p.ID = join.sender;
		p.SetNameFromServer(join.name);
		p.userId = join.userId;
		p.customProperties = PhotonServer.Copy(join.properties);
		return p;
	}

	public static bool LeaveRoom()
	{
		if (state != State.Joined)
		{
			Debug.LogWarning("PhotonNetwork.LeaveRoom() failed. Not in a room. Current state: " + state);
			return false;
		}
		state = State.Leaving;
		PhotonServer.LeaveRoom(PhotonServer.local);
		PhotonServer.ToLocal(() =>
		{
			if (state != State.Leaving) return;
			LeftRoomCleanup();
			state = State.ToMaster;
			SendMonoMessage("OnLeftRoom");
			// Back on the master server a frame later.
			PhotonServer.ToLocal(OnMaster);
		});
		return true;
	}

	// Destroys what was instantiated in the room and forgets the room.
	static void LeftRoomCleanup()
	{
		foreach (KeyValuePair<int, GameObject> entry in instantiated)
			if (entry.Value != null) UnityEngine.Object.Destroy(entry.Value);
		instantiated.Clear();
		currentRoom = null;
		others.Clear();
		masterId = 0;
		player.ID = -1;
	}

	public static bool SetPlayerCustomProperties(Hashtable customProperties)
	{
		if (customProperties == null)
		{
			customProperties = new Hashtable();
			foreach (object key in player.customProperties.Keys) customProperties[key] = null;
		}
		player.SetCustomProperties(customProperties);
		return true;
	}

	// ---- what the server sends while in a room ----

	internal static void Receive(PhotonServer.Message m)
	{
		if (state != State.Joined) return;
		PhotonPlayer sender = m.sender == player.ID ? player : others.FirstOrDefault(p => p.ID == m.sender);
		switch (m.type)
		{
			case "Join":
				PhotonPlayer joined = FromJoin(m);
				others.Add(joined);
				SendMonoMessage("OnPhotonPlayerConnected", joined);
				break;
			case "Leave":
				if (m.cleanup) DestroyPlayerObjects(m.sender);
				if (sender != null) others.Remove(sender);
				SendMonoMessage("OnPhotonPlayerDisconnected", sender ?? m.player);
				if (m.newMaster != 0 && m.newMaster != masterId)
				{
					masterId = m.newMaster;
					SendMonoMessage("OnMasterClientSwitched", masterClient);
				}
				break;
			case "RPC":
				ExecuteRpc(m.viewID, m.name, PhotonServer.Copy(m.parameters), sender);
				break;
			case "Instantiate":
				Build(m.name, m.sender, m.viewIDs, m.position, m.rotation, m.group, PhotonServer.Copy(m.parameters), sender);
				break;
			case "Properties":
				if (sender == null) break;
				PhotonPlayer.Merge(sender.customProperties, m.properties);
				SendMonoMessage("OnPhotonPlayerPropertiesChanged", new object[] { sender, m.properties });
				break;
			case "Name":
				if (sender != null) sender.SetNameFromServer(m.name);
				break;
			case "RoomProperties":
				PhotonPlayer.Merge(currentRoom.customProperties, m.properties);
				SendMonoMessage("OnPhotonCustomRoomPropertiesChanged", m.properties);
				break;
			case "RoomState":
				currentRoom.SetState(m.maxPlayers, m.open, m.visible, others.Count + 1);
				break;
		}
	}

	static void DestroyPlayerObjects(int actorNr)
	{
		foreach (KeyValuePair<int, GameObject> entry in instantiated.ToArray())
		{
			if (entry.Key != actorNr) continue;
			instantiated.Remove(entry);
			if (entry.Value != null) UnityEngine.Object.Destroy(entry.Value);
		}
	}

	// ---- Instantiate and RPC ----

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		return Instantiate(prefabName, position, rotation, group, null);
	}

	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
	{
		if (!inRoom)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current state: " + state);
			return null;
		}
		GameObject prefab = Resources.Load<GameObject>(prefabName);
		if (prefab == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
			return null;
		}
		int views = prefab.GetComponentsInChildren<PhotonView>(true).Length;
		if (views == 0)
		{
			Debug.LogError("PhotonNetwork.Instantiate() can only instantiate objects with a PhotonView component. This prefab does not have one: " + prefabName);
			return null;
		}
		object[] sent = PhotonServer.Copy(data);
		int[] ids = PhotonServer.AllocateViewIds(PhotonServer.local, views);
		GameObject go = Build(prefabName, player.ID, ids, position, rotation, group, PhotonServer.Copy(sent), player);
		PhotonServer.RaiseInstantiate(PhotonServer.local, prefabName, position, rotation, group, sent, ids);
		return go;
	}

	// Builds a networked object from its Resources prefab; its views get their ids before Awake, as in PUN.
	static GameObject Build(string prefabName, int ownerActor, int[] viewIDs, Vector3 position, Quaternion rotation, int group, object[] data, PhotonPlayer sender)
	{
		GameObject prefab = Resources.Load<GameObject>(prefabName);
		if (prefab == null)
		{
			Debug.LogError("PhotonNetwork error: Could not Instantiate the prefab [" + prefabName + "]. Please verify you have this gameobject in a Resources folder.");
			return null;
		}
		PhotonView[] prefabViews = prefab.GetComponentsInChildren<PhotonView>(true);
		for (int i = 0; i < prefabViews.Length && i < viewIDs.Length; i++)
		{
			prefabViews[i].viewID = viewIDs[i];
			prefabViews[i].ownerId = ownerActor;
			prefabViews[i].instantiationId = viewIDs[0];
			prefabViews[i].group = group;
		}
		GameObject go;
		try { go = UnityEngine.Object.Instantiate(prefab, position, rotation); }
		finally
		{
			foreach (PhotonView v in prefabViews)
			{
				v.viewID = 0;
				v.ownerId = 0;
				v.instantiationId = 0;
				v.group = 0;
			}
		}
		foreach (PhotonView v in go.GetComponentsInChildren<PhotonView>(true)) v.instantiationData = data;
		instantiated.Add(new KeyValuePair<int, GameObject>(ownerActor, go));
		go.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo(sender, ServerTimestamp, null), SendMessageOptions.DontRequireReceiver);
		return go;
	}

	internal static void RPC(PhotonView view, string methodName, PhotonTargets target, PhotonPlayer targetPlayer, object[] parameters)
	{
		if (view == null || view.viewID == 0)
		{
			Debug.LogError("Illegal view ID:" + (view == null ? 0 : view.viewID) + " method: " + methodName);
			return;
		}
		object[] sent = PhotonServer.Copy(parameters ?? new object[0]);
		bool runsHere = targetPlayer != null ? targetPlayer == player
			: target == PhotonTargets.All || target == PhotonTargets.AllBuffered || target == PhotonTargets.AllViaServer
			  || target == PhotonTargets.AllBufferedViaServer || (target == PhotonTargets.MasterClient && isMasterClient);
		if (!inRoom)
		{
			Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
			if (runsHere) ExecuteRpc(view.viewID, methodName, sent, player);
			return;
		}
		if (targetPlayer != null)
		{
			if (targetPlayer == player) ExecuteRpc(view.viewID, methodName, sent, player);
			else PhotonServer.RaiseRpc(PhotonServer.local, view.viewID, methodName, sent, target, targetPlayer);
			return;
		}
		// "All" runs here at once; "ViaServer" comes back from the server with everyone else's.
		if (target == PhotonTargets.All || target == PhotonTargets.AllBuffered || (target == PhotonTargets.MasterClient && isMasterClient))
			ExecuteRpc(view.viewID, methodName, PhotonServer.Copy(sent), player);
		PhotonServer.RaiseRpc(PhotonServer.local, view.viewID, methodName, sent, target, null);
	}

	// Calls every [PunRPC] method of that name (and matching parameters) on the view's GameObject.
	static void ExecuteRpc(int viewID, string methodName, object[] parameters, PhotonPlayer sender)
	{
		PhotonView view = PhotonView.Find(viewID);
		if (view == null)
		{
			Debug.LogWarning("Received RPC \"" + methodName + "\" for viewID " + viewID + " but this PhotonView does not exist!");
			return;
		}
		PhotonMessageInfo info = new PhotonMessageInfo(sender, ServerTimestamp, view);
		int calls = 0;
		foreach (UnityEngine.MonoBehaviour mb in view.GetComponents<UnityEngine.MonoBehaviour>())
		{
			HashSet<MethodInfo> seen = new HashSet<MethodInfo>();
			for (Type t = mb.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (mi.Name != methodName || !mi.IsDefined(typeof(PunRPC), true) || !seen.Add(mi.GetBaseDefinition())) continue;
					object[] args = Arguments(mi.GetParameters(), parameters, info);
					if (args == null) continue;
					calls++;
					try
					{
						object result = mi.Invoke(mb, args);
						if (result is IEnumerator) mb.StartCoroutine((IEnumerator)result);
					}
					catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
				}
			}
		}
		if (calls == 0)
		{
			string types = string.Join(", ", parameters.Select(p => p == null ? "null" : p.GetType().Name).ToArray());
			Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC](C#) or @RPC(JS) property! Args: " + types);
		}
	}

	static object[] Arguments(ParameterInfo[] ps, object[] parameters, PhotonMessageInfo info)
	{
		bool withInfo = ps.Length == parameters.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo);
		if (ps.Length != parameters.Length && !withInfo) return null;
		for (int i = 0; i < parameters.Length; i++)
		{
			Type pt = ps[i].ParameterType;
			if (parameters[i] == null ? pt.IsValueType : !pt.IsInstanceOfType(parameters[i])) return null;
		}
		if (!withInfo) return parameters;
		object[] args = new object[ps.Length];
		Array.Copy(parameters, args, parameters.Length);
		args[ps.Length - 1] = info;
		return args;
	}

	// PUN's callbacks: sent by name to every active GameObject with a MonoBehaviour, as Unity's SendMessage.
	internal static void SendMonoMessage(string methodName, params object[] parameters)
	{
		List<GameObject> targets = new List<GameObject>();
		foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.MonoBehaviour)))
		{
			GameObject go = ((Component)o).gameObject;
			if (!targets.Contains(go)) targets.Add(go);
		}
		object value = parameters != null && parameters.Length == 1 ? parameters[0] : parameters != null && parameters.Length > 1 ? parameters : null;
		foreach (GameObject go in targets)
			if (go != null) go.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
	}
}
