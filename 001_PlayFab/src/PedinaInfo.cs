/*
 * Holds one unit's card data as a Unity asset: fixed stats, art and prefabs, plus per-copy
 * progress such as level, rune count, deck slot and the new flag. AddStoredInfo loads that
 * progress from a StoredArmyInfo, and UpgradeToLevel then recomputes the current stats.
 * GetStoredInfo writes the same progress fields back out. Clone copies fields into a fresh
 * instance, but lists and arrays are assigned by reference, so both objects share them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PedinaInfo : ScriptableObject
{
    [Tooltip("ID del personaggio")]
    public int characterId;
    [Tooltip("categoria della pedina")]
    public Category category;
    [Tooltip("razza della pedina")]
    public Breed breed;
    [Tooltip("elemento della pedina")]
    public Element element;
    [Tooltip("prefab della super mossa della pedina")]
    public GameObject specialActionPrefab;
    [Tooltip("Avatars della carta")]
    public List<Sprite> avatarsDeck;
    public List<Sprite> avatarsCard;
    public List<Sprite> avatarsFull;
    [Tooltip("Avatar della super tecnica")]
    public Sprite avatarST;
    [Tooltip("Vita massima iniziale")]
    public int originalHealthPoint = 1;
    [Tooltip("Punti attacco iniziali")]
    public int originalAttackPoint = 1;
    [Tooltip("Nome della pedina")]
    public string nome;
    [Tooltip("Descrizione della pedina")]
    public string descrizionePedina;
    [Tooltip("Indice del particles di attacco della pedina all'interno della lista contenuta nel particles manager")]
    public int particlesIndex = 0;
    [Tooltip("Delay di attacco (Deprecated)")]
    public float attackDelay = 0;
    [Tooltip("Costo di evocazione")]
    public int manaCost = 1;
    [Tooltip("Numero di attacchi per turno iniziali")]
    public int originalAttackCount = 1;

    [Tooltip("Prefab della pedina")]
    public GameObject[] pedina;
    [Tooltip("Rarità della pedina")]
    public Rarity rarity;

    [Tooltip("Rune necessarie per le evoluzioni")]
    public int numOfSameCard = -1;

    public int numOfSameCardExtracted;
    public int level = 0;
    /// <summary>
    /// Filled by UpgradeToLevel from the base values or from an evolution entry.
    /// </summary>
    public int currentAttackPoint;
    public int currentLifePoint;
    public List<PedinaEvolutionInfo> evolutions;

    //CardEditor
    public int attackCooldown;

    //Store
    public int deckPosition = -1;

    
    /// <summary>
    /// Level as shown to the player, one above the stored zero-based level.
    /// </summary>
    public int realLevel
    {
        get { return level + 1; }
    }
    /// <summary>
    /// Evolution stage by integer division of the player-facing level: levels 1-2 give 0, 3-5 give
    /// 1, and 6 gives 2.
    /// </summary>
    public int evo
    {
        get { return (level+1) / 3; }
    }

    /// <summary>
    /// customId and numOfSameCardExtracted are not copied and keep their defaults in the new
    /// instance.
    /// </summary>
    public static PedinaInfo Clone(PedinaInfo a)
    {
        PedinaInfo b = CreateInstance(typeof(PedinaInfo)) as PedinaInfo;
        b.attackDelay = a.attackDelay;
        b.avatarsDeck = a.avatarsDeck;
        b.avatarsCard = a.avatarsCard;
        b.avatarsFull = a.avatarsFull;
        b.avatarST = a.avatarST;
        b.breed = a.breed;
        b.category = a.category;
        b.characterId = a.characterId;
        b.currentAttackPoint = a.currentAttackPoint;
        b.currentLifePoint = a.currentLifePoint;
        b.descrizionePedina = a.descrizionePedina;
        b.element = a.element;
        b.level = a.level;
        b.inDeck = a.inDeck;
        b.deckPosition = a.deckPosition;
        b.isNew = a.isNew;
        b.numOfSameCard = a.numOfSameCard;
        b.evolutions = a.evolutions;
        b.manaCost = a.manaCost;
        b.nome = a.nome;
        b.originalAttackCount = a.originalAttackCount;
        b.originalAttackPoint = a.originalAttackPoint;
        b.originalHealthPoint = a.originalHealthPoint;
        b.particlesIndex = a.particlesIndex;
        b.pedina = a.pedina;
        b.rarity = a.rarity;
        b.specialActionPrefab = a.specialActionPrefab;
        b.attackCooldown = a.attackCooldown;
        b.parametriSuperTecnica = a.parametriSuperTecnica;
        b.cooldown = a.cooldown;
        return b;
    }

    #region StoreInfo
    /// <summary>
    /// level must be assigned before UpgradeToLevel(realLevel), which turns realLevel back into the
    /// same level and fills the current stats from it.
    /// </summary>
    public void AddStoredInfo(StoredArmyInfo storeInfo)
    {
        numOfSameCard = storeInfo.num;
        level = storeInfo.lv;
        inDeck = storeInfo.d;
        deckPosition = storeInfo.dp;
        isNew = storeInfo.nw;
        UpgradeToLevel(realLevel);
    }

    /// <summary>
    /// Produces the persistence snapshot with short field names, and characterId identifies the
    /// unit.
    /// </summary>
    public StoredArmyInfo GetStoredInfo()
    {
        return new StoredArmyInfo()
        {
            id = characterId,
            num = numOfSameCard,
            lv = level,
            d = inDeck,
            dp = deckPosition,
            nw = isNew
        };
    }
    #endregion

    #region Level/Evo
    /// <summary>
    /// Takes a player-facing level. For example, newLevel 3 sets level 2 and reads evolutions[1].
    /// So evolutions[i] holds the stats for player level i+2, and the list needs at least
    /// newLevel-1 entries.
    /// </summary>
    public void UpgradeToLevel(int newLevel)
    {
        // Any level of 1 or below, including zero or negatives, resets to the base stats.
        if (newLevel <= 1)
        {
            level = 0;
            currentAttackPoint = originalAttackPoint;
            currentLifePoint = originalHealthPoint;
        }
        else
        {
            level = newLevel - 1; // UI lvl sarà di uno superiore rispetto al dato nel pedina info
            currentAttackPoint = evolutions[level - 1].newAttackValue;
            currentLifePoint = evolutions[level - 1].newDefenseValue;
        }
    }
    #endregion
    
    public bool inDeck;

    public bool isNew;

    public List<float> parametriSuperTecnica;

    public int cooldown;

    // Match id of this copy, telling apart copies of one unit (quest waves, boss fights).
    public int customId;
}
