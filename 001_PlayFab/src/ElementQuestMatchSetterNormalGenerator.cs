/*
 * Editor panel for one normal quest match. When enabled, it fills its fields from
 * modifyQuestMatchElement through QuestSetterController, or blanks them for a new match. It then
 * rebuilds one deck row per unit in the match's deck, each set to that unit's breed, element and
 * level.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ElementQuestMatchSetterNormalGenerator : MonoBehaviour
{
    public Sprite[] ArenaSprites;

    public GameObject panelQuestion;
    private bool? confirm = null;

    public Toggle assetCreation;

    [Header("Match")]
    public InputField idMAtchQuest;


    [Header("Pedina")]
    public Dropdown pedinaBreed;
    public Dropdown pedinaElement;
    public Image pedinaImage;


    [Header("Summoner")]
    public Dropdown summonerLevel;
    public Dropdown summonerId;
    public Image summonerImage;


    [Header("Arena")]
    public Dropdown arenadp;
    public Image arenaImage;

    [Header("Muri")]
    public Transform wallGrid;
    public GameObject wallTogglePrefab;


    [Header("Drop")]
    public InputField softMoney;
    public InputField hardMoney;

    [Header("Deck")]
    public Transform deckListGrid;
    public GameObject DeckPedinaPrefab;

    QuestSetterController elementSetter;

    [HideInInspector]
    public QuestMatchElement modifyQuestMatchElement;

    DropElementQuest dropNormal;
    /// <summary>
    /// Refers to the loaded deck's own list when one exists; otherwise a new empty list.
    /// </summary>
    List<QuestMatchPedina> listOfPedina;

    /// <summary>
    /// Each time the panel opens it shows the match to modify, or empty fields for a new one.
    /// </summary>
    void OnEnable()
    {
        QuestMatchElement match = modifyQuestMatchElement;
        dropNormal = match != null ? match.drop : null;
        // With no match or no deck, the list is empty and the loop below creates no rows.
        listOfPedina = match != null && match.deck != null ? match.deck.pedine : new List<QuestMatchPedina>();
        idMAtchQuest.text = match != null ? match.idMatch.ToString() : "";
        QuestSetterController.SetDropdown(pedinaBreed, QuestSetterController.Options<Breed>(), match != null ? (object)match.pBreed : null);
        QuestSetterController.SetDropdown(pedinaElement, QuestSetterController.Options<Element>(), match != null ? (object)match.pElement : null);
        QuestSetterController.ShowSummoner(match != null ? match.deck : null, summonerId, summonerLevel);
        QuestSetterController.ShowDrop(dropNormal, softMoney, hardMoney);
        QuestSetterController.SetWalls(wallGrid, wallTogglePrefab, match != null ? match.walls : null);
        // Old rows are destroyed at the end of the frame, so the rows built below replace them
        // from the next frame.
        foreach (Transform row in deckListGrid) Destroy(row.gameObject);
        for (int i = 0; i < listOfPedina.Count; i++)
        {
            QuestEditorPedinaNormal row = Instantiate(DeckPedinaPrefab, deckListGrid).GetComponent<QuestEditorPedinaNormal>();
            row.gameObject.SetActive(true);
            // Gives each row its index in listOfPedina. For example, the third unit gets row 2.
            row.SetRiga(i);
            // Sets each row's dropdowns to the stored breed, element and level of the unit at the
            // same index.
            QuestSetterController.SelectOption(row.BreedDropdown, listOfPedina[i].breed);
            QuestSetterController.SelectOption(row.ElementDropdown, listOfPedina[i].element);
            QuestSetterController.SelectOption(row.LevelDropdown, listOfPedina[i].level);
        }
    }
}
