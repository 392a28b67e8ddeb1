/*
 * ScriptableObject holding the economy's tuning tables as lists: currency caps, chest costs by
 * rarity, soft-money pack sizes and prices, hard-money pack prices, rarity costs and promotion ids
 * with their costs.
 */
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class EconomyRewardElement : ScriptableObject
{
    public List<int> softMoneyMaxReach;
    public List<int> hardMoneyMaxReach;
    public List<int> costChestCommon;
    public List<int> costChestRare;
    public List<int> costChestExtraordinary;
    public List<int> costChestLeggendary;
    public List<int> numOfSoftMoneyPack;
    public List<int> costSoftMoneyPack;
    /// <summary>
    /// The only float table, so hard-money pack prices can hold fractional amounts.
    /// </summary>
    public List<float> costHardMoneyPack;
    public List<int> costPedineRarity;
    public List<int> promotionId;
    public List<int> costPromotion;

    /// <summary>
    /// Starts every table empty, so no list is null before values are assigned.
    /// </summary>
    public EconomyRewardElement()
    {
        softMoneyMaxReach= new List<int>();
        hardMoneyMaxReach= new List<int>();
        costChestCommon= new List<int>();
        costChestRare= new List<int>();
        costChestExtraordinary= new List<int>();
        costChestLeggendary= new List<int>();
        numOfSoftMoneyPack= new List<int>();
        costSoftMoneyPack= new List<int>();
        costHardMoneyPack= new List<float>();
        costPedineRarity= new List<int>();
        promotionId= new List<int>();
        costPromotion= new List<int>();
}

    /// <summary>
    /// Creates a new instance through CreateInstance but assigns each list by reference. The clone
    /// and the source therefore share the same List objects, and a change made through either shows
    /// in both.
    /// </summary>
    public static EconomyRewardElement Clone(EconomyRewardElement a)
    {
        EconomyRewardElement b = ScriptableObject.CreateInstance(typeof(EconomyRewardElement)) as EconomyRewardElement;

        b.softMoneyMaxReach= a.softMoneyMaxReach;
        b.hardMoneyMaxReach= a.hardMoneyMaxReach;
        b.costChestCommon= a.costChestCommon;
        b.costChestRare= a.costChestRare;
        b.costChestExtraordinary= a.costChestExtraordinary;
        b.costChestLeggendary= a.costChestLeggendary;
        b.numOfSoftMoneyPack= a.numOfSoftMoneyPack;
        b.costSoftMoneyPack= a.costSoftMoneyPack;
        b.costHardMoneyPack= a.costHardMoneyPack;
        b.costPedineRarity= a.costPedineRarity;
        b.promotionId= a.promotionId;
        b.costPromotion= a.costPromotion;

        return b;
    }

}
