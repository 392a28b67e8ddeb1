/*
 * Keeps one persistent PlayFab session for the game and mirrors server state into public fields
 * that other scripts read. Startup runs as a chain of callbacks: Init picks a login method, a
 * successful login fetches title data, then combined user info, then player statistics, and each
 * step adds one to progress; Update marks the manager active once progress reaches 4. A connection
 * error at login switches to offline mode, which rebuilds title data from PlayerPrefs and makes
 * the getters read from SaveManager instead. Writes to user data are queued in two pending
 * dictionaries and sent after a short delay, or at once on pause and destroy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;
using SmartLocalization;

/// <summary>
/// Singleton MonoBehaviour; the first instance to run Awake wins and survives scene loads, any
/// later copy destroys itself.
/// </summary>
public class PlayFabManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy only by the object it points to, so a destroyed
	/// duplicate never clears it.
	/// </summary>
	public static PlayFabManager Instance = null;

	//mio id univoco cosi' possiamo chiamare i vari api e non dobbiamo fare il login ogni volta
	public string PlayFabId;

	//dati specifici per il mio gioco
	public Dictionary<string, string> titleData;
	//dati specifici per il mio utente
	public Dictionary<string, UserDataRecord> userData;
	//statistiche del giocatore
	public List<StatisticValue> playerStatistics;
	//valuta virtuale utente
	public Dictionary<string, int> virtualCurrency;
	//info del player
	public UserAccountInfo accountInfo;
	//elementi catalogati (In giftbox)
	public List<CatalogItem> catalogItems;
	// leaderboard globale
	public List<PlayerLeaderboardEntry> globalLeaderboard;
	// leaderboard globale attorno all'utente corrente
	public List<PlayerLeaderboardEntry> globalLeaderboardAroundYou;
	// leaderboard globale degli amici
	public List<PlayerLeaderboardEntry> friendGlobalLeaderboard;
	// lista degli amici
	public List<PlayFab.ClientModels.FriendInfo> friendList;

	//diventa 4 quando i primi 4 metodi sono stati chiamati (login, getTitleData, GetUserCombinedInfo, ClientGetPlayerStatistics)
	public int progress;

	/// <summary>
	/// Every event starts with an empty delegate, so the callbacks below can invoke them even when
	/// nobody has subscribed.
	/// </summary>
	public Action GlobalLeaderboardReady = delegate() { };
	public Action GlobalLeaderboardAroundYourReady = delegate() { };
	public Action FriendGlobalLeaderboardReady = delegate() { };
	public Action<GetUserCombinedInfoResult> UserDataReady = delegate(GetUserCombinedInfoResult result) { };
	public Action<int> UserDataError = delegate(int error) { };
	public Action<PurchaseItemResult> BuyCatalogItemByIdOk = delegate(PurchaseItemResult result) { };
	public Action<ConfirmPurchaseResult> StartAndConfirmInAppPuchaseOk = delegate(ConfirmPurchaseResult result) { };
	public Action<List<PlayFab.ClientModels.FriendInfo>> FriendListReady = delegate(List<PlayFab.ClientModels.FriendInfo> result) { };
	public Action<string> UpdatePlayerNameOk = delegate(string nome) { };
	public Action<string> UpdatePlayerNameError = delegate(string error) { };
	public Action<PlayFabError> GetStoreObjectsError = delegate(PlayFabError e) { };
	public Action GetStoreObjectsOk = delegate() { };
	public Action<PlayFabError> TrackMatchResultError = delegate(PlayFabError e) { };
	public Action TrackMatchResultOk = delegate() { };

	//default per eseguire un cloudScript
	private ExecuteCloudScriptRequest requestCommon = new ExecuteCloudScriptRequest
	{
		GeneratePlayStreamEvent = true,
		RevisionSelection = CloudScriptRevisionOption.Live,
		SpecificRevision = null
	};

	/**protected commentabile al fine di poter utilizzare la classe nell'editor**/
	protected PlayFabManager() { } // guarantee this will be always a singleton only - can't use the constructor!

	/// <summary>
	/// Set by Update once the four startup steps have finished, or directly by GoToOfflineMode; it
	/// is never set back to false.
	/// </summary>
	private bool activated = false;

	/// <summary>
	/// Read-only view of activated, which lets callers wait until startup data such as titleData,
	/// userData and playerStatistics is filled.
	/// </summary>
	public bool isActive {
		get {
			return activated;
		}
	}

	/// <summary>
	/// A second instance, for example from a scene that also holds this object, is destroyed before
	/// it can overwrite Instance or start a second login.
	/// </summary>
	void Awake()
	{
		if (Instance != null)
		{
			Destroy(gameObject);
			return;
		}

		Instance = this;

		DontDestroyOnLoad(gameObject);

		Init();
	}

	/// <summary>
	/// Stays at default(DateTime) until the first pause, and OnApplicationPause uses that to ignore
	/// a resume that had no recorded pause.
	/// </summary>
	private DateTime pauseTimestamp;
	/// <summary>
	/// When true, the money and trophy getters read SaveManager, and server writes for user data
	/// and currency return without sending anything.
	/// </summary>
	public bool offlineMode = false;
	/// <summary>
	/// While set, pauses record no timestamp and resumes trigger no restart, so leaving the app for
	/// a video ad does not count as an idle period.
	/// </summary>
	public bool whatchingVideoAds;
	public Texture2D userImage;

	/// <summary>
	/// Polls each frame because progress is raised from several asynchronous callbacks and none of
	/// them checks the total itself.
	/// </summary>
	void Update()
	{
		if (progress >= 4 && !activated)
		{
			activated = true;
		}
	}

	//se le scene cambiano perdo lo script quindi se ho invocato il cambio player prefs sulla prima istruzione
	//lo script verra' distrutto
	void OnDestroy()
	{
		// Flushes queued user data before the object goes; on a duplicate destroyed in Awake both
		// pending dictionaries are null, so the flush sends nothing.
		SyncData();

		// A duplicate's OnDestroy also runs, so this check stops it from clearing the live
		// singleton.
		if (Instance == this)
		{
			Instance = null;
		}
	}

	/// <summary>
	/// Called by Unity with true on pause and false on resume; both cases flush the pending user
	/// data first.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		SyncData();

		// Returns after the flush so ad playback neither records nor checks a pause time.
		if (whatchingVideoAds)
			return;

		if (pause)
		{
			pauseTimestamp = DateTime.UtcNow;
		} else if (pauseTimestamp != default(DateTime))
		{
			// Time spent in the background, in seconds, taken from the UTC timestamp recorded when
			// the app paused.
			double totalSecs = DateTime.UtcNow.Subtract(pauseTimestamp).TotalSeconds;
			// Example: a 90 second pause takes the restart path; a 30 second pause only restarts
			// if Photon has lost its connection.
			if (totalSecs > 60)
			{
				// With a GameManager alive the player sees the connection popup before restarting;
				// otherwise the scene is cleaned and restarted straight away.
				if (GameManager.Instance != null)
				{
					ErrorAndRestart();
				} else
				{
					ScenesManager.Instance.CleanSceneAndRestartGame();
				}
			} else if (!PhotonNetwork.connectedAndReady)
			{
				// Short pauses are accepted only while PhotonNetwork still reports
				// connectedAndReady.
				ErrorAndRestart();
			}
		}
	}

	//Sincronizza i dati locali con il server
	private void SyncData()
	{
		//fermo l'update dei dati (nel caso sia in corso)
		CancelInvoke("ClientUpdateUserData_Request");

		//aggiorno i dati sul server
		ClientUpdateUserData_Request();
	}


	//inizzializzazione
	void Init()
	{
		// Sets the PlayFab title id before any request, since every login and API call here
		// depends on it.
		PlayFabSettings.TitleId = "312D";
		// Resets the startup counter so that a re-entry from a failed Google login starts the
		// chain from zero.
		progress = 0;

		offlineMode = false;

		// The stored GameCenterId key, written by LinkGameCenter, holds a Google Play access
		// token; when present it is used to log in, otherwise the device identifier is used.
		if (PlayerPrefs.HasKey("GameCenterId"))
		{
			LoginWithGameCenter();
		} else
		{
			Login();
		}
	}

	/// <summary>
	/// Offline start: title data comes from the copy saved at the last online start, and progress
	/// is set past the threshold of 4 so startup counts as complete.
	/// </summary>
	private void GoToOfflineMode()
	{
		offlineMode = true;
		LoadTitleDataForOfflineMode();
		progress = 5;
		activated = true;
	}

	//login semplice utilizzando l'id del computer/telefono come login
	void Login()
	{
		// CreateAccount is true, so the first launch on a device creates a PlayFab account tied to
		// SystemInfo.deviceUniqueIdentifier and later launches log back into it.
		var request = new LoginWithCustomIDRequest
		{
			TitleId = PlayFabSettings.TitleId,
			CreateAccount = true,
			CustomId = SystemInfo.deviceUniqueIdentifier
		};

		// On success the id is stored and the chain continues with ClientGetTitleData; progress
		// becomes 1 here.
		PlayFabClientAPI.LoginWithCustomID(request
			, (LoginResult result) => {
				PlayFabId = result.PlayFabId;
				Debug.Log("Got PlayFabID: " + PlayFabId);

				progress += 1;
				ClientGetTitleData();
			},
			(PlayFabError error) => {
				// Only a connection error switches to offline play; any other error shows the
				// connection popup and restarts.
				if (error.Error == PlayFabErrorCode.ConnectionError)
				{
					GoToOfflineMode();
					return;
				}

				Debug.Log("Error logging in player with custom ID:");
				Debug.Log(error.ErrorMessage);
				ErrorAndRestart();

				// For a banned account a second popup with localized texts is shown after the
				// generic one, and closing it also restarts the game.
				if (error.Error == PlayFabErrorCode.AccountBanned)
				{
					var msg = new MobileNativeMessage(LanguageManager.Instance.GetTextValue("POPUP_BANNED_TITLE")
						, LanguageManager.Instance.GetTextValue("POPUP_BANNED_MSG")
						, LanguageManager.Instance.GetTextValue("POPUP_BANNED_BUTTON"));
					msg.OnComplete += ScenesManager.Instance.CleanSceneAndRestartGame;
				}
			});
	}

	void LoginWithGameCenter()
	{
		 // CreateAccount is false, so this login only succeeds for an account that was already
		 // linked through LinkGameCenter.
		 var request = new LoginWithGoogleAccountRequest
		 {
		     CreateAccount = false,
		     TitleId = PlayFabSettings.TitleId,
		     AccessToken = PlayerPrefs.GetString("GameCenterId")
		 };

		// Success follows the same path as the device login: store the id, add one to progress,
		// then fetch title data.
		PlayFabClientAPI.LoginWithGoogleAccount(request
			, (LoginResult result) => {
				PlayFabId = result.PlayFabId;
				Debug.Log("Got PlayFabID with google account: " + PlayFabId);
				progress += 1;
				ClientGetTitleData();
			},
			(PlayFabError error) => {
				if (error.Error == PlayFabErrorCode.ConnectionError)
				{
					GoToOfflineMode();
					return;
				}
				// These errors mean the stored token can no longer reach a linked account, so the
				// key is dropped and Init logs in with the device id instead.
				if (error.Error == PlayFabErrorCode.AccountNotLinked ||
					error.Error == PlayFabErrorCode.AccountNotFound ||
					error.Error == PlayFabErrorCode.InvalidGoogleToken)
				{
					PlayerPrefs.DeleteKey("GameCenterId");	
					Init();
				} else
				{
					Debug.Log("Error logging in player with google account:");
					Debug.Log(error.ErrorMessage);
					ErrorAndRestart();
				}
			});
	}

	/// <summary>
	/// Runs after the combined info has loaded. It authenticates with the platform's Social API and
	/// then compares the saved token with the current Google Play token.
	/// </summary>
	public void LinkGameCenter()
	{
		// Authenticate is asynchronous; everything below runs in its callback.
		Social.localUser.Authenticate((bool success) => {
			if (success)
			{
				Debug.Log(Social.Active);
				userImage = Social.localUser.image;
				// The saved token differs from the current one: the new token is saved and the
				// game restarts on popup close, so the next start logs in with it.
				if (PlayerPrefs.HasKey("GameCenterId") && PlayerPrefs.GetString("GameCenterId") != GooglePlayGames.PlayGamesPlatform.Instance.GetAccessToken())
				{
					PlayerPrefs.SetString("GameCenterId", GooglePlayGames.PlayGamesPlatform.Instance.GetAccessToken());
					var msg = new MobileNativeMessage(LanguageManager.Instance.GetTextValue("POPUP_GOOGLEPLAY_CONNECTED_TITLE")
						, LanguageManager.Instance.GetTextValue("POPUP_GOOGLEPLAY_CONNECTED_MSG")
						, LanguageManager.Instance.GetTextValue("POPUP_GOOGLEPLAY_CONNECTED_BUTTON"));
					msg.OnComplete += ScenesManager.Instance.CleanSceneAndRestartGame;
				} else if (PlayerPrefs.HasKey("GameCenterId") && PlayerPrefs.GetString("GameCenterId") == GooglePlayGames.PlayGamesPlatform.Instance.GetAccessToken())
				{
					//ALL_OK: possiamo fare operazioni sui dati contenuti
					return;
				} else
				{
					//FIRST_TIME: crea un nuovo account (con api) e salvane l'id nelle player prefs
					LinkGoogleAccountRequest request = new LinkGoogleAccountRequest();
					// First link: attach the current Google Play token to the PlayFab account
					// logged in with the device id.
					request.AccessToken = GooglePlayGames.PlayGamesPlatform.Instance.GetAccessToken();
					PlayFabClientAPI.LinkGoogleAccount(request, (LinkGoogleAccountResult result) => {
						PlayerPrefs.SetString("GameCenterId", GooglePlayGames.PlayGamesPlatform.Instance.GetAccessToken());
						// The token is saved only after the link succeeds, so a failed link leaves
						// the next start on device login.
						CheckIfNewAccount();
					}, (PlayFabError error) => {
						Debug.Log("LinkGoogleAccount Error " + error.Error);
						// The Google account already belongs to some PlayFab account, so the token
						// is saved and the restart logs into that account instead of the device
						// one.
						if (error.Error == PlayFabErrorCode.AccountAlreadyLinked || error.Error == PlayFabErrorCode.LinkedAccountAlreadyClaimed)
						{
							PlayerPrefs.SetString("GameCenterId", GooglePlayGames.PlayGamesPlatform.Instance.GetAccessToken());
							var msg = new MobileNativeMessage(LanguageManager.Instance.GetTextValue("POPUP_GOOGLEPLAY_CONNECTED_TITLE")
								, LanguageManager.Instance.GetTextValue("POPUP_GOOGLEPLAY_CONNECTED_MSG")
								, LanguageManager.Instance.GetTextValue("POPUP_GOOGLEPLAY_CONNECTED_BUTTON"));
							msg.OnComplete += ScenesManager.Instance.CleanSceneAndRestartGame;
						}
					});
				}
			} else if (PlayerPrefs.HasKey("GameCenterId"))
			{
				// Authentication failed while a token was saved: the key is removed and Init logs
				// in again with the device id.
				PlayerPrefs.DeleteKey("GameCenterId");	
				Init();
			}
		});
		
	}

	//collegato a google play (la piattaforma corrente) se l'utente e' autenticato e l'account e' collegato
	public bool IsGameCenterCurrentPlatformConnected()
	{
		// True only when the Social user is authenticated and a token has been saved by a linking
		// path in LinkGameCenter.
		return Social.localUser.authenticated && PlayerPrefs.HasKey("GameCenterId");
	}

	//scollega l'account google play: al prossimo avvio il login torna con l'id del device
	public void UnLinkWithGameCenter()
	{
		// After a successful unlink the key is removed, so the next Init uses device login, and
		// the cached GoogleInfo is cleared so GetGoogleAccountId returns the dash.
		PlayFabClientAPI.UnlinkGoogleAccount(new UnlinkGoogleAccountRequest(), (UnlinkGoogleAccountResult result) => {
			PlayerPrefs.DeleteKey("GameCenterId");
			if (accountInfo != null)
			{
				accountInfo.GoogleInfo = null;
			}
		}, (PlayFabError error) => {
			Debug.Log("UnlinkGoogleAccount Error " + error.Error);
			// If the server reports the account as not linked, the local key is removed as well so
			// the two states agree.
			if (error.Error == PlayFabErrorCode.AccountNotLinked)
			{
				PlayerPrefs.DeleteKey("GameCenterId");
			}
		});
	}

	/// <summary>
	/// Called after a fresh link; it reads the summoner_info JSON saved in PlayerPrefs to see if
	/// this device already has progress.
	/// </summary>
	void CheckIfNewAccount()
	{
		StoredSummonerInfo storedSummonerInfoTmp = new StoredSummonerInfo();
		string summonerInfoStringJSONTmp = PlayerPrefs.GetString("summoner_info");
		storedSummonerInfoTmp.FromJSON(summonerInfoStringJSONTmp);
		// A non-zero summoner id means existing data, so the player is told the account is now
		// connected and the game restarts on popup close.
		if (storedSummonerInfoTmp.id != 0)
		{
			//LINK_OK
			var msg = new MobileNativeMessage(LanguageManager.Instance.GetTextValue("POPUP_GAMECENTER_CONNECTED_TITLE")
				, LanguageManager.Instance.GetTextValue("POPUP_GAMECENTER_CONNECTED_MSG")
				, LanguageManager.Instance.GetTextValue("POPUP_GAMECENTER_CONNECTED_BUTTON"));
			msg.OnComplete += ScenesManager.Instance.CleanSceneAndRestartGame;
		}
	}

	/// <summary>
	/// Second startup step; on success progress becomes 2 and GetCombinedInfo runs.
	/// </summary>
	void ClientGetTitleData()
	{
		var request = new GetTitleDataRequest();
		PlayFabClientAPI.GetTitleData(request
			, (GetTitleDataResult result) => {
				// Replaces the whole dictionary with the server copy; later code such as
				// GetWebNews and the reset checks read keys from it.
				titleData = result.Data;

				// Saved before the version check, so even a start that stops for an update leaves
				// a current offline copy.
				SaveTitleDataForOfflineMode();

				// When an update is required the chain stops here: progress stays at 1 and the
				// manager never becomes active in this session.
				if (CheckGameVersionAndUpdateAvailable())
				{
					return;
				}

				progress += 1;
				GetCombinedInfo();
			}
			, (PlayFabError error) => {

				Debug.Log("Got error getting titleData:");
				Debug.Log(error.ErrorMessage);
				ErrorAndRestart();
			});
	}

	/// <summary>
	/// Each title data entry is stored as its own PlayerPrefs key, plus one index key listing all
	/// of them for LoadTitleDataForOfflineMode.
	/// </summary>
	private void SaveTitleDataForOfflineMode()
	{
		string titleDataKeys = String.Empty;
		foreach (KeyValuePair<string, string> kvp in titleData)
		{
			PlayerPrefs.SetString(kvp.Key, kvp.Value);
			// Every key is followed by a separator, so keys "version" and "newsCounter" give the
			// index "version;newsCounter;".
			titleDataKeys += kvp.Key + ";";
		}

		PlayerPrefs.SetString("titleDataKeys", titleDataKeys);
		PlayerPrefs.Save();
	}

	private void LoadTitleDataForOfflineMode()
	{
		string titleDataKeys = PlayerPrefs.GetString("titleDataKeys");
		// Splitting the example index gives "version", "newsCounter" and a trailing empty string,
		// which the length check below skips.
		string[] tmpTitleDataKeys = titleDataKeys.Split(';');

		titleData = new Dictionary<string, string>();
		foreach (var tmp in tmpTitleDataKeys)
		{
			if (tmp != null && tmp.Length > 0)
			{
				// Keys in the index whose PlayerPrefs entry is missing are left out of titleData
				// rather than added empty.
				if (PlayerPrefs.HasKey(tmp))
				{
					titleData[tmp] = PlayerPrefs.GetString(tmp);
				}
			}
		}
	}

	/// <summary>
	/// Compares the "version" title data entry with Application.version using System.Version, so
	/// "1.10" counts as newer than "1.9"; returns true when the server version is higher.
	/// </summary>
	private Boolean CheckGameVersionAndUpdateAvailable()
	{
		//Verifica se c'e' un aggiornamento del gioco disponibile
		if (new Version(titleData["version"]) > new Version(Application.version))
		{
			Debug.Log("Update Available, please update!");

			// The popup's completion handler opens GameUtility.urlReview; the game is not
			// restarted.
			var msg = new MobileNativeMessage(LanguageManager.Instance.GetTextValue("POPUP_UPDATE_AVAILABLE_TITLE")
				, LanguageManager.Instance.GetTextValue("POPUP_UPDATE_AVAILABLE_MSG")
				, LanguageManager.Instance.GetTextValue("POPUP_UPDATE_AVAILABLE_BUTTON"));
			msg.OnComplete += () => {
				Application.OpenURL(GameUtility.urlReview);
			};
			// True tells ClientGetTitleData to stop the startup chain.
			return true;
		}
		return false;
	}

	void GetCombinedInfo()
	{
		// One request fetches account info, virtual currency balances and user data together;
		// statistics are fetched separately.
		var request = new GetUserCombinedInfoRequest
		{
			GetAccountInfo = true,
			GetVirtualCurrency = true,
			GetUserData = true
		};

		// Third startup step; progress becomes 3 here and the fourth step is started from this
		// callback.
		PlayFabClientAPI.GetUserCombinedInfo(request, result => {

			//info utente
			accountInfo = result.AccountInfo;
			//dati utente
			userData = result.Data;
			//valuta utente
			virtualCurrency = result.VirtualCurrency;
			//utilizzo preferenze giocatore (player prefs)
			UpdatePlayerPrefWithUserData();
			// Progress is raised before the follow-up calls; only ClientGetPlayerStatistics adds
			// to it again, so friends, catalog and friend leaderboard never hold back activation.
			progress += 1;
			//collego il device id con google play
			LinkGameCenter();
			// Fourth startup step; its success brings progress to 4.
			ClientGetPlayerStatistics();
			GetFriendList();
			// Fills catalogItems, which GetCatalogItemById and BuyCatalogItemById read later.
			GetCatalogItems();
			GetFriendLeaderboard();
		}, error => {
			Debug.Log("Got error getting user combined info:");
			Debug.Log(error.ErrorMessage);
			ErrorAndRestart();
		});
	}

	//metodo che aggiorna le playerprefs leggendo i dati dell'utente dal server
	private void UpdatePlayerPrefWithUserData()
	{
		// The only user data keys copied into PlayerPrefs; other keys stay in userData without a
		// local copy.
		string[] userDataToBeManaged = new string[] { "army_info", "chest_infos", "economy_infos", "rune_info", "summoner_info", "training_info", "tutorial_info", "analytics_info" };

		//resetta le playerPrefs se richiesto da remoto, nota che e' un titleData (deve essere per cifo' tutti i giocatori)
		if (titleData.ContainsKey("resetPlayerPrefs") && titleData["resetPlayerPrefs"] == "true")
		{
			// A title-wide flag applies at every login for every player while it is "true".
			// DeleteAll also clears the offline title data copy and the GameCenterId key written
			// before this point.
			PlayerPrefs.DeleteAll();
		}

		// A per-user flag: after wiping, the flag is overwritten with the current UTC time, so it
		// is no longer "true" and the wipe happens once.
		if (userData.ContainsKey("resetPlayerPrefs") && userData["resetPlayerPrefs"].Value == "true")
		{
			PlayerPrefs.DeleteAll();
			// Goes through the debounced writer, so the new value reaches the server about 3
			// seconds later or on the next flush.
			ClientUpdateUserData("resetPlayerPrefs", DateTime.UtcNow.ToString());
		}

		//Prendo ogni item dall'array (e' fisso perche' userData e' fisso per tutti i giocatori) e lo salvo in locale
		foreach (var key in userDataToBeManaged)
		{
			// The resets run before this copy, so server values are written back into the wiped
			// PlayerPrefs; empty values never overwrite local ones.
			if (userData.ContainsKey(key) && userData[key].Value.Length > 0)
			{
				PlayerPrefs.SetString(key, userData[key].Value);
			}
		}

		// Writes the PlayerPrefs changes to disk at once instead of waiting for Unity to save
		// them.
		PlayerPrefs.Save();
	}

	//Prendo le statistiche del player dal server
	void ClientGetPlayerStatistics()
	{
		// Also called after every leaderboard update to refresh the cache that
		// TrackLeaderboardStat and the statistic getters read.
		var request = new GetPlayerStatisticsRequest();

		PlayFabClientAPI.GetPlayerStatistics(request
			, (GetPlayerStatisticsResult result) => {
				playerStatistics = result.Statistics;

				// At startup this is the fourth step; later refreshes keep adding to progress,
				// which only matters while it is below 4.
				progress += 1;
			}
			, (PlayFabError error) => {

				Debug.Log("Got error getting statistics:");
				Debug.Log(error.ErrorMessage);
				ErrorAndRestart();
			});
	}

	/// <summary>
	/// Trophies are the "Global Leaderboard" statistic; 0 is returned when statistics have not
	/// loaded or that statistic is absent.
	/// </summary>
	public int GetCurrentTrophy()
	{
		if (offlineMode)
		{
			// Offline, the value comes from the locally saved economy data instead of PlayFab.
			return SaveManager.Instance.LoadEconomyInfo().trophy;
		}

		if (playerStatistics == null || playerStatistics.Count == 0)
		{
			return 0;
		}

		foreach (StatisticValue tmp in playerStatistics)
		{
			if (tmp.StatisticName == "Global Leaderboard")
			{
				return tmp.Value;
			}
		}

		return 0;
	}

	/// <summary>
	/// Freezes game time by setting Time.timeScale to 0 and shows a popup; when it closes, the
	/// scene is cleaned and the game restarted.
	/// </summary>
	public void ErrorAndRestart()
	{
		Time.timeScale = 0;

		// The popup texts are fixed strings rather than LanguageManager keys, unlike the other
		// popups in this class.
		var msg = new MobileNativeMessage("Errore di connessione", "Impossibile connettersi al server.\nVerifica la connessione a Internet e riprova.", "Riprova");
		msg.OnComplete += ScenesManager.Instance.CleanSceneAndRestartGame;
	}

	/*
	 * Updates the user name
	 */
	public void UpdatePlayerName(string name)
	{
		// Changes the display name for this title only, the one that leaderboards and the name
		// lookup use.
		var request = new UpdateUserTitleDisplayNameRequest
		{
			DisplayName = name
		};

		PlayFabClientAPI.UpdateUserTitleDisplayName(request, (UpdateUserTitleDisplayNameResult result) => {
			Debug.Log("User display name updated!");
			// Updates the cached account info so GetUserDisplayName returns the new name without
			// another fetch.
			accountInfo.TitleInfo.DisplayName = name;
			UpdatePlayerNameOk(name);	
			// The Photon player name is refreshed after the event, so other players see the new
			// name in later matches.
			PhotonNetwork.playerName = PlayFabManager.Instance.GetUserDisplayName();
		}, (PlayFabError error) => {
			Debug.Log("Got error updating user display name");
			Debug.Log(error.ErrorMessage);
			UpdatePlayerNameError(error.Error.ToString());
		});
	}

	/// <summary>
	/// Offline the name comes from saved summoner info; online it reads accountInfo, which is
	/// filled by GetCombinedInfo.
	/// </summary>
	public String GetUserDisplayName()
	{
		if (offlineMode)
		{
			return SaveManager.Instance.LoadSummonerInfo().nome;
		}
		return accountInfo.TitleInfo.DisplayName;
	}

	public String GetGameCenterId()
	{
		if (accountInfo.GameCenterInfo != null && accountInfo.GameCenterInfo.GameCenterId != null)
		{
			return accountInfo.GameCenterInfo.GameCenterId;
		}
		// The dash stands for "not linked" in this getter and the two below.
		return "-";
	}

	public String GetGoogleAccountId()
	{
		if (accountInfo.GoogleInfo != null && accountInfo.GoogleInfo.GoogleEmail != null)
		{
			return accountInfo.GoogleInfo.GoogleEmail;
		}
		return "-";
	}

	public String GetFacebookAccountId()
	{
		if (accountInfo.FacebookInfo != null && accountInfo.FacebookInfo.FacebookId != null)
		{
			return accountInfo.FacebookInfo.FacebookId;
		}
		return "-";
	}
	
	/// <summary>
	/// The counter comes from the "newsCounter" title data entry, parsed as an integer.
	/// </summary>
	public int GetWebNews()
	{
		return Int32.Parse(titleData["newsCounter"]);
	}

	/*
	 * Update a leaderboard statistics
	 * statisticName leaderboard name
	 * statisticValue leaderboard value
	 * statVersion leaderboard version (=1 per tutti tranne statistiche con cui si effettua il reset del leaderboard)
	 */
	public void ClientUpdatePlayerStatistics(string statisticName, int statisticValue, uint statVersion = 1)
	{
		// Sends one statistic; the statVersion argument is not placed in the request.
		var tmpS = new StatisticUpdate();
		tmpS.StatisticName = statisticName;
		tmpS.Value = statisticValue;

		var request = new UpdatePlayerStatisticsRequest();
		request.Statistics = new List<StatisticUpdate>();
		request.Statistics.Add(tmpS);

		// Unlike TrackLeaderboardStat, success here does not refresh playerStatistics.
		PlayFabClientAPI.UpdatePlayerStatistics(request, (UpdatePlayerStatisticsResult result) => {
			Debug.Log("Statistics updated!");
		}, (PlayFabError error) => {
			Debug.Log("Got error updating statistics:");
			Debug.Log(error.ErrorMessage);
			ErrorAndRestart();
		});
		            
	}

	/// <summary>
	/// Pending writes split by permission, because one UpdateUserData request carries a single
	/// permission; null means nothing is waiting.
	/// </summary>
	private Dictionary<string, string> dataToUpdatePublic;
	private Dictionary<string, string> dataToUpdatePrivate;
	/// <summary>
	/// OrderId from the last StartPurchase, used by ConfirmLastInAppPurchase and cleared once a
	/// confirmation succeeds.
	/// </summary>
	private string lastOrderId;

	/// <summary>
	/// Debounces writes: each call merges its data into the pending dictionary for its permission,
	/// cancels any scheduled send and schedules a new one 3 seconds ahead.
	/// </summary>
	private void ClientUpdateUserData_ScheduleRequest(Dictionary<string, string> data, UserDataPermission permission)
	{
		//aggiorno il dataToUpdate con i nuovi dati
		if (permission == UserDataPermission.Public)
		{
			if (dataToUpdatePublic == null)
			{
				dataToUpdatePublic = new Dictionary<string, string>();
			}
			// Merge is an extension method on the dictionary; keys queued by earlier calls stay
			// pending until the next send.
			dataToUpdatePublic.Merge(data);
		} else
		{
			if (dataToUpdatePrivate == null)
			{
				dataToUpdatePrivate = new Dictionary<string, string>();
			}
			dataToUpdatePrivate.Merge(data);
		}
		//cancello la request gia' programmata (se c'e')
		CancelInvoke("ClientUpdateUserData_Request");
		//invio una nuova request
		Invoke("ClientUpdateUserData_Request", 3f);
	}

	/// <summary>
	/// Runs from Invoke or SyncData, and sends at most two requests, one for public data and one
	/// for private data.
	/// </summary>
	private void ClientUpdateUserData_Request()
	{
		//invia la request solo se il dataToUpdate non e' vuoto
		if (dataToUpdatePublic != null && dataToUpdatePublic.Count > 0)
		{
			// The pending dictionary is handed to the request and the field set to null, so writes
			// queued while it is in flight go into a fresh dictionary.
			var request = new UpdateUserDataRequest();
			request.Data = dataToUpdatePublic;
			dataToUpdatePublic = null;
			request.Permission = UserDataPermission.Public;

			PlayFabClientAPI.UpdateUserData(request, (UpdateUserDataResult result) => {
			}, (PlayFabError error) => {
				Debug.Log("Got error updating UserData: " + error.ErrorMessage);
				ErrorAndRestart();
			});
		}

		// Same hand-off as above for the private writes.
		if (dataToUpdatePrivate != null && dataToUpdatePrivate.Count > 0)
		{
			var request = new UpdateUserDataRequest();
			request.Data = dataToUpdatePrivate;
			dataToUpdatePrivate = null;
			request.Permission = UserDataPermission.Private;

			PlayFabClientAPI.UpdateUserData(request, (UpdateUserDataResult result) => {
			}, (PlayFabError error) => {
				Debug.Log("Got error updating UserData: " + error.ErrorMessage);
				ErrorAndRestart();
			});
		}
	}

	/// <summary>
	/// Entry point for several keys at once; offline mode and the redundancy check are handled only
	/// by the overload below.
	/// </summary>
	public void ClientUpdateUserData(Dictionary<string, string> data, UserDataPermission permission = UserDataPermission.Private)
	{
		ClientUpdateUserData_ScheduleRequest(data, permission);
	}

	/*
	 * Shortcut per aggiornare user_data del server remoto
	 * data data da salvare
	 * permission di default private (meno tentennamento dando trofei al nemico)
	 */
	public void ClientUpdateUserData(string key, string val, UserDataPermission permission = UserDataPermission.Private)
	{
		//skip update in case of offline mode
		if (offlineMode)
		{
			return;
		}
		// A write of the value already cached is dropped and logged.
		if (userData.ContainsKey(key) && userData[key].Value == val)
		{
			Debug.Log("Aggiornamento UserData ridondante, verificare perché viene chiamata! KEY: " + key);
			return;
		}
		// Judged against the last value sent, not the one read at login.
		userData[key] = new UserDataRecord { Value = val };
		// Wraps the single pair so it goes through the same debounced path as multi-key writes.
		var data = new Dictionary<string, string>();
		data.Add(key, val);
		ClientUpdateUserData(data, permission);
	}

	//aggiorno i vari leaderboard a fine match (invocato dal local player)
	public void TrackLeaderboardStat(Int32 increment, Int32 total)
	{
		//Aggiorno i leaderboard nel server remoto
		var request = new UpdatePlayerStatisticsRequest();
		// The request collects one to four statistics, depending on the match result and the
		// cached values.
		request.Statistics = new List<StatisticUpdate>();

		//global
		StatisticUpdate stat1 = new StatisticUpdate();
		// The global statistic is set to the new total, not increased.
		stat1.StatisticName = "Global Leaderboard";
		stat1.Value = total;
		request.Statistics.Add(stat1);
		//max trophies
		StatisticUpdate stat4 = new StatisticUpdate();
		stat4.StatisticName = "Max Trophies";
		// Reads the cached playerStatistics, so these comparisons use values from the last
		// statistics fetch.
		StatisticValue currentMaxTrophiesStat = playerStatistics.Find(x => x.StatisticName == stat4.StatisticName);
		// Example: cached max 1200 and total 1250 sends 1250; total 1150 leaves Max Trophies out
		// of the request. With no cached value the total is always sent.
		if (currentMaxTrophiesStat != null)
		{
			if (total > currentMaxTrophiesStat.Value)
			{
				stat4.Value = total;
				request.Statistics.Add(stat4);
			}
		} else
		{
			stat4.Value = total;
			request.Statistics.Add(stat4);
		}

		// Only a positive increment, meaning a win, updates the weekly and victories statistics.
		if (increment > 0)
		{
			//weekly
			StatisticUpdate stat2 = new StatisticUpdate();
			stat2.StatisticName = "Weekly Tournament";
			StatisticValue currentWeeklyStat = playerStatistics.Find(x => x.StatisticName == stat2.StatisticName);
			if (currentWeeklyStat != null)
			{
				// Example: cached weekly 400 and increment 30 sends 430; with no cached entry the
				// increment alone is sent.
				stat2.Value = currentWeeklyStat.Value + increment;
			} else
			{
				stat2.Value = increment;
			}
			request.Statistics.Add(stat2);
			//victories
			StatisticUpdate stat3 = new StatisticUpdate();
			stat3.StatisticName = "Victories";
			StatisticValue currentVictoriesStat = playerStatistics.Find(x => x.StatisticName == stat3.StatisticName);
			if (currentVictoriesStat != null)
			{
				// Victories go up by one per call regardless of the increment size, for example 10
				// becomes 11.
				stat3.Value = currentVictoriesStat.Value + 1;
			} else
			{
				stat3.Value = 1;
			}
			request.Statistics.Add(stat3);
		}
		

		PlayFabClientAPI.UpdatePlayerStatistics(request, (UpdatePlayerStatisticsResult result) => {
			// Success re-fetches statistics so the cache reflects the values just sent.
			ClientGetPlayerStatistics();
		}, (PlayFabError error) => {
			Debug.Log("Got error updating leaderboard stat:");
			Debug.Log(error.ErrorMessage);
			ErrorAndRestart();
		});

		// The summary reads the same cached list as the checks above, before the refresh callback
		// has replaced it.
		StatisticValue currentGlobal = playerStatistics.Find(x => x.StatisticName == "Global Leaderboard");
		StatisticValue currentMaxTrophies = playerStatistics.Find(x => x.StatisticName == "Max Trophies");
		StatisticValue currentWeekly = playerStatistics.Find(x => x.StatisticName == "Weekly Tournament");
		StatisticValue currentVictoriesStatFinal = playerStatistics.Find(x => x.StatisticName == "Victories");
		// The summary is written only when all four statistics exist in the cache.
		if (currentGlobal != null && currentMaxTrophies != null && currentWeekly != null && currentVictoriesStatFinal != null)
		{
			// Stored as public user data in the order global, max, weekly, victories, for example
			// "1250,1250,430,11".
			ClientUpdateUserData("popup_statistics", currentGlobal.Value + "," + currentMaxTrophies.Value + "," + currentWeekly.Value + "," + currentVictoriesStatFinal.Value, UserDataPermission.Public);
		}
	}

	/*
	* Retrieves the global leaderboard, top 100 players
	*/
	public void GetGlobalLeaderboard(int startPosition=0, int maxResult=100)
	{
		// Reads a page of the global leaderboard starting at startPosition, up to maxResult
		// entries.
		var request = new GetLeaderboardRequest{
			MaxResultsCount = maxResult,
			StatisticName = "Global Leaderboard",
			StartPosition = startPosition
		};

		// Listeners of GlobalLeaderboardReady read the globalLeaderboard field; errors are only
		// logged and fire no event.
		PlayFabClientAPI.GetLeaderboard(request, (GetLeaderboardResult result) => {
			globalLeaderboard = result.Leaderboard;
			GlobalLeaderboardReady();
		}, (PlayFabError error) => {
			Debug.Log("Got error getting global leaderboard:");
			Debug.Log(error.ErrorMessage);
		});
	}

	public void GlobalLeaderboardAroundCurrentUser(int maxResult=7)
	{
		// The server returns up to maxResult entries centered on the current player in the global
		// ranking.
		var request = new GetLeaderboardAroundCurrentUserRequest
		{
			MaxResultsCount = maxResult,
			StatisticName = "Global Leaderboard"
		};

		PlayFabClientAPI.GetLeaderboardAroundCurrentUser(request, (GetLeaderboardAroundCurrentUserResult result) => {
			globalLeaderboardAroundYou = result.Leaderboard;
			GlobalLeaderboardAroundYourReady();
		}, (PlayFabError error) => {
			Debug.Log("Got error getting weekly leaderboard:");
			Debug.Log(error.ErrorMessage);
		});
	}

	/// <summary>
	/// Looks up another player by PlayFab id; the reply goes to UserDataReady, shared with
	/// GetPlayerDataByName.
	/// </summary>
	public void GetPlayerData(string playerId)
	{
		var request = new GetUserCombinedInfoRequest
		{
			PlayFabId = playerId
		};

		// Both lookups use the same events, so a listener cannot tell which request produced a
		// result.
		PlayFabClientAPI.GetUserCombinedInfo(request, (GetUserCombinedInfoResult result) => {
			UserDataReady(result);
		}, (PlayFabError error) => {
			Debug.Log("Got error getting data for user: " + playerId);
			Debug.Log(error.ErrorMessage);
			// The PlayFab error code is passed as an int.
			UserDataError((int)error.Error);
		});
	}

	/// <summary>
	/// Looks up a player by the title display name set through UpdatePlayerName.
	/// </summary>
	public void GetPlayerDataByName(string displayName)
	{
		var request = new GetUserCombinedInfoRequest
		{
			TitleDisplayName = displayName
		};

		PlayFabClientAPI.GetUserCombinedInfo(request, (GetUserCombinedInfoResult result) => {
			UserDataReady(result);
		}, (PlayFabError error) => {
			Debug.Log("Got error getting data for user: " + displayName);
			Debug.Log(error.ErrorMessage);
			UserDataError((int)error.Error);
		});
	}

	/*
	 * Aggiungi amico
	 */
	public void AddFriend(string friendID)
	{
		// The analytics event is sent before the request, so it is recorded even if adding fails.
		AnalyticsManager.Instance.TrackAddFriend();
		// Adding is done by the AddUserFriend cloud script; the PlayStream and revision settings
		// are copied from requestCommon so all cloud calls run the live revision.
		var request = new ExecuteCloudScriptRequest();
		request.FunctionName = "AddUserFriend";
		request.FunctionParameter = new { friend = friendID };
		request.GeneratePlayStreamEvent = requestCommon.GeneratePlayStreamEvent;
		request.RevisionSelection = requestCommon.RevisionSelection;
		request.SpecificRevision = requestCommon.SpecificRevision;

		// Friend data is refreshed on success and on failure, so the lists match the server either
		// way.
		PlayFabClientAPI.ExecuteCloudScript(request, (ExecuteCloudScriptResult result) => {
			GetFriendLeaderboard();
			GetFriendList();
		}, (PlayFabError error) => {
			GetFriendLeaderboard();
			GetFriendList();
			Debug.Log("Got error add friend: " + friendID);
			Debug.Log(error.ErrorMessage);
			Debug.Log(error.ErrorDetails);
		});
	}

	/*
	 * Rimuovi amico
	 */
	public void RemoveFriend(string friendID)
	{
		AnalyticsManager.Instance.DeleteFriend();
		// Removal uses the direct client API; friend data is refreshed only on success.
		var request = new RemoveFriendRequest()
		{
			FriendPlayFabId = friendID
		};

		PlayFabClientAPI.RemoveFriend(request, (RemoveFriendResult result) => {
			GetFriendLeaderboard();
			GetFriendList();
		}, (PlayFabError error) => {
			Debug.Log("Got error remove friend: " + friendID);
			Debug.Log(error.ErrorMessage);
		});
	}

	/*
	 * Ottieni la lista degli amici
	 */
	public void GetFriendList()
	{
		// Replaces friendList and hands it to FriendListReady; errors are only logged.
		var request = new GetFriendsListRequest();
		PlayFabClientAPI.GetFriendsList(request, (GetFriendsListResult result) => {
			friendList = result.Friends;
			FriendListReady(friendList);
		}, (PlayFabError error) => {
			Debug.Log("Got error friend list");
			Debug.Log(error.ErrorMessage);
		});
	}

	/*
	 * Ottiene la leaderboard globale degli amici
	 */
	public void GetFriendLeaderboard()
	{
		// Friends are ranked by the same "Global Leaderboard" statistic, capped at 50 entries.
		var request = new GetFriendLeaderboardRequest
			{
				MaxResultsCount = 50,
				StatisticName = "Global Leaderboard"
			};

		PlayFabClientAPI.GetFriendLeaderboard(request, (GetLeaderboardResult result) => {
			friendGlobalLeaderboard = result.Leaderboard;
			FriendGlobalLeaderboardReady();
		}, (PlayFabError error) => {
			Debug.Log("Got error get friend leaderboard");
			Debug.Log(error.ErrorMessage);
		});
	}

	/*
	 * Controlla se sono amico del utente con id (scambiare PlayFabId -> DisplayName)
	 */
	public bool isMyFriend(string friendID)
	{
		// Friendship is checked against the cached friend leaderboard, not friendList; false when
		// that leaderboard has not loaded.
		if (friendGlobalLeaderboard != null)
		{
			foreach (PlayerLeaderboardEntry tmp in friendGlobalLeaderboard)
			{
				// Compared by PlayFab id; GetFriendLeaderboardInfo below matches by display name
				// instead.
				if (tmp.PlayFabId == friendID)
				{
					return true;
				}
			}
			return false;
		} else
		{
			return false;
		}
	}

	public PlayerLeaderboardEntry GetFriendLeaderboardInfo(string displayName)
	{
		if (friendGlobalLeaderboard != null)
		{
			foreach (PlayerLeaderboardEntry tmp in friendGlobalLeaderboard)
			{
				// Returns the first entry with that display name, or null if none or the list is
				// not loaded.
				if (tmp.DisplayName == displayName)
				{
					return tmp;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Value of the named statistic from the cache, 0 when absent.
	/// </summary>
	public int GetCurrentPlayerStatisticsByName(String name)
	{
		// Goes through the static Instance rather than this object.
		StatisticValue stats = Instance.playerStatistics.Find(x => x.StatisticName == name);
		if (stats == null)
		{
			return 0;
		}
		
		return stats.Value;
	}

	/*
	 * Shop functions
	 */
	public void GetStoreObjects()
	{
		// The GetStoreObjects cloud script is given the player's current arena from
		// EconomyManager.
		var request = new ExecuteCloudScriptRequest();
			request.FunctionName = "GetStoreObjects";
			request.FunctionParameter = new { arena = EconomyManager.Instance.GetCurrentArena() };
			request.GeneratePlayStreamEvent = requestCommon.GeneratePlayStreamEvent;
			request.RevisionSelection = requestCommon.RevisionSelection;
			request.SpecificRevision = requestCommon.SpecificRevision;

		PlayFabClientAPI.ExecuteCloudScript(request, 
			GetStoreObjectsCompleted,
			GetStoreObjectsCompletedWithError);
	}
	
	/// <summary>
	/// The cloud script result is read as a JsonObject with "version", "cards" and "runes" entries.
	/// </summary>
	private void GetStoreObjectsCompleted(ExecuteCloudScriptResult result)
	{
		JsonObject jsonResult = (JsonObject)result.FunctionResult;
		object v;
		jsonResult.TryGetValue("version",out v);
		// Each JSON value is formatted to a string first, then parsed as an int or deserialized as
		// an int array.
		int version = int.Parse(string.Format("{0}", v));
		// The store changes only when the server version is higher than the one EconomyManager
		// holds; an equal or lower version keeps the current store.
		if (version > EconomyManager.Instance.storeVersion)
		{
			jsonResult.TryGetValue("cards",out v);
			int[] cards = PlayFab.SimpleJson.DeserializeObject<int[]>(string.Format("{0}", v));
			jsonResult.TryGetValue("runes",out v);
			int[] runes = PlayFab.SimpleJson.DeserializeObject<int[]>(string.Format("{0}", v));
			EconomyManager.Instance.SetNewStoreInfos(version, cards, runes);
		}

		// The ok event fires whether or not the store changed.
		GetStoreObjectsOk();
	}
	
	/// <summary>
	/// Logs the error code, message and details, then forwards the error to GetStoreObjectsError
	/// listeners.
	/// </summary>
	private void GetStoreObjectsCompletedWithError(PlayFabError error)
	{
		Debug.LogError(error.Error + " " + error.ErrorMessage + " " + error.ErrorDetails);
		GetStoreObjectsError(error);
	}

	/*
	 * Get catalog items
	 */
	public void GetCatalogItems()
	{
		// Loads the default catalog into catalogItems, which the lookups below search.
		var request = new GetCatalogItemsRequest();
		PlayFabClientAPI.GetCatalogItems(request, (GetCatalogItemsResult result) => {
			catalogItems = result.Catalog;
		}, (PlayFabError error) => {
			Debug.Log("Got error get catalog items");
			Debug.Log(error.ErrorMessage);
		});
	}

	/// <summary>
	/// Linear search of the cached catalog by ItemId; null when no item matches.
	/// </summary>
	public CatalogItem GetCatalogItemById(string id)
	{
		foreach (CatalogItem tmp in catalogItems)
		{
			if (tmp.ItemId == id)
			{
				return tmp;
			}
		}
		return null;
	}

	/// <summary>
	/// Buys a catalog item with virtual currency at the price the cached catalog lists for that
	/// currency code.
	/// </summary>
	public void BuyCatalogItemById(string id, string virtualCurrency)
	{
		CatalogItem item = GetCatalogItemById(id);

		// The price is read from the item's VirtualCurrencyPrices for the given code and cast to
		// int; it must match the server price for the purchase to succeed.
		PlayFabClientAPI.PurchaseItem(new PurchaseItemRequest
			{ 
				ItemId = item.ItemId, 
				Price = (int)item.VirtualCurrencyPrices[virtualCurrency], 
				VirtualCurrency = virtualCurrency
			}, (PurchaseItemResult result) => {
			BuyCatalogItemByIdOk(result);
		}, (PlayFabError error) => {
			Debug.Log("Got error get purchase item " + id);
			Debug.Log(error.ErrorMessage);
		});
	}

	/**
	 * Given an In-App purchase will return the purchaseResult with the order id we need to confirm
	 * callbacks: onOk(StartPurchaseResult), onError(PlayFabError)
	 * NB: LastOrderId = StartPurchase OrderId (not confirmed) OR ConfirmPurchase OrderId (confirmed)
	 *	   = null if 
	 *				StartPurchase <- Failed, need to restart 
	 *				checkLastOrderId <- used
	 *				ConfirmPurchase <- Executed
	 */
	public void StartAndPayInAppPuchase(string id, Action<StartPurchaseResult> callbackOk, Action<PlayFabError> callbackError)
	{
		// One unit of one item, with an empty annotation.
		ItemPurchaseRequest reqItem = new ItemPurchaseRequest();
		reqItem.ItemId = id;
		reqItem.Quantity = 1;
		reqItem.Annotation = String.Empty;
		StartPurchaseRequest req = new StartPurchaseRequest();
		req.Items = new List<ItemPurchaseRequest>();
		req.Items.Add(reqItem);
		
		// The order id is saved before the caller's callback runs, so the caller can go straight
		// on to ConfirmLastInAppPurchase.
		PlayFabClientAPI.StartPurchase(req, (StartPurchaseResult result) => {
			lastOrderId = result.OrderId;
			callbackOk(result);
		}, (PlayFabError error) => {
			callbackError(error);
			Debug.Log("Got error start purchase inapp " + id);
			Debug.Log(error.ErrorMessage);
		});
		
	}

	/// <summary>
	/// Sends an iOS receipt for validation; the result is ignored and errors are only logged.
	/// </summary>
	public void ValidateInAppPurchase(string currencyCode, int purchasePrice, string receiptData)
	{
		ValidateIOSReceiptRequest req = new ValidateIOSReceiptRequest();
		req.CurrencyCode = currencyCode;
		req.PurchasePrice = purchasePrice;
		req.ReceiptData = receiptData;

		PlayFabClientAPI.ValidateIOSReceipt(req, (ValidateIOSReceiptResult result) => {
		}, (PlayFabError error) => {
			Debug.Log("Got error validate in app purchase");
			Debug.Log(error.ErrorMessage);
		});		
	}

	/// <summary>
	/// Google Play variant of the overload above; the price is cast to uint as that request
	/// expects.
	/// </summary>
	public void ValidateInAppPurchase(string currencyCode, int purchasePrice, string receiptJSON, string signature)
	{
		ValidateGooglePlayPurchaseRequest req = new ValidateGooglePlayPurchaseRequest();
		req.CurrencyCode = currencyCode;
		req.PurchasePrice = (uint)purchasePrice;
		req.ReceiptJson = receiptJSON;
		req.Signature = signature;

		PlayFabClientAPI.ValidateGooglePlayPurchase(req, (ValidateGooglePlayPurchaseResult result) => {
		}, (PlayFabError error) => {
			Debug.Log("Got error validate in app purchase");
			Debug.Log(error.ErrorMessage);
		});		
	}

	/// <summary>
	/// Confirms the order saved by StartAndPayInAppPuchase; with no saved order it returns without
	/// calling either callback.
	/// </summary>
	public void ConfirmLastInAppPurchase(Action<ConfirmPurchaseResult> callbackOk, Action<PlayFabError> callbackError)
	{
		if (lastOrderId == null)
		{
			return;
		}
		PlayFabClientAPI.ConfirmPurchase(new ConfirmPurchaseRequest
			{
				OrderId = lastOrderId 
			}, (ConfirmPurchaseResult result2) => {
				//reset lastOrderId
				lastOrderId = null;
				// lastOrderId is cleared on success; on error it is kept, so a later call can
				// retry the same order.
				callbackOk(result2);
		}, (PlayFabError error) => {
			callbackError(error);
			Debug.Log("Got error confirm purchase inapp " + lastOrderId);
			Debug.Log(error.ErrorMessage);
		});
	}

	/// <summary>
	/// Writes a named PlayStream event for this player, with a body only when one is given.
	/// </summary>
	public void WritePlayerEvent(string eventName, Dictionary<string, object> body = null)
	{
		var request = new WriteClientPlayerEventRequest();
		request.EventName = eventName;
		if (body != null)
		{
			request.Body = body;	
		}
		PlayFabClientAPI.WritePlayerEvent(request, (WriteEventResponse result) => {
			Debug.Log("Write Player Event OK " + eventName);
		}, (PlayFabError error) => {
			Debug.Log("Got error write player event " + eventName);			
			Debug.Log(error.ErrorMessage);
		});
	}

	/// <summary>
	/// Forwards the result or the error to the caller's callbacks after logging.
	/// </summary>
	public void RedeemCoupon(string code, Action<RedeemCouponResult> callbackOk, Action<PlayFabError> callbackError)
	{
		PlayFabClientAPI.RedeemCoupon(new RedeemCouponRequest
			{ 
				CouponCode = code,
			}, (RedeemCouponResult result) => {
			Debug.Log("Redeem Coupon OK " + code);
			callbackOk(result);
		}, (PlayFabError error) => {
			Debug.Log("Got error Redeem Coupon " + code);
			Debug.Log(error.ErrorMessage);
			callbackError(error);
		});
	}

	/// <summary>
	/// Reports a match to the TrackMatchResult cloud script.
	/// </summary>
	public void TrackMatchResult(String idWinner, String idLoser, int winnerTrophies, int loserTrophies)
	{
		var request = new ExecuteCloudScriptRequest();
			request.FunctionName = "TrackMatchResult";
			// The anonymous object's property names (idWinner, idLoser, winnerTrophies,
			// loserTrophies) become the parameter names the script receives.
			request.FunctionParameter = new { idWinner, idLoser, winnerTrophies, loserTrophies };
			request.GeneratePlayStreamEvent = requestCommon.GeneratePlayStreamEvent;
			request.RevisionSelection = requestCommon.RevisionSelection;
			request.SpecificRevision = requestCommon.SpecificRevision;

		PlayFabClientAPI.ExecuteCloudScript(request, 
			TrackMatchResultCompleted,
			TrackMatchResultWithError);
	}

	/// <summary>
	/// Logs code, message and details, then raises TrackMatchResultError.
	/// </summary>
	public void TrackMatchResultWithError(PlayFabError error)
	{
		Debug.LogError(error.Error + " " + error.ErrorMessage + " " + error.ErrorDetails);
		TrackMatchResultError(error);
	}

	/// <summary>
	/// The script's return value is not read; only the ok event is raised.
	/// </summary>
	public void TrackMatchResultCompleted(ExecuteCloudScriptResult result)
	{
		TrackMatchResultOk();
	}

	/*
	 * Add soft money
	 */
	public void AddSoftMoney(int amount, Action<ModifyUserVirtualCurrencyResult> callbackOK, Action<PlayFabError> callbackError)
	{
		// In offline mode this returns at once and neither callback is called; the three methods
		// below do the same.
		if (offlineMode)
		{
			return;
		}
		// Adds amount to currency "sm" on the server.
		PlayFabClientAPI.AddUserVirtualCurrency(new AddUserVirtualCurrencyRequest
			{ 
				Amount = amount, 
				VirtualCurrency = "sm"
			}, (ModifyUserVirtualCurrencyResult result) => {
			// The cache is set to the server's balance from the result rather than adjusted
			// locally, so it matches the server after each change.
			virtualCurrency[result.VirtualCurrency] = result.Balance;
			callbackOK(result);
		}, (PlayFabError error) => {
			Debug.Log(error.ErrorMessage);
			callbackError(error);
		});
	}

	/*
	 * Remove soft money
	 */
	public void RemoveSoftMoney(int amount, Action<ModifyUserVirtualCurrencyResult> callbackOK, Action<PlayFabError> callbackError)
	{
		// Same pattern as AddSoftMoney, subtracting from currency "sm"; errors are passed on
		// without logging.
		if (offlineMode)
		{
			return;
		}
		PlayFabClientAPI.SubtractUserVirtualCurrency(new SubtractUserVirtualCurrencyRequest
			{ 
				Amount = amount, 
				VirtualCurrency = "sm"
			}, (ModifyUserVirtualCurrencyResult result) => {
			virtualCurrency[result.VirtualCurrency] = result.Balance;
				callbackOK(result);
		}, (PlayFabError error) => {
			callbackError(error);
		});
	}

	/*
	 * Add hard money
	 */
	public void AddHardMoney(int amount, Action<ModifyUserVirtualCurrencyResult> callbackOK, Action<PlayFabError> callbackError)
	{
		// Adds to currency "hm"; offline returns without callbacks.
		if (offlineMode)
		{
			return;
		}
		PlayFabClientAPI.AddUserVirtualCurrency(new AddUserVirtualCurrencyRequest
			{ 
				Amount = amount, 
				VirtualCurrency = "hm"
			}, (ModifyUserVirtualCurrencyResult result) => {
			virtualCurrency[result.VirtualCurrency] = result.Balance;
				callbackOK(result);
		}, (PlayFabError error) => {
			callbackError(error);
		});
	}

	/*
	 * Remove hard money
	 */
	public void RemoveHardMoney(int amount, Action<ModifyUserVirtualCurrencyResult> callbackOK, Action<PlayFabError> callbackError)
	{
		// Subtracts from currency "hm"; offline returns without callbacks.
		if (offlineMode)
		{
			return;
		}
		PlayFabClientAPI.SubtractUserVirtualCurrency(new SubtractUserVirtualCurrencyRequest
			{ 
				Amount = amount, 
				VirtualCurrency = "hm"
			}, (ModifyUserVirtualCurrencyResult result) => {
			virtualCurrency[result.VirtualCurrency] = result.Balance;
				callbackOK(result);
		}, (PlayFabError error) => {
			callbackError(error);
		});
	}

	/// <summary>
	/// Online the balance comes from the virtualCurrency cache filled by GetCombinedInfo and
	/// updated by the methods above.
	/// </summary>
	public int GetSoftMoney()
	{
		if (offlineMode)
		{
			return SaveManager.Instance.LoadEconomyInfo().sm;
		}
		return virtualCurrency["sm"];
	}

	/// <summary>
	/// Same as GetSoftMoney for currency "hm".
	/// </summary>
	public int GetHardMoney()
	{
		if (offlineMode)
		{
			return SaveManager.Instance.LoadEconomyInfo().hm;
		}
		return virtualCurrency["hm"];
	}

	/*
	 * Push notificatioin token register
	 */
	public void SendTokenForIOSPushNotification(string token)
	{
		// Registers the iOS device token with PlayFab for push notifications; the result is only
		// logged.
		var request = new RegisterForIOSPushNotificationRequest();
		request.DeviceToken = token;

		Debug.Log("iOS push token: " + token);

		PlayFabClientAPI.RegisterForIOSPushNotification(request, (RegisterForIOSPushNotificationResult result) => {
			Debug.Log("Register for notification OK");
		}, delegate (PlayFabError error) {
			Debug.Log("Register for notification Error");
		});		
	}

	//android device push token register
	public void SendTokenForAndroidPushNotification(string token)
	{
		// Registers the Android device token for push notifications.
		var request = new AndroidDevicePushNotificationRegistrationRequest();
		
		request.DeviceToken = token;
		request.ConfirmationMessage = "Thank you!";
		// Asks PlayFab to send a confirmation push with the message above once registration
		// succeeds.
		request.SendPushNotificationConfirmation = true;

		PlayFabClientAPI.AndroidDevicePushNotificationRegistration(request, (AndroidDevicePushNotificationRegistrationResult result) => {
			Debug.Log("Register for notification OK");
		}, delegate (PlayFabError error) {
			Debug.Log("Register for notification Error");
		});		
	}
}
