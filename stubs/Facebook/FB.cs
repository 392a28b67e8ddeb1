// Stand-in for the Facebook SDK for Unity (namespace Facebook.Unity): the members the game calls. No Facebook here:
// the sign-in is FacebookManager's, which keeps the granted access token in PlayerPrefs "FacebookAccessToken"; the
// SDK's session is that token, so FB.IsLoggedIn holds while the device keeps one (the real SDK also restores a
// cached token at start).
using UnityEngine;

namespace Facebook.Unity
{
	public static class FB
	{
		const string TOKEN_KEY = "FacebookAccessToken";

		public static bool IsLoggedIn
		{
			get { return !string.IsNullOrEmpty(PlayerPrefs.GetString(TOKEN_KEY, string.Empty)); }
		}
	}

	public interface IResult
	{
		// The service's answer as it came.
		string RawResult { get; }
	}

	public interface IAppInviteResult : IResult { }
}
