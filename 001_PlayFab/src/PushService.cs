using UnityEngine;

/// <summary>
/// Asks the player to allow push notifications. The notification service is not here: the request is
/// granted, push is enabled in the settings and the device token is registered
/// on the server.
/// </summary>
public class PushService : MonoBehaviour
{
	public static PushService Instance = null;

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

	/// <summary>
	/// force asks even when push is already enabled.
	/// </summary>
	public void ShowPushRequestPopup(bool force)
	{
		if (!force && SaveManager.Instance.isPushEnabled)
			return;

		SaveManager.Instance.EnablePush();

		PlayFabManager pfm = PlayFabManager.Instance;
		if (pfm != null && !pfm.offlineMode)
		{
			pfm.SendTokenForAndroidPushNotification("push-" + SystemInfo.deviceUniqueIdentifier);
		}
	}
}
