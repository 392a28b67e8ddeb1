using System.Collections.Generic;
using System.Linq;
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

    void Awake()
    {
        elementSetter = FindObjectOfType<QuestSetterController>();
    }

    /// <summary>
    /// Lists the matches of Resources/QuestMatch by id and type each time the panel opens.
    /// </summary>
    void OnEnable()
    {
        matchList = Resources.LoadAll("QuestMatch", typeof(QuestMatchElement)).Cast<QuestMatchElement>().OrderBy(m => m.idMatch).ToList();
        QuestSetterController.SetDropdown(dropDownMatches, matchList.Select(m => m.idMatch + " " + m.matchType), null);
    }

    // The match picked in the list opens in the editor for its type.
    public void ModifyPressed()
    {
        if (matchList.Count > 0) elementSetter.SetQuestMatchToModify(matchList[dropDownMatches.value]);
    }
}
