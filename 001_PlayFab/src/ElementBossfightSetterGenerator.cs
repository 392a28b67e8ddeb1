/*
 * Editor panel for one boss-fight quest entry. Each time it is enabled, it fills its dropdowns,
 * summoner, drop and id fields from modifyBossFightElement, or leaves them blank when that is
 * null. The work is done by the static QuestSetterController helpers. The drop, summoner health
 * and wall schema of the loaded entry are kept in private fields.
 */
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

    /// <summary>
    /// These hold the loaded entry's drop, summoner health and walls; OnEnable sets them to null or
    /// 0 when no entry is being modified.
    /// </summary>
    DropBossfightQuest dropBossFight;
    int summonerHp;
    QuestWallSchema wallSchema;

    [HideInInspector]
    public QuestBossFightElement modifyBossFightElement;

    QuestSetterController elementSetter;

    public GameObject panelQuestion;
    private bool? confirm = null;

    /// <summary>
    /// Each time the panel opens it shows the boss fight to modify, or empty fields for a new one.
    /// </summary>
    void OnEnable()
    {
        QuestBossFightElement boss = modifyBossFightElement;
        dropBossFight = boss != null ? boss.drop : null;
        summonerHp = boss != null ? boss.summonerHealt : 0;
        wallSchema = boss != null ? boss.walls : null;
        idBossFight.text = boss != null ? boss.idMatch.ToString() : "";
        // Each enum value is boxed to object so the same conditional can pass null to SetDropdown
        // when there is no entry.
        QuestSetterController.SetDropdown(bossFightName, QuestSetterController.Options<DropBossfightQuest.BossFightName>(), boss != null ? (object)boss.bossFightName : null);
        QuestSetterController.SetDropdown(difficulty, QuestSetterController.Options<DropBossfightQuest.Difficulty>(), boss != null ? (object)boss.difficulty : null);
        QuestSetterController.SetDropdown(pedinaBreed, QuestSetterController.Options<Breed>(), boss != null ? (object)boss.pBreed : null);
        QuestSetterController.SetDropdown(pedinaElement, QuestSetterController.Options<Element>(), boss != null ? (object)boss.pElement : null);
        // Null is passed in place of a level dropdown; this panel has no summoner level field.
        QuestSetterController.ShowSummoner(boss != null ? boss.deck : null, summonerId, null);
        // Shows the health cached just above. Without an entry the field is empty rather than "0".
        summHp.text = boss != null ? summonerHp.ToString() : "";
        QuestSetterController.SetDropdown(summonerSpecial, QuestSetterController.Options<SummonerSpecial.Name>(), boss != null ? (object)boss.special : null);
        QuestSetterController.ShowDrop(dropBossFight, softMoney, hardMoney);
    }
}
