using System;
using UnityEngine;

/// <summary>
/// Reads and writes the player's saved data: JSON in PlayerPrefs, one key per payload. The keys that
/// PlayFabManager copies from the server's user data at login are also sent back to the server
/// (PlayFabManager.ClientUpdateUserData) when they change; the rest stay on the device.
/// Every Load reads PlayerPrefs again, so it always sees what the last login brought.
/// </summary>
public class SaveManager : MonoBehaviour
{
	public static SaveManager Instance = null;

	// Raised when the push setting changes.
	public static Action ChangePushServiceNotification = delegate () { };

	// Kept on the server too
	private const string ECONOMY_KEY = "economy_infos";
	private const string SUMMONER_KEY = "summoner_info";
	private const string CHEST_KEY = "chest_infos";
	private const string ARMY_KEY = "army_info";
	private const string TUTORIAL_KEY = "tutorial_info";
	private const string ANALYTICS_KEY = "analytics_info";
	// Only on this device
	private const string SETTINGS_KEY = "settings_info";
	private const string MATCH_LOG_KEY = "match_log";
	private const string REVIEW_KEY = "review_data";
	private const string WEB_NEWS_KEY = "web_news";

	private const string PUSH_ENABLED = "push-andorid-enabled";
	private const string PUSH_DISABLED = "push-andorid-disabled";

	void Awake()
	{
		if (Instance != null)
		{
			Destroy(gameObject);
			return;
		}

		Instance = this;
		DontDestroyOnLoad(gameObject);

		// The language chosen in the settings
		string language = LoadSettings().language;
		if (!string.IsNullOrEmpty(language))
			SmartLocalization.LanguageManager.Instance.ChangeLanguage(language);
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	#region STORAGE
	private string Read(string key)
	{
		return PlayerPrefs.GetString(key, string.Empty);
	}

	/// <summary>
	/// Writes the value on the device and, for the server's keys, schedules it for the server too
	/// (not in offline mode, nor before the login has brought the user data).
	/// </summary>
	private void Write(string key, string value, bool toServer)
	{
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.Save();

		if (!toServer)
			return;

		PlayFabManager pfm = PlayFabManager.Instance;
		if (pfm != null && !pfm.offlineMode && pfm.userData != null)
		{
			pfm.ClientUpdateUserData(key, value);
		}
	}
	#endregion

	#region ECONOMY
	public EconomyInfoWrapper LoadEconomyInfo()
	{
		EconomyInfoWrapper info = new EconomyInfoWrapper();
		string json = Read(ECONOMY_KEY);
		if (json.Length > 0)
		{
			info.FromJSON(json);
		}
		return info;
	}

	public void SaveEconomyInfo(EconomyInfoWrapper info)
	{
		Write(ECONOMY_KEY, info.ToJSON(), true);
	}
	#endregion

	#region SUMMONER
	/// <summary>
	/// An id of 0 means no summoner has been chosen yet.
	/// </summary>
	public StoredSummonerInfo LoadSummonerInfo()
	{
		StoredSummonerInfo info = new StoredSummonerInfo();
		string json = Read(SUMMONER_KEY);
		if (json.Length > 0)
		{
			info.FromJSON(json);
		}
		return info;
	}
	#endregion

	#region CHEST
	public ChestInfoWrapper LoadChestInfo()
	{
		ChestInfoWrapper info = new ChestInfoWrapper();
		string json = Read(CHEST_KEY);
		if (json.Length > 0)
		{
			info.FromJSON(json);
		}
		return info;
	}

	/// <summary>
	/// Saves the chest slots and the reward progression held by the chest utility.
	/// </summary>
	public void SaveChestInfo()
	{
		ChestUtility chest = GameUtility.chest != null ? GameUtility.chest : FindObjectOfType<ChestUtility>();
		if (chest == null || chest.storedChestList == null)
		{
			Debug.LogWarning("SaveManager: no chest list to save");
			return;
		}

		ChestInfoWrapper info = new ChestInfoWrapper();
		info.chestList = chest.storedChestList;
		info.rewardProgress = chest.rewardChestIndexProgression;
		Write(CHEST_KEY, info.ToJSON(), true);
	}
	#endregion

	#region ARMY
	/// <summary>
	/// Rewrites the saved entry of one army card (e.g. after its copies are sold); the rest of the
	/// army stays as saved.
	/// </summary>
	public void SaveArmyCard(PedinaInfo pedina)
	{
		PedineInfoWrapper army = new PedineInfoWrapper();
		string json = Read(ARMY_KEY);
		if (json.Length > 0)
		{
			army.FromJSON(json);
		}

		StoredArmyInfo stored = pedina.GetStoredInfo();
		int index = army.storedArmyList.FindIndex(x => x.id == stored.id);
		if (index >= 0)
		{
			army.storedArmyList[index] = stored;
		}
		else
		{
			army.storedArmyList.Add(stored);
		}
		Write(ARMY_KEY, army.ToJSON(), true);
	}
	#endregion

	#region TUTORIAL
	/// <summary>
	/// The saved tutorial state as a number: 0 until the tutorial has been completed.
	/// </summary>
	public int LoadTutorial()
	{
		int tutorial;
		if (int.TryParse(Read(TUTORIAL_KEY).Trim(), out tutorial))
		{
			return tutorial;
		}
		return 0;
	}

	/// <summary>
	/// The tutorial outside the match is over (its chest revealed): kept on the device and the server.
	/// </summary>
	public void SaveTutorial(int tutorial)
	{
		Write(TUTORIAL_KEY, tutorial.ToString(), true);
	}
	#endregion

	#region ANALYTICS
	public AnalyticsInfoWrapper LoadAnalyticsInfo()
	{
		return new AnalyticsInfoWrapper().FromJSON(Read(ANALYTICS_KEY));
	}

	public void SaveAnalyticsInfo(AnalyticsInfoWrapper info)
	{
		Write(ANALYTICS_KEY, info.ToJSON(), true);
	}
	#endregion

	#region MATCH LOG
	public MatchLogWrapper LoadMatchLog()
	{
		MatchLogWrapper log = new MatchLogWrapper();
		string json = Read(MATCH_LOG_KEY);
		if (json.Length > 0)
		{
			log.FromJSON(json);
		}
		if (log.listOfMatchLog == null)
		{
			log.listOfMatchLog = new System.Collections.Generic.List<MatchLogObject>();
		}
		return log;
	}

	/// <summary>
	/// A finished match joins the log, kept on this device only.
	/// </summary>
	public void SaveMatchLog(MatchLogObject match)
	{
		MatchLogWrapper log = LoadMatchLog();
		log.listOfMatchLog.Add(match);
		Write(MATCH_LOG_KEY, log.ToJSON(), false);
	}
	#endregion

	#region REVIEW
	/// <summary>
	/// Either a final status ("yes-review", "no-review"), the date from which the next request is
	/// counted, or empty when nothing has been saved yet.
	/// </summary>
	public string GetReviewData()
	{
		return Read(REVIEW_KEY);
	}

	/// <summary>
	/// Saves now (UTC) as the date from which the next review request is counted.
	/// </summary>
	public void SetReviewData()
	{
		Write(REVIEW_KEY, DateTime.UtcNow.ToString(), false);
	}

	public void SetReviewStatus(string status)
	{
		Write(REVIEW_KEY, status, false);
	}
	#endregion

	#region NEWS
	/// <summary>
	/// How many web news the player has already seen.
	/// </summary>
	public int GetWebNews()
	{
		int news;
		return int.TryParse(Read(WEB_NEWS_KEY), out news) ? news : 0;
	}

	public void SetWebNews(int news)
	{
		Write(WEB_NEWS_KEY, news.ToString(), false);
	}
	#endregion

	#region SETTINGS
	private SettingsInfoWrapper LoadSettings()
	{
		SettingsInfoWrapper settings = new SettingsInfoWrapper();
		string json = Read(SETTINGS_KEY);
		if (json.Length > 0)
		{
			settings.FromJSON(json);
		}
		return settings;
	}

	private void SaveSettings(SettingsInfoWrapper settings)
	{
		Debug.Log("Settings saved: " + settings.ToJSON());
		Write(SETTINGS_KEY, settings.ToJSON(), false);
	}

	public bool GetFx()
	{
		return LoadSettings().fx;
	}

	public void SetFx(bool on)
	{
		SettingsInfoWrapper settings = LoadSettings();
		settings.fx = on;
		SaveSettings(settings);
	}

	public bool GetMusic()
	{
		return LoadSettings().music;
	}

	public void SetMusic(bool on)
	{
		SettingsInfoWrapper settings = LoadSettings();
		settings.music = on;
		SaveSettings(settings);
	}

	public int GetQuality()
	{
		return LoadSettings().quality;
	}

	public void SetQuality(int quality)
	{
		SettingsInfoWrapper settings = LoadSettings();
		settings.quality = quality;
		SaveSettings(settings);
	}

	public void SetLanguage(string language)
	{
		SettingsInfoWrapper settings = LoadSettings();
		settings.language = language;
		SaveSettings(settings);
	}

	public bool isPushEnabled
	{
		get { return LoadSettings().push == PUSH_ENABLED; }
	}

	public void DisablePush()
	{
		SetPush(PUSH_DISABLED);
	}

	/// <summary>
	/// Called by PushService once the player has accepted the notifications.
	/// </summary>
	public void EnablePush()
	{
		SetPush(PUSH_ENABLED);
	}

	private void SetPush(string push)
	{
		SettingsInfoWrapper settings = LoadSettings();
		settings.push = push;
		SaveSettings(settings);
		ChangePushServiceNotification();
	}
	#endregion
}
