// Stand-in for PlayFab's servers (no SDK type: the back end the SDK talks to), kept in this process. It holds the
// title's accounts (made at first login, keyed by custom id or Google id), their user data with its permission,
// the currencies "sm"/"hm", statistics and the leaderboards built from them, friends, inventory, store orders
// and coupons used, and it answers each client call from that state. Callbacks come on a later frame, as the
// SDK's do. The title's data ships as files in Resources/PlayFab: TitleData.json (the title data), Economy.json
// (currencies with their starting balances, catalog, coupons) and CloudScript.json (what the cloud-script
// functions read). Tests may take the server offline, mark a store order paid or accept a store receipt (which pays the
// player's open order of its item): nothing is paid otherwise. Its state is kept in a file in the device's persistent
// folder (EngineLoop.persistentDataPath), read at the first call and written after each one, so a later run logs the
// same device into the same account. EngineLoop.Reset forgets what is in memory. A Facebook account is linked by the
// token of the SDK's stand-in. Two programs share one server through a folder both name (`folder`): the file is kept
// there, and read again before each call under a file lock.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;
using PlayFab.Json;
using PlayFab.SharedModels;
using UnityEngine;

namespace PlayFab
{
	public static class PlayFabServer
	{
		// While true every call fails with ConnectionError, as with no network.
		public static bool offline;
		// The folder two programs share the server's file in (null: the persistent folder, this process only).
		public static string folder;

		// A test's own call: the order started with StartPurchase has been paid, so ConfirmPurchase completes it.
		public static bool MarkOrderPaid(string orderId)
		{
			Order order = orders.Find(o => o.id == orderId);
			if (order == null) return false;
			order.paid = true;
			return true;
		}

		// A test's own call: the store receipt passes validation (once) and grants the catalog item itemId.
		public static void AcceptReceipt(string receipt, string itemId) { acceptedReceipts[receipt] = itemId; }

		// The title's administrator, as on the server's dashboard: bans an account (its logins fail), sets a title data key.
		public static void BanUser(string playFabId) { ById(playFabId).banned = true; Save(); }
		public static void SetTitleData(string key, string value) { TitleData[key] = value; }

		internal class Failure : Exception
		{
			public readonly PlayFabErrorCode code;
			public Failure(PlayFabErrorCode code, string message) : base(message) { this.code = code; }
		}

		internal class Stat { public int value; public uint version; public long seq; }

		internal class Account
		{
			public string playFabId, customId, googleId, googleEmail, facebookId, displayName;
			public bool banned;
			public DateTime created;
			public DateTime? firstLogin, lastLogin;
			public readonly Dictionary<string, UserDataRecord> data = new Dictionary<string, UserDataRecord>();
			public uint dataVersion;
			public readonly Dictionary<string, int> currencies = new Dictionary<string, int>();
			public readonly Dictionary<string, Stat> stats = new Dictionary<string, Stat>();
			public readonly List<string> friends = new List<string>();
			public readonly List<ItemInstance> inventory = new List<ItemInstance>();
			public readonly List<string> pushTokens = new List<string>();
			public readonly List<WriteClientPlayerEventRequest> events = new List<WriteClientPlayerEventRequest>();
		}

		class Order
		{
			public string id;
			public Account owner;
			public List<ItemPurchaseRequest> items;
			public bool paid, confirmed;
		}

		class MatchResult { public string idWinner, idLoser; public int winnerTrophies, loserTrophies; public DateTime date; }

		// What the file holds: the lists and counters below, as they are.
		class State
		{
			public List<Account> accounts; public List<Order> orders; public List<MatchResult> matchResults;
			public Dictionary<string, string> acceptedReceipts; public HashSet<string> usedReceipts, redeemedCoupons;
			public long counter, statSeq;
		}
		static bool loaded;
		static readonly JsonSerializerSettings stateJson = new JsonSerializerSettings { PreserveReferencesHandling = PreserveReferencesHandling.Objects };
		static string StateFile { get { return Path.Combine(folder ?? EngineLoop.persistentDataPath, "playfab-server.json"); } }

		static readonly List<Account> accounts = new List<Account>();
		static readonly List<Order> orders = new List<Order>();
		static readonly Dictionary<string, string> acceptedReceipts = new Dictionary<string, string>();
		static readonly HashSet<string> usedReceipts = new HashSet<string>();
		static readonly HashSet<string> redeemedCoupons = new HashSet<string>();
		static readonly List<MatchResult> matchResults = new List<MatchResult>();
		/// <summary>
		/// Only one player is logged in at a time here. Each login replaces this field for every
		/// later call, and the SessionTicket it returns is never checked. The service instead
		/// authenticates each call by the session ticket it carries, so several players can be
		/// logged in at once.
		/// </summary>
		static Account session;
		static long counter, statSeq;
		static Dictionary<string, string> titleData;
		static JObject economy, cloudScript;

		static PlayFabServer()
		{
			EngineLoop.onReset += Reset;
		}

		static void Reset()
		{
			offline = false;
			folder = null;
			accounts.Clear(); orders.Clear(); acceptedReceipts.Clear(); usedReceipts.Clear(); redeemedCoupons.Clear();
			matchResults.Clear();
			session = null;
			counter = statSeq = 0;
			titleData = null; economy = cloudScript = null;
			loaded = false;
		}

		static void Load()
		{
			loaded = true;
			string id = session == null ? null : session.playFabId;
			accounts.Clear(); orders.Clear(); matchResults.Clear(); acceptedReceipts.Clear(); usedReceipts.Clear(); redeemedCoupons.Clear();
			session = null;
			if (!File.Exists(StateFile)) return;
			State state = JsonConvert.DeserializeObject<State>(File.ReadAllText(StateFile), stateJson);
			accounts.AddRange(state.accounts); orders.AddRange(state.orders); matchResults.AddRange(state.matchResults);
			foreach (KeyValuePair<string, string> r in state.acceptedReceipts) acceptedReceipts[r.Key] = r.Value;
			usedReceipts.UnionWith(state.usedReceipts); redeemedCoupons.UnionWith(state.redeemedCoupons);
			counter = state.counter; statSeq = state.statSeq;
			session = ById(id);
		}

		static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(StateFile));
			File.WriteAllText(StateFile, JsonConvert.SerializeObject(new State { accounts = accounts, orders = orders, matchResults = matchResults,
				acceptedReceipts = acceptedReceipts, usedReceipts = usedReceipts, redeemedCoupons = redeemedCoupons, counter = counter, statSeq = statSeq }, stateJson));
		}

		// === Calls and answers ===

		// Serves one client call: the server handles it now, the answer reaches the caller on a later frame.
		internal static void Serve<TRequest, TResult>(string api, TRequest request, Func<Account, TRequest, TResult> handler,
			Action<TResult> resultCallback, Action<PlayFabError> errorCallback, object customData, bool needsLogin)
			where TRequest : PlayFabRequestCommon where TResult : PlayFabResultCommon
		{
			PlayFabError error = null;
			TResult result = null;
			// Two programs share the folder: one call at a time (the lock is the Photon stand-in's, the same file lock).
			using FileStream gate = folder != null && !offline ? PhotonServer.LockFile(Path.Combine(folder, "playfab-server.lock")) : null;
			if (!offline && (!loaded || folder != null)) Load();
			if (offline)
				error = Error(api, PlayFabErrorCode.ConnectionError, "Cannot resolve destination host", 0);
			else if (request == null)
				error = Error(api, PlayFabErrorCode.InvalidParams, "The request is missing", 400);
			else if (needsLogin && session == null)
				error = Error(api, PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method", 401);
			else
			{
				try { result = handler(session, request); }
				catch (Failure f) { error = Error(api, f.code, f.Message, 400); }
				Save();
			}

			if (error != null)
			{
				error.CustomData = customData;
				Later(() =>
				{
					if (errorCallback != null) errorCallback(error);
					else Debug.LogWarning(error.GenerateErrorReport());
				});
				return;
			}
			result.Request = request;
			result.CustomData = customData;
			Later(() => { if (resultCallback != null) resultCallback(result); });
		}

		static PlayFabError Error(string api, PlayFabErrorCode code, string message, int httpCode)
		{
			return new PlayFabError { ApiEndpoint = "/Client/" + api, Error = code, ErrorMessage = message, HttpCode = httpCode, HttpStatus = httpCode == 0 ? null : httpCode == 401 ? "Unauthorized" : "BadRequest" };
		}

		static void Later(Action action) { EngineLoop.Later(action); }


		static Failure Fail(PlayFabErrorCode code, string message) { return new Failure(code, message); }

		// === The title's data files ===

		static string DataFile(string name) { return Path.Combine(UnityEngine.Resources.folder, "PlayFab", name); }

		static JObject ReadJson(string name)
		{
			string path = DataFile(name);
			if (!File.Exists(path))
			{
				Debug.LogWarning("PlayFab stand-in: no " + path);
				return new JObject();
			}
			return JObject.Parse(File.ReadAllText(path));
		}

		static Dictionary<string, string> TitleData
		{
			get { return titleData ?? (titleData = ReadJson("TitleData.json").ToObject<Dictionary<string, string>>()); }
		}

		static JObject Economy { get { return economy ?? (economy = ReadJson("Economy.json")); } }
		static JObject CloudScript { get { return cloudScript ?? (cloudScript = ReadJson("CloudScript.json")); } }

		// A fresh copy each time, so what a caller changes never reaches the server.
		static List<CatalogItem> Catalog()
		{
			JToken items = Economy["Catalog"];
			return items == null ? new List<CatalogItem>() : items.ToObject<List<CatalogItem>>();
		}

		static Dictionary<string, int> StartingBalances()
		{
			JToken currencies = Economy["VirtualCurrencies"];
			return currencies == null ? new Dictionary<string, int>() : currencies.ToObject<Dictionary<string, int>>();
		}

		static T Copy<T>(T value) { return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value)); }

		// === Accounts ===

		static string NextId() { counter++; return (0x1000000000000000L + counter).ToString("X16"); }

		static Account NewAccount()
		{
			var account = new Account { playFabId = NextId(), created = DateTime.UtcNow };
			foreach (KeyValuePair<string, int> currency in StartingBalances()) account.currencies[currency.Key] = currency.Value;
			accounts.Add(account);
			return account;
		}

		static Account ById(string playFabId) { return accounts.Find(a => a.playFabId == playFabId); }

		static Account ByName(string displayName)
		{
			return accounts.Find(a => a.displayName != null && string.Equals(a.displayName, displayName, StringComparison.OrdinalIgnoreCase));
		}

		static LoginResult LogIn(Account account, bool created)
		{
			if (account.banned) throw Fail(PlayFabErrorCode.AccountBanned, "The account making this request is currently banned");
			DateTime? previous = account.lastLogin;
			account.lastLogin = DateTime.UtcNow;
			if (account.firstLogin == null) account.firstLogin = account.lastLogin;
			session = account;
			counter++;
			return new LoginResult { PlayFabId = account.playFabId, SessionTicket = account.playFabId + "-" + counter.ToString("X"), NewlyCreated = created, LastLoginTime = previous };
		}

		internal static LoginResult LoginWithCustomID(Account me, LoginWithCustomIDRequest request)
		{
			if (string.IsNullOrEmpty(request.CustomId)) throw Fail(PlayFabErrorCode.InvalidParams, "CustomId is required");
			Account account = accounts.Find(a => a.customId == request.CustomId);
			bool created = account == null;
			if (created)
			{
				if (request.CreateAccount != true) throw Fail(PlayFabErrorCode.AccountNotFound, "User not found");
				account = NewAccount();
				account.customId = request.CustomId;
			}
			return LogIn(account, created);
		}

		static string GoogleAccountOf(string token, out string email)
		{
			string id;
			if (!GooglePlayGames.PlayGamesPlatform.AccountForToken(token, out id, out email))
				throw Fail(PlayFabErrorCode.InvalidGoogleToken, "Invalid Google token");
			return id;
		}

		internal static LoginResult LoginWithGoogleAccount(Account me, LoginWithGoogleAccountRequest request)
		{
			string email;
			string googleId = GoogleAccountOf(request.AccessToken, out email);
			Account account = accounts.Find(a => a.googleId == googleId);
			bool created = account == null;
			if (created)
			{
				if (request.CreateAccount != true) throw Fail(PlayFabErrorCode.AccountNotFound, "User not found");
				account = NewAccount();
				account.googleId = googleId;
				account.googleEmail = email;
			}
			return LogIn(account, created);
		}

		internal static LinkGoogleAccountResult LinkGoogleAccount(Account me, LinkGoogleAccountRequest request)
		{
			string email;
			string googleId = GoogleAccountOf(request.AccessToken, out email);
			if (me.googleId == googleId) return new LinkGoogleAccountResult();
			if (me.googleId != null) throw Fail(PlayFabErrorCode.AccountAlreadyLinked, "This account is already linked to another Google account");
			Account other = accounts.Find(a => a.googleId == googleId);
			if (other != null)
			{
				if (request.ForceLink != true) throw Fail(PlayFabErrorCode.LinkedAccountAlreadyClaimed, "This Google account is already linked to another player");
				other.googleId = other.googleEmail = null;
			}
			me.googleId = googleId;
			me.googleEmail = email;
			return new LinkGoogleAccountResult();
		}

		internal static LinkFacebookAccountResult LinkFacebookAccount(Account me, LinkFacebookAccountRequest request)
		{
			string facebookId;
			if (!Facebook.Unity.FB.UserForToken(request.AccessToken, out facebookId)) throw Fail(PlayFabErrorCode.InvalidParams, "Invalid Facebook token");
			if (me.facebookId == facebookId) return new LinkFacebookAccountResult();
			if (me.facebookId != null) throw Fail(PlayFabErrorCode.AccountAlreadyLinked, "This account is already linked to another Facebook account");
			Account other = accounts.Find(a => a.facebookId == facebookId);
			if (other != null)
			{
				if (request.ForceLink != true) throw Fail(PlayFabErrorCode.LinkedAccountAlreadyClaimed, "This Facebook account is already linked to another player");
				other.facebookId = null;
			}
			me.facebookId = facebookId;
			return new LinkFacebookAccountResult();
		}

		internal static UnlinkGoogleAccountResult UnlinkGoogleAccount(Account me, UnlinkGoogleAccountRequest request)
		{
			if (me.googleId == null) throw Fail(PlayFabErrorCode.AccountNotLinked, "No Google account is linked");
			me.googleId = me.googleEmail = null;
			return new UnlinkGoogleAccountResult();
		}

		// === Title and user data ===

		internal static GetTitleDataResult GetTitleData(Account me, GetTitleDataRequest request)
		{
			var data = new Dictionary<string, string>();
			foreach (KeyValuePair<string, string> entry in TitleData)
				if (request.Keys == null || request.Keys.Count == 0 || request.Keys.Contains(entry.Key))
					data[entry.Key] = entry.Value;
			return new GetTitleDataResult { Data = data };
		}

		static UserAccountInfo AccountInfo(Account account, bool own)
		{
			var info = new UserAccountInfo
			{
				PlayFabId = account.playFabId,
				Created = account.created,
				TitleInfo = new UserTitleInfo { DisplayName = account.displayName, Created = account.created, FirstLogin = account.firstLogin, LastLogin = account.lastLogin, isBanned = account.banned }
			};
			if (own)
			{
				if (account.customId != null) info.CustomIdInfo = new UserCustomIdInfo { CustomId = account.customId };
				if (account.googleId != null) info.GoogleInfo = new UserGoogleInfo { GoogleId = account.googleId, GoogleEmail = account.googleEmail };
				if (account.facebookId != null) info.FacebookInfo = new UserFacebookInfo { FacebookId = account.facebookId };
			}
			return info;
		}

		// Another player's combined info holds only what is public: account basics and public user data.
		internal static GetUserCombinedInfoResult GetUserCombinedInfo(Account me, GetUserCombinedInfoRequest request)
		{
			Account target = me;
			if (!string.IsNullOrEmpty(request.PlayFabId)) target = ById(request.PlayFabId);
			else if (!string.IsNullOrEmpty(request.TitleDisplayName)) target = ByName(request.TitleDisplayName);
			if (target == null) throw Fail(PlayFabErrorCode.AccountNotFound, "User not found");
			bool own = target == me;

			var result = new GetUserCombinedInfoResult { PlayFabId = target.playFabId };
			if (request.GetAccountInfo != false) result.AccountInfo = AccountInfo(target, own);
			if (own && request.GetVirtualCurrency != false) result.VirtualCurrency = new Dictionary<string, int>(target.currencies);
			if (own && request.GetInventory != false) result.Inventory = Copy(target.inventory);
			if (request.GetUserData != false)
			{
				result.Data = new Dictionary<string, UserDataRecord>();
				foreach (KeyValuePair<string, UserDataRecord> entry in target.data)
				{
					if (!own && entry.Value.Permission != UserDataPermission.Public) continue;
					if (request.UserDataKeys != null && request.UserDataKeys.Count > 0 && !request.UserDataKeys.Contains(entry.Key)) continue;
					result.Data[entry.Key] = new UserDataRecord { Value = entry.Value.Value, LastUpdated = entry.Value.LastUpdated, Permission = entry.Value.Permission };
				}
				result.DataVersion = target.dataVersion;
			}
			return result;
		}

		// A null value removes its key, as do KeysToRemove; the permission applies to the keys written.
		internal static UpdateUserDataResult UpdateUserData(Account me, UpdateUserDataRequest request)
		{
			if (request.Data != null)
				foreach (KeyValuePair<string, string> entry in request.Data)
				{
					if (string.IsNullOrEmpty(entry.Key)) throw Fail(PlayFabErrorCode.InvalidParams, "Empty user data key");
					if (entry.Value == null) me.data.Remove(entry.Key);
					else me.data[entry.Key] = new UserDataRecord { Value = entry.Value, LastUpdated = DateTime.UtcNow, Permission = request.Permission ?? UserDataPermission.Private };
				}
			if (request.KeysToRemove != null)
				foreach (string key in request.KeysToRemove) me.data.Remove(key);
			me.dataVersion++;
			return new UpdateUserDataResult { DataVersion = me.dataVersion };
		}

		// Display names are 3 to 25 characters and unique in the title (whatever the case).
		internal static UpdateUserTitleDisplayNameResult UpdateUserTitleDisplayName(Account me, UpdateUserTitleDisplayNameRequest request)
		{
			string name = request.DisplayName;
			if (name == null || name.Length < 3 || name.Length > 25) throw Fail(PlayFabErrorCode.InvalidParams, "DisplayName must be between 3 and 25 characters");
			Account other = ByName(name);
			if (other != null && other != me) throw Fail(PlayFabErrorCode.NameNotAvailable, "Name not available");
			me.displayName = name;
			return new UpdateUserTitleDisplayNameResult { DisplayName = name };
		}

		// === Statistics and leaderboards ===

		internal static GetPlayerStatisticsResult GetPlayerStatistics(Account me, GetPlayerStatisticsRequest request)
		{
			var list = new List<StatisticValue>();
			foreach (KeyValuePair<string, Stat> stat in me.stats)
				if (request.StatisticNames == null || request.StatisticNames.Count == 0 || request.StatisticNames.Contains(stat.Key))
					list.Add(new StatisticValue { StatisticName = stat.Key, Value = stat.Value.value, Version = stat.Value.version });
			return new GetPlayerStatisticsResult { Statistics = list };
		}

		internal static UpdatePlayerStatisticsResult UpdatePlayerStatistics(Account me, UpdatePlayerStatisticsRequest request)
		{
			// Each update replaces the value outright, and clients may always post. The service
			// combines a new value by the statistic's aggregation method (last, minimum, maximum
			// or sum), and it refuses client updates unless the title allows clients to post
			// statistics.
			if (request.Statistics == null || request.Statistics.Count == 0) throw Fail(PlayFabErrorCode.InvalidParams, "No statistics to update");
			if (request.Statistics.Any(s => s == null || string.IsNullOrEmpty(s.StatisticName))) throw Fail(PlayFabErrorCode.InvalidParams, "StatisticName is required");
			foreach (StatisticUpdate update in request.Statistics)
			{
				Stat stat;
				if (!me.stats.TryGetValue(update.StatisticName, out stat)) me.stats[update.StatisticName] = stat = new Stat();
				stat.value = update.Value;
				if (update.Version != null) stat.version = update.Version.Value;
				stat.seq = ++statSeq;
			}
			return new UpdatePlayerStatisticsResult();
		}

		// Highest value first; on a tie, who reached it first. Players in 'always' appear with 0 when they have no value.
		static List<PlayerLeaderboardEntry> Ranking(string statistic, IEnumerable<Account> players, ICollection<Account> always)
		{
			var ranked = new List<KeyValuePair<Account, Stat>>();
			foreach (Account account in players)
			{
				Stat stat;
				if (statistic != null && account.stats.TryGetValue(statistic, out stat)) ranked.Add(new KeyValuePair<Account, Stat>(account, stat));
				else if (always.Contains(account)) ranked.Add(new KeyValuePair<Account, Stat>(account, new Stat { seq = long.MaxValue }));
			}
			return ranked.OrderByDescending(p => p.Value.value).ThenBy(p => p.Value.seq)
				.Select((p, i) => new PlayerLeaderboardEntry { PlayFabId = p.Key.playFabId, DisplayName = p.Key.displayName, StatValue = p.Value.value, Position = i })
				.ToList();
		}

		static int Count(int? max) { return Math.Max(0, Math.Min(max ?? 10, 100)); }

		internal static GetLeaderboardResult GetLeaderboard(Account me, GetLeaderboardRequest request)
		{
			List<PlayerLeaderboardEntry> all = Ranking(request.StatisticName, accounts, new Account[0]);
			return new GetLeaderboardResult { Leaderboard = all.Skip(Math.Max(0, request.StartPosition)).Take(Count(request.MaxResultsCount)).ToList() };
		}

		// A window of the global ranking with the player in its middle (the player counts even without a value).
		internal static GetLeaderboardAroundCurrentUserResult GetLeaderboardAroundCurrentUser(Account me, GetLeaderboardAroundCurrentUserRequest request)
		{
			List<PlayerLeaderboardEntry> all = Ranking(request.StatisticName, accounts, new[] { me });
			int count = Count(request.MaxResultsCount);
			int mine = all.FindIndex(e => e.PlayFabId == me.playFabId);
			int start = Math.Max(0, Math.Min(mine - count / 2, all.Count - count));
			return new GetLeaderboardAroundCurrentUserResult { Leaderboard = all.Skip(start).Take(count).ToList() };
		}

		// The player and every friend, ranked among themselves.
		internal static GetLeaderboardResult GetFriendLeaderboard(Account me, GetFriendLeaderboardRequest request)
		{
			List<Account> players = new List<Account> { me };
			players.AddRange(me.friends.Select(ById).Where(a => a != null));
			List<PlayerLeaderboardEntry> all = Ranking(request.StatisticName, players, players);
			return new GetLeaderboardResult { Leaderboard = all.Skip(Math.Max(0, request.StartPosition)).Take(Count(request.MaxResultsCount)).ToList() };
		}

		// === Friends ===

		internal static GetFriendsListResult GetFriendsList(Account me, GetFriendsListRequest request)
		{
			var friends = new List<ClientModels.FriendInfo>();
			foreach (Account friend in me.friends.Select(ById).Where(a => a != null))
				friends.Add(new ClientModels.FriendInfo { FriendPlayFabId = friend.playFabId, TitleDisplayName = friend.displayName, Tags = new List<string>() });
			return new GetFriendsListResult { Friends = friends };
		}

		// Removes the friend from the player's own list only.
		internal static RemoveFriendResult RemoveFriend(Account me, RemoveFriendRequest request)
		{
			if (string.IsNullOrEmpty(request.FriendPlayFabId)) throw Fail(PlayFabErrorCode.InvalidParams, "FriendPlayFabId is required");
			me.friends.Remove(request.FriendPlayFabId);
			return new RemoveFriendResult();
		}

		// === Cloud script ===

		internal static ExecuteCloudScriptResult ExecuteCloudScript(Account me, ExecuteCloudScriptRequest request)
		{
			// Only these three functions exist, written here in C#. RevisionSelection and
			// SpecificRevision are ignored, and Revision is always 1. The service runs the title's
			// uploaded JavaScript handlers of the chosen revision and reports the revision it ran.
			var result = new ExecuteCloudScriptResult { FunctionName = request.FunctionName, Revision = 1 };
			JObject args = (request.FunctionParameter == null ? null : JToken.FromObject(request.FunctionParameter)) as JObject ?? new JObject();
			try
			{
				switch (request.FunctionName)
				{
					case "GetStoreObjects": result.FunctionResult = GetStoreObjects(me, args); break;
					case "TrackMatchResult": TrackMatchResult(me, args); break;
					case "AddUserFriend": AddUserFriend(me, args); break;
					default:
						result.Error = new ScriptExecutionError { Error = "CloudScriptNotFound", Message = "No function named " + request.FunctionName + " was found to execute" };
						break;
				}
			}
			catch (Failure f)
			{
				result.Error = new ScriptExecutionError { Error = f.code.ToString(), Message = f.Message };
			}
			return result;
		}

		// Today's store offer for the player's arena: version is the UTC date (yyyyMMdd), so the offer changes at
		// midnight; the cards and runes (their ids) are taken in turn from the arena's pools in CloudScript.json.
		static JsonObject GetStoreObjects(Account me, JObject args)
		{
			int arena = args.Value<int?>("arena") ?? 1;
			JObject store = CloudScript["GetStoreObjects"] as JObject ?? new JObject();
			// The pools of the highest arena listed up to the player's (the lowest listed below that).
			List<JObject> arenas = (store["arenas"] as JArray ?? new JArray()).OfType<JObject>().OrderBy(a => a.Value<int>("arena")).ToList();
			if (arenas.Count == 0) throw Fail(PlayFabErrorCode.InvalidParams, "No store offer");
			JObject pools = arenas.LastOrDefault(a => a.Value<int>("arena") <= arena) ?? arenas[0];

			DateTime today = DateTime.UtcNow.Date;
			int day = (int)(today - new DateTime(2000, 1, 1)).TotalDays;
			var offer = new JsonObject();
			offer["version"] = today.Year * 10000 + today.Month * 100 + today.Day;
			offer["cards"] = Pick(pools["cards"] as JArray, store.Value<int?>("cardsPerDay") ?? 0, day);
			offer["runes"] = Pick(pools["runes"] as JArray, store.Value<int?>("runesPerDay") ?? 0, day);
			return offer;
		}

		static JsonArray Pick(JArray pool, int count, int day)
		{
			var picked = new JsonArray();
			if (pool == null || pool.Count == 0) return picked;
			count = Math.Min(count, pool.Count);
			for (int i = 0; i < count; i++) picked.Add(pool[(day * count + i) % pool.Count].Value<int>());
			return picked;
		}

		// Records the outcome of an online match between two players.
		static void TrackMatchResult(Account me, JObject args)
		{
			matchResults.Add(new MatchResult
			{
				idWinner = args.Value<string>("idWinner"),
				idLoser = args.Value<string>("idLoser"),
				winnerTrophies = args.Value<int?>("winnerTrophies") ?? 0,
				loserTrophies = args.Value<int?>("loserTrophies") ?? 0,
				date = DateTime.UtcNow
			});
		}

		// Makes the player and 'friend' (a PlayFab id, or else a display name) friends of each other.
		static void AddUserFriend(Account me, JObject args)
		{
			string key = args.Value<string>("friend");
			if (string.IsNullOrEmpty(key)) throw Fail(PlayFabErrorCode.InvalidParams, "friend is required");
			Account friend = ById(key) ?? ByName(key);
			if (friend == null) throw Fail(PlayFabErrorCode.AccountNotFound, "User not found");
			if (friend == me) throw Fail(PlayFabErrorCode.InvalidParams, "A player cannot befriend themselves");
			if (me.friends.Contains(friend.playFabId)) throw Fail(PlayFabErrorCode.UsersAlreadyFriends, "Users are already friends");
			me.friends.Add(friend.playFabId);
			if (!friend.friends.Contains(me.playFabId)) friend.friends.Add(me.playFabId);
		}

		// === Catalog, currencies and purchases ===

		internal static GetCatalogItemsResult GetCatalogItems(Account me, GetCatalogItemsRequest request)
		{
			// CatalogVersion is ignored: there is one catalog, from Economy.json. The service
			// returns the named catalog version, or the primary one when none is named.
			return new GetCatalogItemsResult { Catalog = Catalog() };
		}

		static CatalogItem Item(string itemId)
		{
			CatalogItem item = itemId == null ? null : Catalog().Find(i => i.ItemId == itemId);
			if (item == null) throw Fail(PlayFabErrorCode.ItemNotFound, "Item not found: " + itemId);
			return item;
		}

		// Puts one of the item in the inventory, with the items and currencies its bundle holds.
		static List<ItemInstance> Grant(Account me, CatalogItem item, string currency, uint price, string annotation, string bundleParent = null)
		{
			counter++;
			var instance = new ItemInstance
			{
				ItemId = item.ItemId, ItemInstanceId = counter.ToString("X16"), ItemClass = item.ItemClass, PurchaseDate = DateTime.UtcNow,
				CatalogVersion = item.CatalogVersion, DisplayName = item.DisplayName, UnitCurrency = currency, UnitPrice = price,
				Annotation = annotation, BundleParent = bundleParent
			};
			me.inventory.Add(instance);
			var granted = new List<ItemInstance> { instance };
			if (item.Bundle != null)
			{
				if (item.Bundle.BundledItems != null)
					foreach (string itemId in item.Bundle.BundledItems)
						granted.AddRange(Grant(me, Item(itemId), null, 0, null, instance.ItemInstanceId));
				if (item.Bundle.BundledVirtualCurrencies != null)
					foreach (KeyValuePair<string, uint> money in item.Bundle.BundledVirtualCurrencies)
						me.currencies[money.Key] = Balance(me, money.Key) + (int)money.Value;
			}
			return Copy(granted);
		}

		static int Balance(Account me, string currency) { int balance; me.currencies.TryGetValue(currency, out balance); return balance; }

		internal static PurchaseItemResult PurchaseItem(Account me, PurchaseItemRequest request)
		{
			// StoreId and CatalogVersion are ignored, and the price always comes from the catalog
			// item. The service charges the store's price when a StoreId is given.
			CatalogItem item = Item(request.ItemId);
			uint price;
			if (request.VirtualCurrency == null || item.VirtualCurrencyPrices == null || !item.VirtualCurrencyPrices.TryGetValue(request.VirtualCurrency, out price))
				throw Fail(PlayFabErrorCode.WrongVirtualCurrency, "The item is not sold for " + request.VirtualCurrency);
			if (request.Price != price) throw Fail(PlayFabErrorCode.WrongPrice, "The item costs " + price);
			if (Balance(me, request.VirtualCurrency) < price) throw Fail(PlayFabErrorCode.InsufficientFunds, "Insufficient funds");
			me.currencies[request.VirtualCurrency] = Balance(me, request.VirtualCurrency) - (int)price;
			return new PurchaseItemResult { Items = Grant(me, item, request.VirtualCurrency, price, null) };
		}

		// Opens an order; it stays unpaid until a test marks it paid (MarkOrderPaid).
		internal static StartPurchaseResult StartPurchase(Account me, StartPurchaseRequest request)
		{
			if (request.Items == null || request.Items.Count == 0) throw Fail(PlayFabErrorCode.InvalidParams, "No items to purchase");
			var contents = new List<CartItem>();
			foreach (ItemPurchaseRequest wanted in request.Items)
			{
				CatalogItem item = Item(wanted == null ? null : wanted.ItemId);
				for (uint i = 0; i < Math.Max(1u, wanted.Quantity); i++)
					contents.Add(new CartItem { ItemId = item.ItemId, ItemClass = item.ItemClass, DisplayName = item.DisplayName, Description = item.Description, VirtualCurrencyPrices = item.VirtualCurrencyPrices, RealCurrencyPrices = item.RealCurrencyPrices });
			}
			var order = new Order { id = NextId(), owner = me, items = Copy(request.Items) };
			orders.Add(order);
			return new StartPurchaseResult { OrderId = order.id, Contents = contents, VirtualCurrencyBalances = new Dictionary<string, int>(me.currencies) };
		}

		internal static ConfirmPurchaseResult ConfirmPurchase(Account me, ConfirmPurchaseRequest request)
		{
			Order order = orders.Find(o => o.id == request.OrderId && o.owner == me);
			if (order == null) throw Fail(PlayFabErrorCode.PurchaseDoesNotExist, "No such order: " + request.OrderId);
			if (!order.paid) throw Fail(PlayFabErrorCode.InvalidPurchaseTransactionStatus, "The order has not been paid");
			if (order.confirmed) throw Fail(PlayFabErrorCode.InvalidPurchaseTransactionStatus, "The order is already confirmed");
			order.confirmed = true;
			var items = new List<ItemInstance>();
			foreach (ItemPurchaseRequest wanted in order.items)
				for (uint i = 0; i < Math.Max(1u, wanted.Quantity); i++)
					items.AddRange(Grant(me, Item(wanted.ItemId), "RM", 0, wanted.Annotation));
			return new ConfirmPurchaseResult { OrderId = order.id, PurchaseDate = DateTime.UtcNow, Items = items };
		}

		// A receipt is good only when a test has accepted it, and only once; it pays the player's open order of its item,
		// so that the confirmation grants the item (once).
		static void Validate(Account me, string receipt)
		{
			// The service checks a receipt with the platform's store and grants the matching
			// catalog item itself. Here a receipt only marks an open order paid, and the item
			// comes later, through ConfirmPurchase.
			string itemId;
			if (receipt == null || !acceptedReceipts.TryGetValue(receipt, out itemId)) throw Fail(PlayFabErrorCode.InvalidReceipt, "Invalid receipt");
			if (usedReceipts.Contains(receipt)) throw Fail(PlayFabErrorCode.ReceiptAlreadyUsed, "Receipt already used");
			Order order = orders.FindLast(o => o.owner == me && !o.paid && o.items.Exists(i => i.ItemId == itemId));
			if (order == null) throw Fail(PlayFabErrorCode.PurchaseDoesNotExist, "No open order of " + itemId);
			usedReceipts.Add(receipt);
			order.paid = true;
		}

		internal static ValidateIOSReceiptResult ValidateIOSReceipt(Account me, ValidateIOSReceiptRequest request)
		{
			Validate(me, request.ReceiptData);
			return new ValidateIOSReceiptResult();
		}

		internal static ValidateGooglePlayPurchaseResult ValidateGooglePlayPurchase(Account me, ValidateGooglePlayPurchaseRequest request)
		{
			Validate(me, request.ReceiptJson);
			return new ValidateGooglePlayPurchaseResult();
		}

		// Each coupon code in Economy.json can be redeemed once; it grants its catalog item.
		internal static RedeemCouponResult RedeemCoupon(Account me, RedeemCouponRequest request)
		{
			JObject coupon = (Economy["Coupons"] as JArray ?? new JArray()).OfType<JObject>().FirstOrDefault(c => c.Value<string>("Code") == request.CouponCode);
			if (coupon == null) throw Fail(PlayFabErrorCode.CouponCodeNotFound, "Coupon code not found");
			if (redeemedCoupons.Contains(request.CouponCode)) throw Fail(PlayFabErrorCode.CouponAlreadyRedeemed, "Coupon already redeemed");
			CatalogItem item = Item(coupon.Value<string>("ItemId"));
			redeemedCoupons.Add(request.CouponCode);
			return new RedeemCouponResult { GrantedItems = Grant(me, item, null, 0, "Coupon " + request.CouponCode) };
		}

		static string Currency(string code)
		{
			if (code == null || !StartingBalances().ContainsKey(code)) throw Fail(PlayFabErrorCode.InvalidParams, "Unknown virtual currency " + code);
			return code;
		}

		internal static ModifyUserVirtualCurrencyResult AddUserVirtualCurrency(Account me, AddUserVirtualCurrencyRequest request)
		{
			// Clients may always add currency here. The service refuses this client call unless
			// the title has enabled it.
			string code = Currency(request.VirtualCurrency);
			if (request.Amount < 0) throw Fail(PlayFabErrorCode.InvalidParams, "Amount must be positive");
			me.currencies[code] = Balance(me, code) + request.Amount;
			return new ModifyUserVirtualCurrencyResult { PlayFabId = me.playFabId, VirtualCurrency = code, BalanceChange = request.Amount, Balance = me.currencies[code] };
		}

		internal static ModifyUserVirtualCurrencyResult SubtractUserVirtualCurrency(Account me, SubtractUserVirtualCurrencyRequest request)
		{
			string code = Currency(request.VirtualCurrency);
			if (request.Amount < 0) throw Fail(PlayFabErrorCode.InvalidParams, "Amount must be positive");
			if (Balance(me, code) < request.Amount) throw Fail(PlayFabErrorCode.InsufficientFunds, "Insufficient funds");
			me.currencies[code] = Balance(me, code) - request.Amount;
			return new ModifyUserVirtualCurrencyResult { PlayFabId = me.playFabId, VirtualCurrency = code, BalanceChange = -request.Amount, Balance = me.currencies[code] };
		}

		// === Events and push notifications ===

		internal static WriteEventResponse WritePlayerEvent(Account me, WriteClientPlayerEventRequest request)
		{
			if (string.IsNullOrEmpty(request.EventName)) throw Fail(PlayFabErrorCode.InvalidParams, "EventName is required");
			me.events.Add(new WriteClientPlayerEventRequest { EventName = request.EventName, Body = request.Body == null ? null : new Dictionary<string, object>(request.Body), Timestamp = request.Timestamp ?? DateTime.UtcNow });
			return new WriteEventResponse { EventId = NextId() };
		}

		static void RegisterPushToken(Account me, string token)
		{
			if (string.IsNullOrEmpty(token)) throw Fail(PlayFabErrorCode.InvalidParams, "DeviceToken is required");
			if (!me.pushTokens.Contains(token)) me.pushTokens.Add(token);
		}

		internal static RegisterForIOSPushNotificationResult RegisterForIOSPushNotification(Account me, RegisterForIOSPushNotificationRequest request)
		{
			// SendPushNotificationConfirmation and ConfirmationMessage are never read, so no
			// confirmation is pushed. The service sends ConfirmationMessage to the device right
			// after registration when SendPushNotificationConfirmation is true.
			RegisterPushToken(me, request.DeviceToken);
			return new RegisterForIOSPushNotificationResult();
		}

		internal static AndroidDevicePushNotificationRegistrationResult AndroidDevicePushNotificationRegistration(Account me, AndroidDevicePushNotificationRegistrationRequest request)
		{
			RegisterPushToken(me, request.DeviceToken);
			return new AndroidDevicePushNotificationRegistrationResult();
		}
	}
}
