using System.Collections.Generic;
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
    List<QuestMatchPedina> listOfPedina;
}
