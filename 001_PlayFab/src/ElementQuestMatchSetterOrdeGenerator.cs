using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Editor panel for creating or editing an ORDE quest match.
/// </summary>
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
    /// QuestSetterController sets this before enabling the panel; null means a new match is being
    /// created.
    /// </summary>
    [HideInInspector] public QuestMatchElement modifyQuestMatchElement;

    private DropOrdeQuest dropOrde;

    private List<QuestMatchPedina> listOfPedina;

}
