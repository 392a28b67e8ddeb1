using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Editor panel for creating or editing a quest.
/// </summary>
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
    /// <summary>
    /// Set by QuestSetterController before enabling the panel; null means a new quest.
    /// </summary>
    [HideInInspector] public QuestElement modifyQuestElement;

    private QuestSetterController elementSetter;

    public GameObject panelQuestion;
    bool? confirm = null;

    
}
