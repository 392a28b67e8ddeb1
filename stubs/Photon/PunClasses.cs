// Stand-in for PUN's (Photon Unity Networking, classic) small types: the PunRPC attribute, PhotonTargets,
// PhotonMessageInfo, DisconnectCause, ErrorCode, AuthenticationValues, FriendInfo, RoomOptions, TypedLobby,
// and the Photon.MonoBehaviour / Photon.PunBehaviour bases with PUN's callbacks (sent as Unity messages to
// every MonoBehaviour by PhotonNetwork, on a later frame than the call that caused them).
using System;
using ExitGames.Client.Photon;
using UnityEngine;

// Marks a method that PhotonView.RPC may call.
[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public enum DisconnectCause
{
	DisconnectByServerUserLimit = 1042, ExceptionOnConnect = 1023, DisconnectByServerTimeout = 1041,
	DisconnectByServerLogic = 1043, Exception = 1026, InvalidAuthentication = 32767, MaxCcuReached = 32757,
	InvalidRegion = 32756, SecurityExceptionOnConnect = 1022, DisconnectByClientTimeout = 1040, InternalReceiveException = 1039
}

// The server's error codes that the room operations answer with.
public class ErrorCode
{
	public const int Ok = 0;
	public const int OperationNotAllowedInCurrentState = -3;
	public const int GameFull = 32765;
	public const int GameClosed = 32764;
	public const int GameIdAlreadyExists = 32766;
	public const int GameDoesNotExist = 32758;
}

// Who sent an RPC or instantiated an object, and when.
public struct PhotonMessageInfo
{
	private readonly int timeInt;
	public readonly PhotonPlayer sender;
	public readonly PhotonView photonView;

	public PhotonMessageInfo(PhotonPlayer player, int timestamp, PhotonView view)
	{
		sender = player;
		timeInt = timestamp;
		photonView = view;
	}

	public double timestamp { get { return (uint)timeInt / 1000.0; } }

	public override string ToString() { return string.Format("[PhotonMessageInfo: Sender='{1}' Senttime={0}]", timestamp, sender); }
}

public class AuthenticationValues
{
	public string UserId { get; set; }

	public AuthenticationValues() { }
	public AuthenticationValues(string userId) { UserId = userId; }

	public override string ToString() { return "AuthenticationValues UserId: " + UserId; }
}

// A friend's status as the server answered PhotonNetwork.FindFriends.
public class FriendInfo
{
	public string Name { get; protected internal set; }
	public string UserId { get { return Name; } }
	public bool IsOnline { get; protected internal set; }
	public string Room { get; protected internal set; }
	public bool IsInRoom { get { return IsOnline && !string.IsNullOrEmpty(Room); } }

	public override string ToString() { return string.Format("{0}\t is: {1}", Name, !IsOnline ? "offline" : IsInRoom ? "playing" : "on master"); }
}

public enum LobbyType : byte { Default = 0, SqlLobby = 2, AsyncRandomLobby = 3 }

public class TypedLobby
{
	public string Name;
	public LobbyType Type;
	public static readonly TypedLobby Default = new TypedLobby();

	public TypedLobby() { Name = string.Empty; Type = LobbyType.Default; }
	public TypedLobby(string name, LobbyType type) { Name = name; Type = type; }

}

public class RoomOptions
{
	public bool isVisible = true;
	public bool isOpen = true;
	public byte maxPlayers;
	public bool cleanupCacheOnLeave = true;
	public Hashtable customRoomProperties;
	public string[] customRoomPropertiesForLobby = new string[0];
}

namespace Photon
{
	// PUN's MonoBehaviour: a Unity MonoBehaviour with a cached photonView.
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		private PhotonView pvCache;

		public PhotonView photonView
		{
			get
			{
				if (pvCache == null) pvCache = PhotonView.Get(this);
				return pvCache;
			}
		}
	}

	// PUN's callbacks as overridable methods; PhotonNetwork calls them by name like every Unity message.
	public class PunBehaviour : Photon.MonoBehaviour
	{
		public virtual void OnConnectedToPhoton() { }
		public virtual void OnLeftRoom() { }
		public virtual void OnMasterClientSwitched(PhotonPlayer newMasterClient) { }
		public virtual void OnPhotonCreateRoomFailed(object[] codeAndMsg) { }
		public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg) { }
		public virtual void OnCreatedRoom() { }
		public virtual void OnJoinedLobby() { }
		public virtual void OnFailedToConnectToPhoton(DisconnectCause cause) { }
		public virtual void OnConnectionFail(DisconnectCause cause) { }
		public virtual void OnDisconnectedFromPhoton() { }
		public virtual void OnPhotonInstantiate(PhotonMessageInfo info) { }
		public virtual void OnReceivedRoomListUpdate() { }
		public virtual void OnJoinedRoom() { }
		public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
		public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }
		public virtual void OnConnectedToMaster() { }
		public virtual void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged) { }
		public virtual void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps) { }
		public virtual void OnUpdatedFriendList() { }
	}
}
