// Stand-in for the Photon Cloud that PUN connects to (not a PUN type): the multiplayer server, in this
// process. It keeps the connected clients (this process's PhotonNetwork client, and other players' devices
// that a test connects through PhotonServer.Client), the rooms with their players, properties and cached
// events, the lobby's room list and the friend look-up. What it sends to this process's client arrives on a
// later frame (run from the engine stand-in's frame loop); what it sends to another device is recorded in
// that Client's `received` list, since no second device runs here.
// Two programs share one server through a folder both name (`folder`): the server's clients and rooms are kept in
// photon-server.json there, read before each operation and written after it under a file lock; each program
// takes the messages queued for its own client from the file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonServer
{
	// The folder two programs share the server through (null: this process only).
	public static string folder;

	// This process's client (PhotonNetwork).
	public static Client local { get; private set; }

	static readonly List<Client> clients = new List<Client>();
	static readonly Dictionary<string, ServerRoom> rooms = new Dictionary<string, ServerRoom>();
	static readonly List<KeyValuePair<int, Action>> toLocal = new List<KeyValuePair<int, Action>>();
	static bool roomListPosted;

	static PhotonServer()
	{
		local = new Client(true, new PhotonPlayer(true, -1, ""));
		EngineLoop.onUpdate += Pump;
		EngineLoop.onReset += Reset;
	}

	// Forgets every client, room and pending message: a fresh server for the next test.
	public static void Reset()
	{
		clients.Clear();
		rooms.Clear();
		toLocal.Clear();
		roomListPosted = false;
		folder = null;
		local = new Client(true, new PhotonPlayer(true, -1, ""));
		PhotonNetwork.ResetClient();
	}

	// One message the server sent to a client.
	public sealed class Message
	{
		// "Join", "Leave", "RPC", "Instantiate", "Properties", "Name", "RoomProperties" or "RoomState".
		public string type;
		// Actor number of the player who caused it.
		public int sender;
		public int viewID;
		// The RPC's method, the instantiated prefab, or the player's name.
		public string name;
		public object[] parameters;
		public Hashtable properties;
		internal PhotonPlayer player;
		internal string userId;
		internal int newMaster;
		internal bool cleanup;
		internal int[] viewIDs;
		internal Vector3 position;
		internal Quaternion rotation;
		internal int group;
		internal byte maxPlayers;
		internal bool open, visible;

		public override string ToString() { return type + " from #" + sender + " " + name + (viewID != 0 ? " view " + viewID : ""); }
	}

	// One connection to the server: this process's client, or another player's device that a test drives.
	public sealed class Client
	{
		public bool isLocal { get { return this == local; } }
		// The player as this process's client sees it.
		public PhotonPlayer player { get; internal set; }
		internal string key = Guid.NewGuid().ToString();
		public string nickName { get; internal set; }
		public string userId { get; internal set; }
		public bool connected { get; internal set; }
		public string roomName { get { return room == null ? null : room.name; } }
		public int actorNr { get; internal set; }
		// What the server sent to this device (another device only).
		public readonly List<Message> received = new List<Message>();
		internal Hashtable properties = new Hashtable();
		internal ServerRoom room;
		internal int lastViewId;

		internal Client(bool isLocal, PhotonPlayer player)
		{
			this.player = player;
		}

		// Another player's device, connected to the server under this name and user id (the id friends look up).
		public Client(string nickName, string userId = null) : this(false, new PhotonPlayer(false, -1, nickName))
		{
			this.nickName = nickName;
			this.userId = string.IsNullOrEmpty(userId) ? nickName : userId;
			player.userId = this.userId;
			Connect(this, this.userId);
		}

		public bool CreateRoom(string roomName, RoomOptions options = null) { return PhotonServer.CreateRoom(this, roomName, options) == ErrorCode.Ok; }
		public bool JoinRoom(string roomName) { return PhotonServer.JoinRoom(this, roomName) == ErrorCode.Ok; }
		public void LeaveRoom() { PhotonServer.LeaveRoom(this); }
		public void Disconnect() { PhotonServer.Disconnect(this); }

		public void SetCustomProperties(Hashtable propertiesToSet)
		{
			Hashtable copy = Copy(propertiesToSet);
			PhotonPlayer.Merge(properties, copy);
			if (room != null) SetPlayerProperties(this, copy);
		}

		// Instantiates a prefab from Resources for this device: the server caches it in the room and this
		// process's client builds it (owned by this player) on a later frame. Returns the first view id.
		public int Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group = 0, object[] data = null)
		{
			if (room == null)
			{
				Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room.");
				return 0;
			}
			GameObject prefab = Resources.Load<GameObject>(prefabName);
			int views = prefab == null ? 0 : prefab.GetComponentsInChildren<PhotonView>(true).Length;
			if (views == 0)
			{
				Debug.LogError("PhotonNetwork.Instantiate() can only instantiate objects with a PhotonView component: " + prefabName);
				return 0;
			}
			int[] ids = AllocateViewIds(this, views);
			RaiseInstantiate(this, prefabName, position, rotation, group, Copy(data), ids);
			return ids[0];
		}

		public void RPC(int viewID, string methodName, PhotonTargets target, params object[] parameters)
		{
			RaiseRpc(this, viewID, methodName, Copy(parameters ?? new object[0]), target, null);
		}

		public override string ToString() { return (isLocal ? "local " : "") + "client '" + nickName + "' #" + actorNr + (room != null ? " in " + room.name : ""); }
	}

	internal sealed class ServerRoom
	{
		public string name;
		public byte maxPlayers;
		public bool open, visible, cleanupCacheOnLeave;
		public Hashtable properties;
		public string[] lobbyProperties;
		public readonly List<Client> actors = new List<Client>();
		public int lastActorNr;
		public int masterActorNr;
		public readonly List<Message> cache = new List<Message>();
	}

	// What the local client gets back when it enters a room.
	internal sealed class JoinAnswer
	{
		public string name;
		public byte maxPlayers;
		public bool open, visible, created;
		public Hashtable properties;
		public string[] lobbyProperties;
		public int actorNr, masterActorNr;
		public List<Message> others = new List<Message>();
		public List<Message> cache = new List<Message>();
	}

	// ---- delivery to this process's client: on a later frame, in order ----

	internal static void ToLocal(Action action)
	{
		toLocal.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
	}

	static void Pump()
	{
		if (folder != null && clients.Contains(local) && File.GetLastWriteTimeUtc(StateFile) != seen)
			using (Open()) PhotonNetwork.ReceiveRoomList(RoomList());
		int i = 0;
		while (i < toLocal.Count)
		{
			if (toLocal[i].Key >= Time.frameCount) { i++; continue; }
			Action action = toLocal[i].Value;
			toLocal.RemoveAt(i);
			try { action(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}

	static void Send(Client to, Message m)
	{
		if (to.isLocal) ToLocal(() => PhotonNetwork.Receive(m));
		else to.received.Add(m);
	}

	static void LobbyChanged()
	{
		if (roomListPosted) return;
		roomListPosted = true;
		ToLocal(() =>
		{
			roomListPosted = false;
			PhotonNetwork.ReceiveRoomList(RoomList());
		});
	}

	// ---- the shared folder: the state is read at the first of nested operations and written after the last ----

	class State { public List<Client> clients; public Dictionary<string, ServerRoom> rooms; }
	static string StateFile { get { return Path.Combine(folder, "photon-server.json"); } }
	static int depth;
	static FileStream gate;
	static DateTime seen;

	internal static IDisposable Open()
	{
		if (folder == null) return null;
		if (depth++ == 0)
		{
			gate = LockFile(Path.Combine(folder, "photon-server.lock"));
			if (File.Exists(StateFile))
			{
				State s = JsonConvert.DeserializeObject<State>(File.ReadAllText(StateFile), Json);
				clients.Clear();
				clients.AddRange(s.clients);
				rooms.Clear();
				foreach (KeyValuePair<string, ServerRoom> r in s.rooms) rooms.Add(r.Key, r.Value);
				// This program's client stays the one object PhotonNetwork holds.
				Client me = clients.Find(c => c.key == local.key);
				if (me != null)
				{
					foreach (FieldInfo f in typeof(Client).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						if (f.FieldType != typeof(PhotonPlayer)) f.SetValue(local, f.GetValue(me));
					clients[clients.IndexOf(me)] = local;
					if (local.room != null) local.room.actors[local.room.actors.IndexOf(me)] = local;
					foreach (Message m in local.received) ToLocal(() => PhotonNetwork.Receive(m));
					local.received.Clear();
				}
			}
		}
		return new Closer();
	}

	sealed class Closer : IDisposable
	{
		public void Dispose()
		{
			if (--depth > 0) return;
			File.WriteAllText(StateFile, JsonConvert.SerializeObject(new State { clients = clients, rooms = rooms }, Json));
			seen = File.GetLastWriteTimeUtc(StateFile);
			gate.Dispose();
		}
	}

	// Waits for the other program to let go of the lock file.
	public static FileStream LockFile(string path)
	{
		for (;;)
		{
			try { return new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None); }
			catch (IOException) { System.Threading.Thread.Sleep(1); }
		}
	}

	// Every field as it is (no players: the other program has its own), and property values with their types.
	static readonly JsonSerializerSettings Json = new JsonSerializerSettings
	{
		PreserveReferencesHandling = PreserveReferencesHandling.Objects, ContractResolver = new Fields(), Converters = { new Typed() }
	};

	class Fields : DefaultContractResolver
	{
		protected override JsonObjectContract CreateObjectContract(Type t)
		{
			JsonObjectContract c = base.CreateObjectContract(t);
			c.DefaultCreator = () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			c.DefaultCreatorNonPublic = false;
			return c;
		}

		protected override List<MemberInfo> GetSerializableMembers(Type t)
		{
			return t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(f => f.FieldType != typeof(PhotonPlayer)).Cast<MemberInfo>().ToList();
		}

		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty p = base.CreateProperty(member, memberSerialization);
			p.Readable = p.Writable = true;
			return p;
		}
	}

	class Typed : JsonConverter
	{
		public override bool CanConvert(Type t) { return t == typeof(object[]) || t == typeof(Hashtable); }

		public override void WriteJson(JsonWriter w, object value, JsonSerializer s)
		{
			Hashtable table = value as Hashtable;
			w.WriteStartArray();
			foreach (object v in table != null ? table.SelectMany(e => new[] { e.Key, e.Value }) : (object[])value)
			{
				w.WriteStartArray();
				w.WriteValue(v == null ? null : v.GetType().FullName);
				s.Serialize(w, v);
				w.WriteEndArray();
			}
			w.WriteEndArray();
		}

		public override object ReadJson(JsonReader r, Type t, object existing, JsonSerializer s)
		{
			if (r.TokenType == JsonToken.Null) return null;
			List<object> values = JArray.Load(r).Select(v => v[0].Type == JTokenType.Null ? null : v[1].ToObject(Type.GetType((string)v[0]), s)).ToList();
			if (t == typeof(object[])) return values.ToArray();
			Hashtable table = new Hashtable();
			for (int i = 0; i < values.Count; i += 2) table[values[i]] = values[i + 1];
			return table;
		}
	}

	// ---- the server's operations ----

	internal static void Connect(Client c, string userId)
	{
		using IDisposable shared = Open();
		c.userId = userId;
		c.player.userId = userId;
		c.connected = true;
		if (!clients.Contains(c)) clients.Add(c);
	}

	internal static void Disconnect(Client c)
	{
		using IDisposable shared = Open();
		LeaveRoom(c);
		c.connected = false;
		clients.Remove(c);
	}

	internal static int CreateRoom(Client c, string roomName, RoomOptions options)
	{
		using IDisposable shared = Open();
		if (!c.connected || c.room != null) return ErrorCode.OperationNotAllowedInCurrentState;
		if (string.IsNullOrEmpty(roomName)) roomName = Guid.NewGuid().ToString();
		if (rooms.ContainsKey(roomName)) return ErrorCode.GameIdAlreadyExists;
		if (options == null) options = new RoomOptions();
		ServerRoom r = new ServerRoom
		{
			name = roomName,
			maxPlayers = options.maxPlayers,
			open = options.isOpen,
			visible = options.isVisible,
			cleanupCacheOnLeave = options.cleanupCacheOnLeave,
			properties = Copy(options.customRoomProperties) ?? new Hashtable(),
			lobbyProperties = options.customRoomPropertiesForLobby ?? new string[0]
		};
		rooms.Add(roomName, r);
		Enter(c, r, true);
		return ErrorCode.Ok;
	}

	internal static int JoinRoom(Client c, string roomName)
	{
		using IDisposable shared = Open();
		if (!c.connected || c.room != null) return ErrorCode.OperationNotAllowedInCurrentState;
		ServerRoom r;
		if (roomName == null || !rooms.TryGetValue(roomName, out r)) return ErrorCode.GameDoesNotExist;
		if (!r.open) return ErrorCode.GameClosed;
		if (r.maxPlayers > 0 && r.actors.Count >= r.maxPlayers) return ErrorCode.GameFull;
		Enter(c, r, false);
		return ErrorCode.Ok;
	}

	internal static string ErrorMessage(int code)
	{
		switch (code)
		{
			case ErrorCode.GameDoesNotExist: return "Game does not exist";
			case ErrorCode.GameClosed: return "Game closed";
			case ErrorCode.GameFull: return "Game full";
			case ErrorCode.GameIdAlreadyExists: return "A game with the specified id already exist.";
			default: return "Operation not allowed in current state";
		}
	}

	static void Enter(Client c, ServerRoom r, bool created)
	{
		if (c.isLocal)
		{
			c.nickName = c.player.name;
			c.properties = Copy(c.player.customProperties);
		}
		c.room = r;
		c.actorNr = ++r.lastActorNr;
		c.lastViewId = 0;
		if (r.actors.Count == 0) r.masterActorNr = c.actorNr;

		foreach (Client other in r.actors) Send(other, JoinMessage(c));
		r.actors.Add(c);

		if (c.isLocal)
		{
			JoinAnswer answer = new JoinAnswer
			{
				name = r.name, maxPlayers = r.maxPlayers, open = r.open, visible = r.visible, created = created,
				properties = Copy(r.properties), lobbyProperties = r.lobbyProperties,
				actorNr = c.actorNr, masterActorNr = r.masterActorNr
			};
			foreach (Client other in r.actors)
				if (other != c) answer.others.Add(JoinMessage(other));
			answer.cache.AddRange(r.cache);
			ToLocal(() => PhotonNetwork.JoinedRoom(answer));
		}
		else
		{
			// Another device gets the players already inside and the room's cached events.
			foreach (Client other in r.actors)
				if (other != c) c.received.Add(JoinMessage(other));
			c.received.AddRange(r.cache);
		}
		LobbyChanged();
	}

	static Message JoinMessage(Client c)
	{
		return new Message { type = "Join", sender = c.actorNr, name = c.nickName, userId = c.userId, player = c.player, properties = Copy(c.properties) };
	}

	internal static void LeaveRoom(Client c)
	{
		using IDisposable shared = Open();
		ServerRoom r = c.room;
		if (r == null) return;
		int actor = c.actorNr;
		r.actors.Remove(c);
		c.room = null;
		c.actorNr = 0;
		if (r.cleanupCacheOnLeave) r.cache.RemoveAll(m => m.sender == actor);

		int newMaster = 0;
		if (r.actors.Count == 0) rooms.Remove(r.name);
		else if (r.masterActorNr == actor)
		{
			r.masterActorNr = r.actors.Min(a => a.actorNr);
			newMaster = r.masterActorNr;
		}
		foreach (Client other in r.actors)
			Send(other, new Message { type = "Leave", sender = actor, player = c.player, newMaster = newMaster, cleanup = r.cleanupCacheOnLeave });
		LobbyChanged();
	}

	internal static void SetPlayerProperties(Client c, Hashtable changes)
	{
		using IDisposable shared = Open();
		if (c.isLocal) PhotonPlayer.Merge(c.properties, changes);
		if (c.room == null) return;
		foreach (Client other in c.room.actors)
			if (other != c) Send(other, new Message { type = "Properties", sender = c.actorNr, player = c.player, properties = Copy(changes) });
	}

	internal static void SetNickName(Client c, string nickName)
	{
		using IDisposable shared = Open();
		c.nickName = nickName;
		if (c.room == null) return;
		foreach (Client other in c.room.actors)
			if (other != c) Send(other, new Message { type = "Name", sender = c.actorNr, player = c.player, name = nickName });
	}

	internal static void SetRoomState(Client c, byte maxPlayers, bool open, bool visible)
	{
		using IDisposable shared = Open();
		ServerRoom r = c.room;
		if (r == null) return;
		r.maxPlayers = maxPlayers;
		r.open = open;
		r.visible = visible;
		foreach (Client other in r.actors)
			if (other != c) Send(other, new Message { type = "RoomState", sender = c.actorNr, maxPlayers = maxPlayers, open = open, visible = visible });
		LobbyChanged();
	}

	internal static void SetRoomProperties(Client c, Hashtable changes)
	{
		using IDisposable shared = Open();
		ServerRoom r = c.room;
		if (r == null) return;
		PhotonPlayer.Merge(r.properties, changes);
		foreach (Client actor in r.actors)
			Send(actor, new Message { type = "RoomProperties", sender = c.actorNr, properties = Copy(changes) });
		LobbyChanged();
	}

	internal static int[] AllocateViewIds(Client c, int count)
	{
		using IDisposable shared = Open();
		int[] ids = new int[count];
		for (int i = 0; i < count; i++) ids[i] = c.actorNr * PhotonNetwork.MAX_VIEW_IDS + (++c.lastViewId);
		return ids;
	}

	// An instantiation is cached in the room, so players who join later build the object too.
	internal static void RaiseInstantiate(Client c, string prefabName, Vector3 position, Quaternion rotation, int group, object[] data, int[] viewIDs)
	{
		using IDisposable shared = Open();
		ServerRoom r = c.room;
		if (r == null) return;
		Message m = new Message
		{
			type = "Instantiate", sender = c.actorNr, player = c.player, name = prefabName, viewID = viewIDs[0], viewIDs = viewIDs,
			position = position, rotation = rotation, group = group, parameters = data
		};
		r.cache.Add(m);
		foreach (Client other in r.actors)
			if (other != c) Send(other, m);
	}

	internal static void RaiseRpc(Client c, int viewID, string methodName, object[] parameters, PhotonTargets target, PhotonPlayer targetPlayer)
	{
		using IDisposable shared = Open();
		ServerRoom r = c.room;
		if (r == null) return;
		Message m = new Message { type = "RPC", sender = c.actorNr, player = c.player, viewID = viewID, name = methodName, parameters = parameters };
		if (targetPlayer != null)
		{
			foreach (Client actor in r.actors)
				if (actor.actorNr == targetPlayer.ID) Send(actor, m);
			return;
		}
		if (target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered || target == PhotonTargets.AllBufferedViaServer)
			r.cache.Add(m);

		bool isMaster = r.masterActorNr == c.actorNr;
		foreach (Client actor in r.actors)
		{
			bool self = actor == c;
			bool deliver;
			switch (target)
			{
				case PhotonTargets.AllViaServer:
				case PhotonTargets.AllBufferedViaServer:
					deliver = true;
					break;
				case PhotonTargets.MasterClient:
					deliver = actor.actorNr == r.masterActorNr && !self;
					break;
				default:
					deliver = !self;
					break;
			}
			if (deliver) Send(actor, m);
		}
		// Another device runs its own "All" and master-client calls at once: recorded as it gets them.
		if (!c.isLocal && (target == PhotonTargets.All || target == PhotonTargets.AllBuffered || (target == PhotonTargets.MasterClient && isMaster)))
			c.received.Add(m);
	}

	internal static List<FriendInfo> FindFriends(string[] userIds)
	{
		using IDisposable shared = Open();
		List<FriendInfo> found = new List<FriendInfo>();
		foreach (string id in userIds ?? new string[0])
		{
			Client c = clients.FirstOrDefault(x => x.connected && x.userId == id);
			found.Add(new FriendInfo { Name = id, IsOnline = c != null, Room = c != null && c.room != null ? c.room.name : "" });
		}
		return found;
	}

	// The lobby lists the visible rooms, with the properties that were asked to be shown there.
	internal static RoomInfo[] RoomList()
	{
		using IDisposable shared = Open();
		List<RoomInfo> list = new List<RoomInfo>();
		foreach (ServerRoom r in rooms.Values)
		{
			if (!r.visible) continue;
			Hashtable shown = new Hashtable();
			foreach (string key in r.lobbyProperties)
				if (r.properties.ContainsKey(key)) shown[key] = CopyValue(r.properties[key]);
			RoomInfo info = new RoomInfo(r.name, shown);
			info.SetState(r.maxPlayers, r.open, r.visible, r.actors.Count);
			list.Add(info);
		}
		return list.ToArray();
	}

	// ---- what Photon can send: values are copied as serializing them would, other types are refused ----

	internal static Hashtable Copy(Hashtable table)
	{
		if (table == null) return null;
		Hashtable copy = new Hashtable();
		foreach (DictionaryEntry e in table) copy[CopyValue(e.Key)] = CopyValue(e.Value);
		return copy;
	}

	internal static object[] Copy(object[] values)
	{
		if (values == null) return null;
		object[] copy = new object[values.Length];
		for (int i = 0; i < values.Length; i++) copy[i] = CopyValue(values[i]);
		return copy;
	}

	internal static object CopyValue(object value)
	{
		if (value == null) return null;
		Type t = value.GetType();
		if (t == typeof(byte) || t == typeof(bool) || t == typeof(short) || t == typeof(int) || t == typeof(long) || t == typeof(float)
			|| t == typeof(double) || t == typeof(string) || t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Quaternion) || value is PhotonPlayer)
			return value;
		if (value is Hashtable) return Copy((Hashtable)value);
		if (t.IsArray && t.GetArrayRank() == 1)
		{
			Array a = (Array)value;
			Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
			for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i)), i);
			return copy;
		}
		throw new Exception("cannot serialize(): " + t);
	}
}
