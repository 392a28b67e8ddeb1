/*
 * Lets the user pick the type of a new match. OnEnable lists every QuestMatchElement.Type name,
 * and GoButtonPressed hands the choice to QuestSetterController, which opens that type's editor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ElementQuestNewMatchGenerator : MonoBehaviour {
	public Dropdown dropDownMatchType;

	private QuestSetterController elementSetter;

	private void Awake () {
		elementSetter = FindObjectOfType<QuestSetterController> ();
	}

	private void OnEnable () {
		dropDownMatchType.ClearOptions ();
		List<string> matchTypes = new List<string> ();
		foreach(QuestMatchElement.Type type in  System.Enum.GetValues(typeof(QuestMatchElement.Type))) {
			matchTypes.Add(type.ToString());
		}
		dropDownMatchType.AddOptions (matchTypes);
		// Index 0 selects the first enum name.
		dropDownMatchType.value = 0;

		
	}

	public void GoButtonPressed()
	{
		// The caption is always one of the enum names, so Parse succeeds; a type outside these
		// three opens nothing.
		if(((QuestMatchElement.Type) System.Enum.Parse(typeof(QuestMatchElement.Type), dropDownMatchType.captionText.text)) == QuestMatchElement.Type.ELEMENT){
			elementSetter.CreateNewQuestMatchElement();
		}else if(((QuestMatchElement.Type) System.Enum.Parse(typeof(QuestMatchElement.Type), dropDownMatchType.captionText.text)) == QuestMatchElement.Type.ORDE){
			elementSetter.CreateNewQuestMatchOrde();
		}else if(((QuestMatchElement.Type) System.Enum.Parse(typeof(QuestMatchElement.Type), dropDownMatchType.captionText.text)) == QuestMatchElement.Type.NORMAL){
			elementSetter.CreateNewQuestMatchNormal();
		}
	}
}
