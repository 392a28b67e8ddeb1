using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Boss fight selection panel, enabled from the controller's menu.
/// </summary>
public class GetBossFightGenerator : MonoBehaviour {
    public Dropdown dropDownBossfight;

    private List<QuestBossFightElement> bossFightList;
    private QuestSetterController elementSetter;

    
}
