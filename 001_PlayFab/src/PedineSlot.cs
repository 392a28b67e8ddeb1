/*
 * Fills a deck slot from a stored entry and reports presses. SetPedina clones the definition by id
 * from DeckManager and raises it to the stored level, then shows its avatar, rarity stars, element
 * icon and localized level text. BoxOnPress passes that clone to BoxPressed subscribers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class PedineSlot : MonoBehaviour
{
    public Image avatar;
    public List<Image> stars;
    public TMPro.TextMeshProUGUI level;
    public Image element;

    private PedinaInfo pedina;

    /// <summary>
    /// Starts as an empty lambda, so BoxOnPress never invokes a null delegate when nobody has
    /// subscribed.
    /// </summary>
    public System.Action<PedinaInfo> BoxPressed = (PedinaInfo pedina) => { };

    static System.Action<PedinaInfo> akn;

    public void SetPedina(StoredArmyInfo pedinaStoredInfo)
    {
        PedinaInfo p = DeckManager.Instance.GetArmyCloneByCharacterId(pedinaStoredInfo.id);
        // The stored lv is shifted by one: lv 0 becomes level 1.
        p.UpgradeToLevel(pedinaStoredInfo.lv + 1);
        pedina = p;
        avatar.sprite = pedina.avatarsDeck[pedina.level];
        SetRarity((int)pedina.rarity);
        element.sprite = GameUtility.element.GetSpriteFoElement(pedina.element);

        level.text = LanguageManager.Instance.GetTextValue("CARD_LEVEL") + " " + pedina.realLevel;
    }

    /// <summary>
    /// Enables the first rarity stars and disables the rest; with rarity 2 and three stars, stars 0
    /// and 1 show and star 2 is hidden.
    /// </summary>
    public void SetRarity(int rarity)
    {
        for(int i=0;i< stars.Count; i++)
        {
            if(i<rarity)
            {
                stars[i].enabled = true;
            }
            else
            {
                stars[i].enabled = false;
            }
        }
    }

    public void BoxOnPress()
    {
        BoxPressed(pedina);
    }
}
