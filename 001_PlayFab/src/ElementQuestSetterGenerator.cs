/*
 * Fills the quest editor panel each time it is enabled, from modifyQuestElement, which
 * QuestSetterController sets before activating it, or with empty fields when that is null. It
 * loads every match and boss fight asset sorted by id. It then shows a box in the grid for each
 * match id of the quest, offers the loaded matches and boss fights in dropdowns, and fills the
 * chest type, rune element and rune count.
 */
using System.Collections.Generic;
using System.Linq;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class ElementQuestSetterGenerator : MonoBehaviour {

    public Transform grid;
    public GameObject matchBoxPrefab;
    public Dropdown matchDropdown;
    public Dropdown bossfightDropdown;
    public Dropdown chestTypeDropdown;

    public Dropdown runeElementTypeDropdown;
    public InputField runeElementNumIn;

    public InputField idQuest;
    public Sprite spriteQuest;
    public Toggle assetCreation;

    private List<QuestMatchElement> matchList;
    private List<QuestBossFightElement> bossfightList;
    [HideInInspector] public QuestElement modifyQuestElement;

    private QuestSetterController elementSetter;

    public GameObject panelQuestion;
    bool? confirm = null;

    /// <summary>
    /// Each time the panel opens it shows the quest to modify, or empty fields for a new one: a box in the
    /// grid for each of its matches, the matches and boss fights it can take, its chest and its runes.
    /// </summary>
    void OnEnable()
    {
        QuestElement quest = modifyQuestElement;
        // Sorting by id keeps the dropdown options in id order.
        matchList = Resources.LoadAll("QuestMatch", typeof(QuestMatchElement)).Cast<QuestMatchElement>().OrderBy(m => m.idMatch).ToList();
        bossfightList = Resources.LoadAll("BossFight", typeof(QuestBossFightElement)).Cast<QuestBossFightElement>().OrderBy(b => b.idMatch).ToList();
        idQuest.text = quest != null ? quest.idQuest.ToString() : "";
        foreach (Transform box in grid) Destroy(box.gameObject);
        // A new quest, or one without match ids, leaves the grid empty.
        if (quest != null && quest.listOfMatchId != null)
            foreach (int idMatch in quest.listOfMatchId)
            {
                GameObject box = Instantiate(matchBoxPrefab, grid);
                box.SetActive(true);
                QuestMatchElement match = matchList.FirstOrDefault(m => m.idMatch == idMatch);
                // The label is the id and the match type, such as "12 ELEMENT", or the id alone
                // when no loaded match has that id.
                box.GetComponentInChildren<Text>().text = idMatch + (match != null ? " " + match.matchType : "");
            }
        QuestSetterController.SetDropdown(matchDropdown, matchList.Select(m => m.idMatch + " " + m.matchType), null);
        List<string> bossfights = bossfightList.Select(b => b.idMatch + " " + b.bossFightName).ToList();
        // The none option goes first, so option i + 1 stands for bossfightList[i].
        bossfights.Insert(0, DropBossfightQuest.BossFightName.none.ToString());
        // The quest's boss fight is found by the text "id name"; a quest set to none, or a new
        // quest, selects the first option, which is none.
        QuestSetterController.SetDropdown(bossfightDropdown, bossfights, quest != null && quest.bossfightName != DropBossfightQuest.BossFightName.none ? quest.idBossFight + " " + quest.bossfightName : null);
        QuestSetterController.SetDropdown(chestTypeDropdown, QuestSetterController.Options<ChestType>(), quest != null ? (object)quest.chestType : null);
        QuestSetterController.SetDropdown(runeElementTypeDropdown, QuestSetterController.Options<Element>(), quest != null ? (object)quest.typeOfRune : null);
        runeElementNumIn.text = quest != null ? quest.runeNum.ToString() : "";
    }
}
