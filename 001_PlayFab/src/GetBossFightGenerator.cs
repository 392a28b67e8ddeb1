/*
 * Lists every boss fight asset sorted by id each time the panel opens. The Modify button opens the
 * chosen one in the boss fight editor through QuestSetterController.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GetBossFightGenerator : MonoBehaviour {
    public Dropdown dropDownBossfight;

    private List<QuestBossFightElement> bossFightList;
    private QuestSetterController elementSetter;

    void Awake()
    {
        elementSetter = FindObjectOfType<QuestSetterController>();
    }

    /// <summary>
    /// Lists the boss fights of Resources/BossFight by id and boss each time the panel opens.
    /// </summary>
    void OnEnable()
    {
        bossFightList = Resources.LoadAll("BossFight", typeof(QuestBossFightElement)).Cast<QuestBossFightElement>().OrderBy(b => b.idMatch).ToList();
        QuestSetterController.SetDropdown(dropDownBossfight, bossFightList.Select(b => b.idMatch + " " + b.bossFightName), null);
    }

    public void ModifyPressed()
    {
        // The options come from bossFightList in the same order, so the dropdown index is the list
        // index; an empty list does nothing.
        if (bossFightList.Count > 0) elementSetter.SetBossfightToModify(bossFightList[dropDownBossfight.value]);
    }
}
