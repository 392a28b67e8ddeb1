using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Quest selection panel, enabled from the controller's menu.
/// </summary>
public class GetQuestSetterGenerator : MonoBehaviour {
    public Dropdown dropDownQuests;
    private List<QuestElement> questList;
    
    private QuestSetterController elementSetter;


}
