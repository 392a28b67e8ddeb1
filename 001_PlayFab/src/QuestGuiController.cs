using UnityEngine;

/// <summary>
/// Quest screen GUI: holds the header panel whose currency totals QuestRewardScript counts up.
/// </summary>
public class QuestGuiController : MonoBehaviour {

	public UserInfoPanelGUI userInfoPanel;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
