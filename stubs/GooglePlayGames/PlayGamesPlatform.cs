// Stand-in for the Google Play Games plugin (namespace GooglePlayGames): the platform and its signed-in user.
// The device has one Google account, derived from the device id;
// Authenticate signs it in and reports success on a later frame, as the plugin does. Its access token names the
// account, so the PlayFab stand-in can tell which Google account a token belongs to, as PlayFab asks Google.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		const string tokenPrefix = "ya29.standin.";

		static PlayGamesPlatform instance;
		readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

		static PlayGamesPlatform()
		{
			EngineLoop.onReset += () => instance = null;
		}

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null) instance = new PlayGamesPlatform();
				return instance;
			}
		}

		public ILocalUser localUser { get { return user; } }

		public void Authenticate(ILocalUser who, Action<bool> callback) { who.Authenticate(callback); }

		// The OAuth token of the signed-in account; empty while nobody is signed in.
		public string GetAccessToken()
		{
			return user.authenticated ? tokenPrefix + user.id : string.Empty;
		}

		public override string ToString() { return "GooglePlayGames.PlayGamesPlatform"; }

		internal static string DeviceAccountId()
		{
			int hash = 17;
			foreach (char c in SystemInfo.deviceUniqueIdentifier) hash = unchecked(hash * 31 + c);
			return "1" + ((uint)hash).ToString("D10");
		}
		internal static string DeviceAccountName() { return "Player" + DeviceAccountId().Substring(DeviceAccountId().Length - 4); }
		internal static string DeviceAccountEmail() { return DeviceAccountName().ToLowerInvariant() + "@gmail.com"; }

		// Google's answer to "whose token is this": the account id, and its e-mail when it is this device's account.
		internal static bool AccountForToken(string token, out string id, out string email)
		{
			id = email = null;
			if (string.IsNullOrEmpty(token) || !token.StartsWith(tokenPrefix) || token.Length == tokenPrefix.Length) return false;
			id = token.Substring(tokenPrefix.Length);
			if (id == DeviceAccountId()) email = DeviceAccountEmail();
			return true;
		}

		internal static void Later(Action action) { EngineLoop.Later(action); }
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		bool signedIn;

		public bool authenticated { get { return signedIn; } }
		public string id { get { return signedIn ? PlayGamesPlatform.DeviceAccountId() : string.Empty; } }
		public string userName { get { return signedIn ? PlayGamesPlatform.DeviceAccountName() : string.Empty; } }
		// No avatar is loaded.
		public Texture2D image { get { return null; } }

		public void Authenticate(Action<bool> callback)
		{
			PlayGamesPlatform.Later(() =>
			{
				signedIn = true;
				if (callback != null) callback(true);
			});
		}
	}
}
