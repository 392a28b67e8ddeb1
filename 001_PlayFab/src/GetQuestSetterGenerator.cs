/*
 * Lists every quest asset sorted by id each time the panel opens. The Modify button passes the
 * chosen quest to QuestSetterController for editing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GetQuestSetterGenerator : MonoBehaviour {
    public Dropdown dropDownQuests;
    private List<QuestElement> questList;
    
    private QuestSetterController elementSetter;

    void Awake()
    {
        elementSetter = FindObjectOfType<QuestSetterController>();
    }

    /// <summary>
    /// Lists the quests of Resources/Quests by id each time the panel opens.
    /// </summary>
    void OnEnable()
    {
        questList = Resources.LoadAll("Quests", typeof(QuestElement)).Cast<QuestElement>().OrderBy(q => q.idQuest).ToList();
        QuestSetterController.SetDropdown(dropDownQuests, questList.Select(q => q.idQuest.ToString()), null);
    }

    public void ModifyPressed()
    {
        // The dropdown index matches the list index because the options come from questList in
        // order; an empty list does nothing.
        if (questList.Count > 0) elementSetter.SetQuestToModify(questList[dropDownQuests.value]);
    }
}
