using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Quest match selection panel, enabled from the controller's menu.
/// </summary>
public class GetQuestMatchSetterGenerator : MonoBehaviour {
    public InputField idMatchQuest;
    public Dropdown dropDownMatches;

    private List<QuestMatchElement> matchList;
    private QuestSetterController elementSetter;

    
}
