using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Facebook login. The service is not here: a login is granted at once and its token is kept in
/// PlayerPrefs ("FacebookAccessToken", the key the home button reads) until the logout. Every
/// request is kept in requests.
/// </summary>
public class FacebookManager : MonoBehaviour
{
	public static FacebookManager Instance = null;

	private const string TOKEN_KEY = "FacebookAccessToken";

	public readonly List<string> requests = new List<string>();

	void Awake()
	{
		if (Instance != null)
		{
			Destroy(gameObject);
			return;
		}

		Instance = this;
		DontDestroyOnLoad(gameObject);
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
		requests.Add("login");
		if (isLoggedIn())
			return;

		PlayerPrefs.SetString(TOKEN_KEY, "fb-" + SystemInfo.deviceUniqueIdentifier);
		PlayerPrefs.Save();
	}

	public void Logout()
	{
		requests.Add("logout");
		PlayerPrefs.DeleteKey(TOKEN_KEY);
		PlayerPrefs.Save();
	}
}
