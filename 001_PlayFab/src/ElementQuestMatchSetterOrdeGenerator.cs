/*
 * Fills the editor panel for an ORDE-type quest match each time the panel is enabled. It reads the
 * match that QuestSetterController stores in modifyQuestMatchElement before it activates the
 * panel, and shows empty fields when that is null. Dropdowns, summoner, drop and wall grid are
 * filled by QuestSetterController's static helpers. The deck grid is rebuilt with one
 * QuestEditorPedinaOrde row per pedina, and each row gets its index and the pedina's values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ElementQuestMatchSetterOrdeGenerator : MonoBehaviour {
    public Sprite[] ArenaSprites;
    public GameObject panelQuestion;
    bool? confirm = null;
    public Toggle assetCreation;

    [Header ("Match")]
    public InputField idMAtchQuest;

    [Header ("Pedina")]
    public Dropdown pedinaBreed;

    public Dropdown pedinaElement;
    public Image pedinaImage;

    [Header ("Summoner")]
    public Dropdown summonerLevel;

    public Dropdown summonerId;
    public Image summonerImage;

    [Header ("Arena")]
    public Dropdown arenadp;
    public Image arenaImage;

    [Header ("Muri")]
    public Transform wallGrid;
    public GameObject wallTogglePrefab;

    [Header ("Drop")]
    public InputField softMoney;
    public InputField hardMoney;

    [Header ("Deck")]
    public Transform deckListGrid;
    public GameObject DeckPedinaPrefab;

    private QuestSetterController elementSetter;
    /// <summary>
    /// Must be set before the panel is enabled, because OnEnable reads it once for each opening.
    /// </summary>
    [HideInInspector] public QuestMatchElement modifyQuestMatchElement;

    private DropOrdeQuest dropOrde;

    private List<QuestMatchPedina> listOfPedina;

    /// <summary>
    /// Each time the panel opens it shows the match to modify, or empty fields for a new one: a row for
    /// each pedina with its wave, support and spawn cell.
    /// </summary>
    void OnEnable ()
    {
        QuestMatchElement match = modifyQuestMatchElement;
        dropOrde = match != null ? match.dropOrde : null;
        // Holds the match's own deck list rather than a copy, so changes made through it reach the
        // match; a new match gets an empty list and so no rows.
        listOfPedina = match != null && match.deck != null ? match.deck.pedine : new List<QuestMatchPedina> ();
        idMAtchQuest.text = match != null ? match.idMatch.ToString () : "";
        // The cast to object gives both branches one type; SelectOption then matches the enum's
        // name against the option texts.
        QuestSetterController.SetDropdown (pedinaBreed, QuestSetterController.Options<Breed> (), match != null ? (object)match.pBreed : null);
        QuestSetterController.SetDropdown (pedinaElement, QuestSetterController.Options<Element> (), match != null ? (object)match.pElement : null);
        QuestSetterController.ShowSummoner (match != null ? match.deck : null, summonerId, summonerLevel);
        QuestSetterController.ShowDrop (dropOrde, softMoney, hardMoney);
        QuestSetterController.SetWalls (wallGrid, wallTogglePrefab, match != null ? match.walls : null);
        // Destroy takes effect at the end of the frame, so destroying the previous opening's rows
        // while iterating over them skips none.
        foreach (Transform row in deckListGrid) Destroy (row.gameObject);
        for (int i = 0; i < listOfPedina.Count; i++)
        {
            QuestEditorPedinaOrde row = Instantiate (DeckPedinaPrefab, deckListGrid).GetComponent<QuestEditorPedinaOrde> ();
            row.gameObject.SetActive (true);
            row.SetRiga (i);
            QuestSetterController.SelectOption (row.BreedDropdown, listOfPedina[i].breed);
            QuestSetterController.SelectOption (row.ElementDropdown, listOfPedina[i].element);
            QuestSetterController.SelectOption (row.LevelDropdown, listOfPedina[i].level);
            QuestSetterController.SelectOption (row.OrdataDropdown, listOfPedina[i].ordataNum);
            row.supportToggle.isOn = listOfPedina[i].isSupport;
            if (listOfPedina[i].spawnPosition != null) row.SetSpawnCoordinate (listOfPedina[i].spawnPosition);
        }
    }
}
