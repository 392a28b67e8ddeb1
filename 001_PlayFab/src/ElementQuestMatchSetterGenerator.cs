using System.Collections.Generic;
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
    /// <summary>
    /// Null means the confirmation question has not been answered yet.
    /// </summary>
    private bool? confirm = null;

}
