using UnityEngine;
using UnityEngine.UI;

public class ElementBossfightSetterGenerator : MonoBehaviour
{
    public InputField softMoney;
    public InputField hardMoney;
    public Sprite[] ArenaSprites;
    public Toggle assetCreation;

    [Header("Match")]
    public InputField idBossFight;
    public Dropdown bossFightName;
    public Dropdown difficulty;


    [Header("Pedina")]
    public Dropdown pedinaBreed;
    public Dropdown pedinaElement;
    public Image pedinaImage;


    [Header("Summoner")]
    public Dropdown summonerId;
    public Image summonerImage;
    public InputField summHp;
    public Dropdown summonerSpecial;


    [Header("Arena")]
    public Dropdown arenadp;
    public Image arenaImage;

    [Header("Muri")]
    public Transform wallGrid;

    DropBossfightQuest dropBossFight;
    int summonerHp;
    QuestWallSchema wallSchema;

    [HideInInspector]
    public QuestBossFightElement modifyBossFightElement;

    QuestSetterController elementSetter;

    public GameObject panelQuestion;
    /// <summary>
    /// Null until the player answers the confirmation panel; true or false then records the choice.
    /// </summary>
    private bool? confirm = null;
}
