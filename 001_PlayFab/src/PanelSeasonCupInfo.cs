/*
 * Shows the season cup value from EconomyManager in a text label, refreshing it every frame once
 * the manager exists.
 */
using UnityEngine;
using SmartLocalization;
using TMPro;

public class PanelSeasonCupInfo : MonoBehaviour {

    public TextMeshProUGUI currentSeasonCup;

    // Update is called once per frame
    void Update () {
		if(EconomyManager.Instance == null)
        {
            return;
        }
        currentSeasonCup.text = EconomyManager.Instance.GetSeasonCup().ToString();
	}
}
