// Stand-in for the Facebook SDK for Unity (namespace Facebook.Unity): the calls the game makes. No Facebook here: the
// device has one Facebook user (its id derived from the device id); a login always succeeds, on a later frame, with
// an access token that names the user, so the PlayFab stand-in can tell whose token it is, as
// PlayFab asks Facebook. The SDK keeps the session in the device's prefs and Init restores it, as the real SDK does.
// The Graph API answers "me/invitable_friends" with the user's friends who do not play: the names listed in
// facebook-friends.json in the persistent folder (a JSON array), none without it. App requests sent are kept in
// appRequests (their recipients' invite ids).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void FacebookDelegate<T>(T result) where T : IResult;
	public enum HttpMethod { GET }

	public static class FB
	{
		const string tokenPrefix = "EAAB.standin.", sessionKey = "FacebookSdkSession";
		public static readonly List<string> appRequests = new List<string>();

		static FB()
		{
			EngineLoop.onReset += () => { appRequests.Clear(); AccessToken.CurrentAccessToken = null; };
		}

		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void Init()
		{
			string userId = PlayerPrefs.GetString(sessionKey, string.Empty);
			if (userId.Length > 0) AccessToken.CurrentAccessToken = new AccessToken(tokenPrefix + userId, userId);
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			Later(() =>
			{
				int hash = 17;
				foreach (char c in SystemInfo.deviceUniqueIdentifier) hash = unchecked(hash * 31 + c);
				string userId = "10" + ((uint)hash).ToString("D10");
				AccessToken.CurrentAccessToken = new AccessToken(tokenPrefix + userId, userId);
				PlayerPrefs.SetString(sessionKey, userId);
				if (callback != null) callback(new Result());
			});
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
			PlayerPrefs.DeleteKey(sessionKey);
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
		{
			Result result = new Result();
			if (!IsLoggedIn) result.Error = "An active access token must be used to query information about the current user.";
			else if (query.TrimStart('/') != "me/invitable_friends") result.Error = "Unsupported get request: " + query;
			else
			{
				string file = Path.Combine(EngineLoop.persistentDataPath, "facebook-friends.json");
				List<object> data = new List<object>();
				foreach (string name in File.Exists(file) ? JsonConvert.DeserializeObject<List<string>>(File.ReadAllText(file)) : new List<string>())
				{
					string id = "invite." + data.Count;
					Dictionary<string, object> picture = new Dictionary<string, object> { { "url", "https://graph.facebook.com/" + id + "/picture" } };
					data.Add(new Dictionary<string, object> { { "id", id }, { "name", name }, { "picture", new Dictionary<string, object> { { "data", picture } } } });
				}
				result.ResultDictionary = new Dictionary<string, object> { { "data", data } };
			}
			Later(() => { if (callback != null) callback(result); });
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, FacebookDelegate<IAppRequestResult> callback = null)
		{
			Result result = new Result();
			List<string> recipients = new List<string>(to ?? new string[0]);
			if (!IsLoggedIn) result.Error = "An active access token is required.";
			else
			{
				result.ResultDictionary = new Dictionary<string, object> { { "request", "request." + appRequests.Count }, { "to", recipients } };
				appRequests.AddRange(recipients);
			}
			Later(() => { if (callback != null) callback(result); });
		}

		// Facebook's answer to "whose token is this": the user id.
		internal static bool UserForToken(string token, out string userId)
		{
			userId = token != null && token.StartsWith(tokenPrefix) && token.Length > tokenPrefix.Length ? token.Substring(tokenPrefix.Length) : null;
			return userId != null;
		}

		static void Later(Action action) { EngineLoop.Later(action); }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string TokenString { get; private set; }
		public string UserId { get; private set; }
		internal AccessToken(string tokenString, string userId) { TokenString = tokenString; UserId = userId; }
	}

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		// The service's answer as it came.
		string RawResult { get; }
	}

	public interface ILoginResult : IResult { }
	public interface IGraphResult : IResult { }
	public interface IAppRequestResult : IResult { }
	public interface IAppInviteResult : IResult { }

	class Result : ILoginResult, IGraphResult, IAppRequestResult
	{
		public string Error { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; }
		public string RawResult { get { return JsonConvert.SerializeObject(Error != null ? new Dictionary<string, object> { { "error", Error } } : ResultDictionary); } }
	}
}
