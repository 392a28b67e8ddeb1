using System;
using System.Collections.Generic;
using Facebook.Unity;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

/// <summary>
/// The Facebook login through the Facebook SDK: the access token it grants is kept in PlayerPrefs
/// ("FacebookAccessToken", the key the home button reads) until the logout, and the Facebook account
/// is linked to the PlayFab account (PlayFabManager.GetFacebookAccountId). Also the friends to
/// invite and the invites, through the SDK.
/// </summary>
public class FacebookManager : MonoBehaviour
{
	public static FacebookManager Instance = null;

	private const string TOKEN_KEY = "FacebookAccessToken";

	void Awake()
	{
		if (Instance != null)
		{
			Destroy(gameObject);
			return;
		}

		Instance = this;
		DontDestroyOnLoad(gameObject);
		FB.Init();
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	public bool isLoggedIn()
	{
		return PlayerPrefs.HasKey(TOKEN_KEY);
	}

	public void LoginWithFacebook()
	{
		FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, LoginCallback);
	}

	void LoginCallback(ILoginResult result)
	{
		if (result.Error != null || !FB.IsLoggedIn)
		{
			Debug.Log("Facebook login failed: " + result.RawResult);
			return;
		}

		PlayerPrefs.SetString(TOKEN_KEY, AccessToken.CurrentAccessToken.TokenString);
		PlayerPrefs.Save();

		string facebookId = AccessToken.CurrentAccessToken.UserId;
		PlayFabClientAPI.LinkFacebookAccount(new LinkFacebookAccountRequest { AccessToken = AccessToken.CurrentAccessToken.TokenString }, (LinkFacebookAccountResult link) => {
			PlayFabManager.Instance.accountInfo.FacebookInfo = new UserFacebookInfo { FacebookId = facebookId };
		}, (PlayFabError error) => {
			Debug.Log("LinkFacebookAccount Error " + error.Error);
		});
	}

	public void Logout()
	{
		FB.LogOut();
		PlayerPrefs.DeleteKey(TOKEN_KEY);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The friends who do not play yet, as name, picture address and invite id.
	/// </summary>
	public void GetFriendsToInvite(Action<string, string, string> friendFound)
	{
		FB.API("/me/invitable_friends", HttpMethod.GET, (IGraphResult result) => {
			if (result.Error != null)
			{
				Debug.Log("Facebook friends error: " + result.Error);
				return;
			}

			foreach (Dictionary<string, object> friend in (List<object>)result.ResultDictionary["data"])
			{
				var picture = (Dictionary<string, object>)((Dictionary<string, object>)friend["picture"])["data"];
				friendFound((string)friend["name"], (string)picture["url"], (string)friend["id"]);
			}
		});
	}

	public void Invite(List<string> inviteIds)
	{
		FB.AppRequest("Come play with me!", inviteIds, callback: (IAppRequestResult result) => {
			Debug.Log("Facebook invite: " + result.RawResult);
		});
	}
}
