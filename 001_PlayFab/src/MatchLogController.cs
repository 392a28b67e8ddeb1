/*
 * Shows the saved match log. Start loads the list from SaveManager and shows the empty-state
 * object when the list is empty. It then sorts the entries newest first by parsing matchData as a
 * date. Finally it instantiates one MatchLogBox per entry under content.
 */
using UnityEngine;
using System.Collections.Generic;
using PlayFab.ClientModels;
using System;
using UnityEngine.UI;

public class MatchLogController : MonoBehaviour {

    public GameObject MatchLogPrefab;
    public Transform content;

    public GameObject matchNoLog;

    List<MatchLogObject> logMatchList;
	
	void Start () {

        // Get Match Log Info
        MatchLogWrapper logMatch = SaveManager.Instance.LoadMatchLog();
        logMatchList = logMatch.listOfMatchLog;

        // An empty list still passes through the sort and the loop, which then do nothing.
        if(logMatchList.Count == 0)
        {
            // Warning!
            matchNoLog.SetActive(true);
        }

        // Sort list of Log match
        logMatchList.Sort(delegate (MatchLogObject x, MatchLogObject y)
        {
            // Comparing y with x gives descending order. DateTime.Parse uses the current culture
            // and throws on an unparsable string, which stops Start before any rows are built.
            return DateTime.Parse(y.matchData).CompareTo(DateTime.Parse(x.matchData));
        });

        foreach(MatchLogObject temp in logMatchList)
        {
            SetLogMatch(temp);
        }
	}


    // Metodo che genera il Prefab del Match Log
    private void SetLogMatch(MatchLogObject matchLogObj)
    {
        GameObject matchLogPrefabGO = Instantiate(MatchLogPrefab);
        matchLogPrefabGO.transform.SetParent(content);
        // SetParent keeps the world transform by default, so local position and scale are reset to
        // fit the row to the content.
        matchLogPrefabGO.transform.localPosition = Vector3.zero;
        matchLogPrefabGO.transform.localScale = Vector3.one;
        MatchLogBox matchLogInfo = matchLogPrefabGO.GetComponent<MatchLogBox>();
        matchLogInfo.SetLogInfo(matchLogObj);
        matchLogInfo.Enable();
    }


    // ================================ UI BUTTONS ================================
    public void ButtonBackPressed()
    {
        ScenesManager.Instance.LoadlLevelWithAnimation("Home_Scene");
    }
    // ================================ UI BUTTONS ================================

}
