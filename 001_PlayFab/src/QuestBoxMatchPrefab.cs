/*
 * Shows one match or boss fight in a quest list. SetInfo fills in the localized title and the soft
 * and hard money rewards, and the mode setters switch the status markers and boxStatus. Clicks are
 * passed on to controller, which this class never assigns.
 */
using UnityEngine;
using TMPro;


public class QuestBoxMatchPrefab : MonoBehaviour {
	public enum Status{
		PLAYED,
		NOT_PLAYED,
		NEXT_TO_PLAY
	};
	public TextMeshProUGUI matchName;
    public GameObject boxSelected;
	public GameObject statusCompletedStar;
	public GameObject statusNexMatch;
	public TextMeshProUGUI softMoneyValueText;
	public TextMeshProUGUI hardMoneyValueText;

	public ChestAnimatePrefab chestSlot;

	/// <summary>
	/// Only one of currentMatch and currentBossFight is set at a time, because each SetInfo clears
	/// the other.
	/// </summary>
	[HideInInspector]
	public QuestMatchElement currentMatch;
	[HideInInspector]
	public QuestBossFightElement currentBossFight;
	[HideInInspector]
	public  QuestPanelController controller;

	/// <summary>
	/// Selection is read from boxSelected's active flag rather than stored in a field.
	/// </summary>
	public bool isSelected{ get{ return boxSelected.activeSelf; } }

	public Status boxStatus;



	public void SetInfo(QuestMatchElement matchElement){
		currentMatch = matchElement;
		currentBossFight = null;
        // The title key is built from idMatch, so idMatch 3 reads MATCH_TITLE_3.
        matchName.text = SmartLocalization.LanguageManager.Instance.GetTextValue("MATCH_TITLE_" + currentMatch.idMatch);
		// A wave match pays its dropOrde.
		Drop drop = currentMatch.matchType == QuestMatchElement.Type.ORDE ? (Drop)currentMatch.dropOrde : currentMatch.drop;
		softMoneyValueText.text = drop.droppedSoftMoney.ToString();
		hardMoneyValueText.text = drop.droppedHardMoney.ToString();
	}

	public void SetInfo(QuestBossFightElement bossfightElement){
		currentBossFight = bossfightElement;
		currentMatch = null;
        matchName.text = SmartLocalization.LanguageManager.Instance.GetTextValue("BOSS_FIGHT_" + currentBossFight.idMatch);
		softMoneyValueText.text = currentBossFight.drop.droppedSoftMoney.ToString();
		hardMoneyValueText.text = currentBossFight.drop.droppedHardMoney.ToString();
	}


	public void SetBoxInNextMatchMode(){
		// The parent of the completed star is hidden only in next-match mode.
		statusCompletedStar.transform.parent.gameObject.SetActive (false);
		boxStatus = Status.NEXT_TO_PLAY;
		statusNexMatch.SetActive (true);
		// Each mode setter also deselects the box and hides chestSlot.
		SetNormal ();
		chestSlot.gameObject.SetActive (false);
	}

	public void SetBoxInCompletedMatchMode(){
		statusCompletedStar.transform.parent.gameObject.SetActive (true);
		statusCompletedStar.SetActive (true);
		boxStatus =  Status.PLAYED;
		statusNexMatch.SetActive (false);
		SetNormal ();
		chestSlot.gameObject.SetActive (false);
	}

	public void SetBoxInNotPlayedMode(){
		statusCompletedStar.transform.parent.gameObject.SetActive (true);
		statusCompletedStar.SetActive (false);
		boxStatus =  Status.NOT_PLAYED;
		statusNexMatch.SetActive (false);
		SetNormal ();
		chestSlot.gameObject.SetActive (false);
	}

    public void SetSelected()
    {
        boxSelected.SetActive(true);
    }

    public void SetNormal()
    {
        boxSelected.SetActive(false);
    }

    public void ButtonMatchSelected()
    {
        // controller must be set by the code that builds this box before any click arrives.
        controller.MatchBoxSelected(this);
    }

}
