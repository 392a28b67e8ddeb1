/*
 * Builds the leaderboard screen with global, weekly and friend tabs. Start registers
 * PlayFabManager callbacks, requests the global board, the friend board and the friend list, and
 * fetches the weekly board straight from PlayFab. It then opens the tab named in
 * ScenesManager.currentOptions. Each Show method switches the view and starts a coroutine that
 * polls until its list field is filled by a callback, then clears the panel and instantiates one
 * row per entry. While the friend tab is active, Update refreshes each friend row's online flag
 * and battle button from Photon friend data every two seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SmartLocalization;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using UnityEngine.Assertions.Must;
using TMPro;


public class LeaderboardController : MonoBehaviour {

    [Header("Top Bar Elements", order = 1)]
    [Space(5f, order = 0)]
    public TextMeshProUGUI nomeTop;
    public TextMeshProUGUI winTop;
    public TextMeshProUGUI troferTop;
    public TextMeshProUGUI maxTrofeiTop;

    [Header("Others", order = 1)]
    public LeaderboardViewController viewController;
    public GameObject playerPrefab;
    public Transform targetPanelChart;
    public Transform targetPanelFriendChart;
    /// <summary>
    /// Null until GlobalLeaderboardReady or GlobalLeaderboardAroundYouReady sets it; ShowGlobal_CR
    /// waits on it.
    /// </summary>
    List<PlayerLeaderboardEntry> global;
    /// <summary>
    /// Holds "global", "weekly" or "friend"; only "friend" turns on the friend polling in Update.
    /// </summary>
    private string leaderboardActive = "global";
    /// <summary>
    /// Filled by the success lambda in Start; if the request fails it stays null and ShowWeekly_CR
    /// keeps polling.
    /// </summary>
    private List<PlayerLeaderboardEntry> weekly;
    List<PlayerLeaderboardEntry> friend;
    public TextMeshProUGUI nomePlayer;
    public TextMeshProUGUI nomePlayerSelected;
    public List<Image> selectedUserDeck;
    
    // Search User Popup
    public Action<GetUserCombinedInfoResult> UserDataSearchOk;
    /// <summary>
    /// UserDataReady and UserDataError call these delegates without a null check, so they must be
    /// assigned before any search result arrives.
    /// </summary>
    public Action<int> UserDataSearchError;

    /// <summary>
    /// Rows built by ShowFriendList_CR, which UpdateFriendsStatus matches to Photon friends by
    /// display name.
    /// </summary>
    List<PlayerLeaderboardRow> friendsLeaderbodRows;
    /// <summary>
    /// Starts at 0, so the first refresh comes one frame after polling begins; after that it
    /// repeats every 2 seconds.
    /// </summary>
    private float updateFriendListCountdown;
    private float updateFriendListInterval = 2f;

    // === UNITY METHODS ===
    void Awake()
    {
        // Gives the view its back-reference in Awake, before any Start method runs.
        viewController.leaderboardController = this;
    }

    void OnEnable()
    {
        // Added here and removed in OnDisable, so each enable cycle holds one subscription.
        PlayFabManager.Instance.UserDataReady += UserDataReady;
        PlayFabManager.Instance.UserDataError += UserDataError;
    }

    void OnDisable()
    {
        // Skips unsubscribing when the manager instance is null.
        if (PlayFabManager.Instance == null)
            return;
        PlayFabManager.Instance.UserDataReady -= UserDataReady;
        PlayFabManager.Instance.UserDataError -= UserDataError;
    }

	// Use this for initialization
	void Start () {


        // These callbacks are assigned with =, which replaces any earlier handler, unlike the +=
        // events in OnEnable.
        PlayFabManager.Instance.GlobalLeaderboardReady = GlobalLeaderboardReady;
        PlayFabManager.Instance.GetGlobalLeaderboard();
	    // Must be set before GlobalLeaderboardReady asks for the board around the current user.
	    PlayFabManager.Instance.GlobalLeaderboardAroundYourReady = GlobalLeaderboardAroundYouReady;
        
        PlayFabManager.Instance.FriendGlobalLeaderboardReady = FriendLeaderboardReady;
        PlayFabManager.Instance.GetFriendLeaderboard();
        PlayFabManager.Instance.GetFriendList();
        // The weekly board is the "Weekly Tournament" statistic that the matches send.
        PlayFabClientAPI.GetLeaderboard(new GetLeaderboardRequest { StatisticName = "Weekly Tournament", MaxResultsCount = 100 },
            (GetLeaderboardResult result) => weekly = result.Leaderboard, (PlayFabError error) => Debug.Log(error.ErrorMessage));

        // "friends" opens the friend tab; any other value opens the global tab.
        if (ScenesManager.Instance.currentOptions == "friends")
        {
            ShowFriend();
        }
        else
        {
            ShowGlobal();
        }
        nomeTop.text = DeckManager.Instance.GetSelectedSummoner().nomePlayer;
        winTop.text = PlayFabManager.Instance.GetCurrentPlayerStatisticsByName("Victories").ToString();
        troferTop.text = PlayFabManager.Instance.GetCurrentPlayerStatisticsByName("Global Leaderboard").ToString();
        maxTrofeiTop.text = PlayFabManager.Instance.GetCurrentPlayerStatisticsByName("Max Trophies").ToString();
        nomePlayer.text = DeckManager.Instance.GetSelectedSummoner().nomePlayer;
	}

    void Update()
    {
        if (leaderboardActive == "friend")
        {
            if (PlayFabManager.Instance.friendList == null)
                return;

            if (PhotonNetwork.Friends == null)
                return;

            // The countdown is in seconds via deltaTime; when it drops below zero, the statuses
            // refresh and it resets to 2.
            if (updateFriendListCountdown < 0)
            {
                UpdateFriendsStatus();
                updateFriendListCountdown = updateFriendListInterval;
            }
            else
            {
                updateFriendListCountdown -= Time.deltaTime;
            }
        }
    }

    // === LEADERBOARD METHODS ===
    private void UpdateFriendsStatus()
    {
        if (leaderboardActive != "friend")
            return;

        if (friendsLeaderbodRows == null || friendsLeaderbodRows.Count == 0)
            return;

        // Each Photon friend is compared with every row, so all rows sharing a display name are
        // updated.
        foreach (FriendInfo info in PhotonNetwork.Friends)
        {
            if (info.Name == null)
                continue;

            foreach (PlayerLeaderboardRow row in friendsLeaderbodRows)
            {
                if (row.displayName == info.Name)
                {
                    if (info.IsOnline)
                    {
                        row.onlineFlag.SetActive(true);
                        row.offlineFlag.SetActive(false);
                    }
                    else
                    {
                        row.onlineFlag.SetActive(false);
                        row.offlineFlag.SetActive(true);
                    }

                    // The battle button shows only when the friend is in a room whose name starts
                    // with "friend", and that room name is stored on the row.
                    if (info.IsInRoom && info.Room.StartsWith("friend"))
                    {
                        row.battleButton.SetActive(true);
                        row.room = info.Room;
                    }
                    else
                    {
                        row.battleButton.SetActive(false);
                    }
                }
            }
        }
    }

    public void GlobalLeaderboardReady()
    {
        // If the player's own id is in the top list, that list is used as is. Otherwise the board
        // around the current user is requested with 7, and GlobalLeaderboardAroundYouReady builds
        // the merged list.
        foreach (PlayerLeaderboardEntry entry in PlayFabManager.Instance.globalLeaderboard)
        {
            if (entry.PlayFabId == PlayFabManager.Instance.PlayFabId)
            {
                global = PlayFabManager.Instance.globalLeaderboard;
                return;
            }
        }

        PlayFabManager.Instance.GlobalLeaderboardAroundCurrentUser(7);
    }

    public void GlobalLeaderboardAroundYouReady()
    {
        List<PlayerLeaderboardEntry> temp = new List<PlayerLeaderboardEntry>();
        temp.AddRange(PlayFabManager.Instance.globalLeaderboard);
        // This blank entry, with a null PlayFabId, marks the break between the top list and the
        // around-you list; ShowGlobal_CR draws it as an invisible spacer.
        temp.Add(new PlayerLeaderboardEntry());
        temp.AddRange(PlayFabManager.Instance.globalLeaderboardAroundYou);
        global = temp;
    }

    public void FriendLeaderboardReady()
    {
        friend = PlayFabManager.Instance.friendGlobalLeaderboard;
        // Redraws only when the friend panel is showing; otherwise the list is kept for the next
        // ShowFriend.
        if (viewController != null && viewController.viewFriendListDx != null && viewController.viewFriendListDx.activeSelf)
        {
            ShowFriend();
        }
    }

    public void SearchUser(string userName)
    {
        PlayFabManager.Instance.GetPlayerDataByName(userName);
    }


    // === POPUP USER INFO ===
    private void UserDataReady(GetUserCombinedInfoResult userData)
    {
        // LeaderboardViewController sets UserDataSearchOk/Error in its Start.
        UserDataSearchOk(userData);
    }

    private void UserDataError(int errorCode)
    {
        UserDataSearchError(errorCode);
    }

    public void ShowGlobal()
    {
        viewController.ShowGlobalLeaderboard();
        StartCoroutine("ShowGlobal_CR");
        leaderboardActive = "global";
    }

    public void ShowWeekly()
    {
        viewController.ShowGlobalLeaderboard();
        StartCoroutine("ShowWeekly_CR");
        leaderboardActive = "weekly";
    }

    public void ShowFriend()
    {
        viewController.ShowFriendList();
        // Stopping by name first means a repeat call restarts the coroutine instead of running two
        // copies.
        StopCoroutine("ShowFriendList_CR");
        StartCoroutine("ShowFriendList_CR");
        leaderboardActive = "friend";
    }

    private IEnumerator ShowGlobal_CR()
    {
        // Stops the weekly builder so it cannot add rows to the same panel after this one.
        StopCoroutine("ShowWeekly_CR");

        while (global == null)
        {
            yield return new WaitForSeconds(.1f);
        }

        Clear(targetPanelChart);

        foreach (var e in global)
        {
            // A separator entry gets a transparent spacer that ignores raycasts; its StatValue is
            // 0, so the check below then skips a visible row for it.
            if (e.PlayFabId == null)
            {
                GameObject currentPlayerSpace = Instantiate(playerPrefab);
                currentPlayerSpace.transform.SetParent(targetPanelChart);
                currentPlayerSpace.GetComponent<CanvasGroup>().alpha = 0;
                currentPlayerSpace.GetComponent<CanvasGroup>().blocksRaycasts = false;
                currentPlayerSpace.GetComponent<RectTransform>().localPosition = Vector3.zero;
                currentPlayerSpace.transform.localScale = Vector3.one;
                currentPlayerSpace.SetActive(true);
            }

            // don't display players with less then 30 trophies
            if (e.StatValue < 30)
                continue;

            GameObject current = Instantiate(playerPrefab);
            current.transform.SetParent(targetPanelChart);
            PlayerLeaderboardRow row = current.GetComponent<PlayerLeaderboardRow>();
            row.nome.text = e.DisplayName;
            row.score.text = e.StatValue.ToString();
            // Position is zero-based, so Position 0 is shown as "1".
            row.posizione.text = (e.Position + 1).ToString();
            row.userId = e.PlayFabId;
            row.displayName = e.DisplayName;

            // Matches the own row by display name, so any row with the same name is highlighted
            // too.
            if (e.DisplayName == PlayFabManager.Instance.accountInfo.TitleInfo.DisplayName)
            {
                row.nome.color = Color.yellow;
            }

            current.GetComponent<RectTransform>().localPosition = Vector3.zero;
            current.transform.localScale = Vector3.one;
            current.SetActive(true);
        }
    }

    private IEnumerator ShowWeekly_CR()
    {
        // Clears before waiting, unlike ShowGlobal_CR, which clears only after its data arrives.
        Clear(targetPanelChart);
        StopCoroutine("ShowGlobal_CR");

        while (weekly == null)
        {
            yield return new WaitForSeconds(.3f);
        }

        foreach (var e in weekly)
        {
            GameObject current = Instantiate(playerPrefab);
            current.transform.parent = targetPanelChart;
            PlayerLeaderboardRow row = current.GetComponent<PlayerLeaderboardRow>();
            row.nome.text = e.DisplayName;
            row.score.text = e.StatValue.ToString();
            row.posizione.text = (e.Position + 1).ToString();
            row.userId = e.PlayFabId;
            row.displayName = e.DisplayName;

            if (e.DisplayName == PlayFabManager.Instance.accountInfo.TitleInfo.DisplayName)
            {
                row.nome.color = Color.yellow;
            }

            current.transform.localScale = new Vector3(1, 1, 1);
            current.SetActive(true);
        }


    }

    public void Clear(Transform target)
    {
        // Inactive children are kept. Destroy takes effect at the end of the frame, so the removed
        // rows still exist for the rest of this frame.
        foreach (Transform t in target)
        {
            if (!t.gameObject.activeSelf)
                continue;

            Destroy(t.gameObject);
        }

    }

    private IEnumerator ShowFriendList_CR()
    {       
        while (friend == null)
        {
            yield return new WaitForSeconds(.3f);
        }

        Clear(targetPanelFriendChart);

        // A fresh list on each rebuild means UpdateFriendsStatus only touches the current rows.
        friendsLeaderbodRows = new List<PlayerLeaderboardRow>();
        foreach (var e in friend)
        {
            GameObject current = Instantiate(playerPrefab);
            current.transform.SetParent(targetPanelFriendChart);
            PlayerLeaderboardRow row = current.GetComponent<PlayerLeaderboardRow>();
            row.nome.text = e.DisplayName;
            row.score.text = e.StatValue.ToString();
            row.posizione.text = (e.Position + 1).ToString();
            row.userId = e.PlayFabId;
            row.displayName = e.DisplayName;

            current.GetComponent<RectTransform>().localPosition = Vector3.zero;
            current.transform.localScale = Vector3.one;
            current.SetActive(true);

            if (e.DisplayName == PlayFabManager.Instance.accountInfo.TitleInfo.DisplayName)
            {
                row.nome.color = Color.yellow;
            }

            friendsLeaderbodRows.Add(row);
        }


    }


    public void ButtonLoadMorePressed()
    {

    }

    public void LeaderboardClosed()
    {
        // Unloads the scene that UserInfoPanelGUI opens as an overlay.
        ScenesManager.Instance.UnloadLevel("Leaderboard_Scene");
    }

}
