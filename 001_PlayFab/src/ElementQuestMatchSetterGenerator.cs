/*
 * Editor panel for one elemental quest match. When enabled, it fills breed, element, summoner,
 * drop and wall fields from modifyQuestMatchElement, or blanks them for a new match. It then
 * rebuilds the deck grid as one toggle per unit of army 1. Those toggles are collected in chars,
 * in characterId order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ElementQuestMatchSetterGenerator : MonoBehaviour
{
    public GameObject togglePrefab;
    public Transform grid;

    public Dropdown elementDropdown;
    public InputField forza;
    public InputField debolezza;
    public InputField softMoney;
    public InputField hardMoney;
    public Sprite[] ArenaSprites;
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

    [Header("Deck")]
    public List<Toggle> chars;

    DropElementQuest drop;
    List<PedinaInfo> listOfPedina;

    [HideInInspector]
    public QuestMatchElement modifyQuestMatchElement;

    QuestSetterController elementSetter;

    public GameObject panelQuestion;
    private bool? confirm = null;

    /// <summary>
    /// Each time the panel opens it shows the match to modify, or empty fields for a new one: a toggle
    /// for each unit of the army, on for those in the match's deck.
    /// </summary>
    void OnEnable()
    {
        QuestMatchElement match = modifyQuestMatchElement;
        drop = match != null ? match.drop : null;
        idMAtchQuest.text = match != null ? match.idMatch.ToString() : "";
        QuestSetterController.SetDropdown(pedinaBreed, QuestSetterController.Options<Breed>(), match != null ? (object)match.pBreed : null);
        QuestSetterController.SetDropdown(pedinaElement, QuestSetterController.Options<Element>(), match != null ? (object)match.pElement : null);
        QuestSetterController.ShowSummoner(match != null ? match.deck : null, summonerId, summonerLevel);
        QuestSetterController.ShowDrop(drop, softMoney, hardMoney);
        QuestSetterController.SetWalls(wallGrid, wallTogglePrefab, match != null ? match.walls : null);
        // Loads every PedinaInfo under the army path plus "1" and sorts them by characterId, so
        // the toggle order matches the id order.
        listOfPedina = Resources.LoadAll(DeckManager.armyPath + "1", typeof(PedinaInfo)).Cast<PedinaInfo>().OrderBy(p => p.characterId).ToList();
        // Destroy takes effect at the end of the frame. The old toggles are gone before the next
        // frame, and chars is rebuilt from new instances only.
        foreach (Transform t in grid) Destroy(t.gameObject);
        chars = new List<Toggle>();
        foreach (PedinaInfo pedina in listOfPedina)
        {
            Toggle toggle = Instantiate(togglePrefab, grid).GetComponent<Toggle>();
            // Named id, breed and element separated by spaces. For example, characterId 7 gives a
            // name beginning "7 ".
            toggle.name = pedina.characterId + " " + pedina.breed + " " + pedina.element;
            toggle.gameObject.SetActive(true);
            // On only if the match has a deck containing a unit with the same id; a new match, or
            // one with no deck, leaves every toggle off.
            toggle.isOn = match != null && match.deck != null && match.deck.pedine.Any(p => p.id == pedina.characterId);
            chars.Add(toggle);
        }
    }
}
