// Stand-in for PUN's RoomInfo (a room as the lobby lists it) and Room (the room this client is in; its
// setters go to the server, which tells the lobby and the other players).
using ExitGames.Client.Photon;

public class RoomInfo
{
	protected string nameField;
	protected byte maxPlayersField;
	protected bool openField = true;
	protected bool visibleField = true;
	protected Hashtable customPropertiesField = new Hashtable();

	protected internal RoomInfo(string roomName, Hashtable properties)
	{
		nameField = roomName;
		if (properties != null) customPropertiesField = properties;
	}

	public string name { get { return nameField; } }
	public int playerCount { get; internal set; }
	public bool isLocalClientInside { get; set; }
	public byte maxPlayers { get { return maxPlayersField; } }
	public bool open { get { return openField; } }
	public bool visible { get { return visibleField; } }
	public Hashtable customProperties { get { return customPropertiesField; } }

	internal void SetState(byte maxPlayers, bool open, bool visible, int players)
	{
		maxPlayersField = maxPlayers;
		openField = open;
		visibleField = visible;
		playerCount = players;
	}

	public override bool Equals(object other)
	{
		RoomInfo otherRoomInfo = other as RoomInfo;
		return otherRoomInfo != null && name.Equals(otherRoomInfo.nameField);
	}

	public override int GetHashCode() { return nameField.GetHashCode(); }

	public override string ToString()
	{
		return string.Format("Room: '{0}' {1},{2} {4}/{3} players.", nameField, visibleField ? "visible" : "hidden", openField ? "open" : "closed", maxPlayersField, playerCount);
	}
}

public class Room : RoomInfo
{
	internal Room(string roomName, Hashtable properties) : base(roomName, properties) { }

	public new string name
	{
		get { return nameField; }
		internal set { nameField = value; }
	}

	bool IsCurrent()
	{
		if (PhotonNetwork.room == this && PhotonNetwork.inRoom) return true;
		UnityEngine.Debug.LogWarning("Can't set room properties when not in that room.");
		return false;
	}

	public new bool open
	{
		get { return openField; }
		set
		{
			if (!IsCurrent()) return;
			openField = value;
			PhotonServer.SetRoomState(PhotonServer.local, maxPlayersField, openField, visibleField);
		}
	}

	public new bool visible
	{
		get { return visibleField; }
		set
		{
			if (!IsCurrent()) return;
			visibleField = value;
			PhotonServer.SetRoomState(PhotonServer.local, maxPlayersField, openField, visibleField);
		}
	}

	public new int maxPlayers
	{
		get { return maxPlayersField; }
		set
		{
			if (!IsCurrent()) return;
			if (value > 255) value = 255;
			maxPlayersField = (byte)value;
			PhotonServer.SetRoomState(PhotonServer.local, maxPlayersField, openField, visibleField);
		}
	}

	public new int playerCount { get { return PhotonNetwork.playerList.Length; } }

	public string[] propertiesListedInLobby { get; internal set; }

	// Merges the properties (a null value removes its key); everyone in the room hears of it on a later frame.
	public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
	{
		// expectedValues and webForward are ignored in this stub, and the properties are always
		// merged. In PUN, a non-null expectedValues makes the server apply the change only while
		// the room still holds those values.
		if (propertiesToSet == null || !IsCurrent()) return;
		Hashtable copy = PhotonServer.Copy(propertiesToSet);
		PhotonPlayer.Merge(customPropertiesField, copy);
		PhotonServer.SetRoomProperties(PhotonServer.local, copy);
	}
}
