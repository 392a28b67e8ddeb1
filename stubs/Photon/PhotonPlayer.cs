// Stand-in for PUN's PhotonPlayer: a player as this client sees it (ID = actor number in the current room,
// -1 outside rooms), with its name, user id and custom properties. Only the local player can change its
// name and properties here; the change goes to the server and from it to the others in the room.
using System;
using ExitGames.Client.Photon;

public class PhotonPlayer : IComparable<PhotonPlayer>, IEquatable<PhotonPlayer>
{
	private int actorID = -1;
	private string nameField = "";
	public readonly bool isLocal = false;

	public PhotonPlayer(bool isLocal, int actorID, string name)
	{
		this.isLocal = isLocal;
		this.actorID = actorID;
		nameField = name;
		customProperties = new Hashtable();
	}

	public int ID
	{
		get { return actorID; }
		internal set { actorID = value; }
	}

	public string name
	{
		get { return nameField; }
		set
		{
			if (!isLocal)
			{
				UnityEngine.Debug.LogError("Error: Cannot change the name of a remote player!");
				return;
			}
			if (string.IsNullOrEmpty(value) || value.Equals(nameField)) return;
			nameField = value;
			if (PhotonNetwork.inRoom) PhotonServer.SetNickName(PhotonServer.local, value);
		}
	}
	internal void SetNameFromServer(string value) { nameField = value; }

	public string userId { get; internal set; }

	public bool isMasterClient { get { return PhotonNetwork.inRoom && PhotonNetwork.masterClient == this; } }

	public Hashtable customProperties { get; internal set; }

	// Merges the properties (a null value removes its key); the server hands them to the others in the room.
	public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
	{
		if (propertiesToSet == null) return;
		if (!isLocal)
		{
			UnityEngine.Debug.LogError("Error: this stand-in changes only the local player's properties.");
			return;
		}
		Hashtable copy = PhotonServer.Copy(propertiesToSet);
		Merge(customProperties, copy);
		if (PhotonNetwork.inRoom) PhotonServer.SetPlayerProperties(PhotonServer.local, copy);
		PhotonServer.ToLocal(() => PhotonNetwork.SendMonoMessage("OnPhotonPlayerPropertiesChanged", new object[] { this, copy }));
	}

	internal static void Merge(Hashtable target, Hashtable changes)
	{
		foreach (System.Collections.DictionaryEntry e in changes)
		{
			if (e.Value == null) target.Remove(e.Key);
			else target[e.Key] = e.Value;
		}
	}

	public static PhotonPlayer Find(int ID)
	{
		foreach (PhotonPlayer p in PhotonNetwork.playerList)
			if (p.ID == ID) return p;
		return null;
	}

	public int CompareTo(PhotonPlayer other) { return other == null ? 1 : ID.CompareTo(other.ID); }
	public bool Equals(PhotonPlayer other) { return ReferenceEquals(this, other); }

	public override string ToString()
	{
		if (string.IsNullOrEmpty(name)) return string.Format("#{0:00}{1}", ID, isMasterClient ? "(master)" : "");
		return string.Format("'{0}'{1}", name, isMasterClient ? "(master)" : "");
	}
}
