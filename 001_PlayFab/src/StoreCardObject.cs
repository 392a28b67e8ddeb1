/*
 * Fills a store card view from a PedinaInfo and activates it. ShowCard first resets the stars, the
 * multiplier and the New label. It then sets the avatar, level, element, name, rarity and card
 * count, and the New and multiplier labels, from the piece.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StoreCardObject : MonoBehaviour
{
    public Image avatarImage;
    public Image backgroundImage;
    public GameObject[] armyStars;
    public TextMeshProUGUI textRarity;
    public TextMeshProUGUI textNumOfCard;
    public TextMeshProUGUI cardLevel;
    public Image elementImage;
    public TextMeshProUGUI cardName;
    public TextMeshProUGUI textNew;
    public TextMeshProUGUI textMultiplier;

    private PedinaInfo pedinaInfo;

    public void ShowCard(PedinaInfo pedina)
    {
        pedinaInfo = pedina;
        gameObject.SetActive(true);

        foreach (GameObject star in armyStars)
        {
            star.SetActive(false);
        }

        textMultiplier.text = string.Empty;

        textNew.gameObject.SetActive(false);

        
        // level indexes avatarsDeck from 0 but is displayed plus one, so level 0 reads as level 1.
        avatarImage.sprite = pedinaInfo.avatarsDeck[pedinaInfo.level];
        cardLevel.text = string.Format("{0} {1}", SmartLocalization.LanguageManager.Instance.GetTextValue("CARD_LEVEL"), pedinaInfo.level + 1);

        elementImage.sprite = GameUtility.element.GetSpriteFoElement(pedinaInfo.element);

        cardName.text = pedinaInfo.nome.ToUpper();

        // The rarity cast to int is the star count: rarity 3 lights the first three stars, so
        // armyStars needs at least that many entries.
        for (int i = 0; i < (int)pedinaInfo.rarity; i++)
        {
            armyStars[i].SetActive(true);
        }

        textRarity.text = SmartLocalization.LanguageManager.Instance.GetTextValue("POPUP_OPENCHEST_CARD_RARITY_" + (int)pedinaInfo.rarity + "_NAME").ToUpper();

        // At or past the last evolution, only the owned count is shown. Otherwise the text is
        // owned over needed for the current level's evolution, e.g. "4/10".
        if(pedinaInfo.level >= pedinaInfo.evolutions.Count)
        {
            textNumOfCard.text = string.Format("{0}", pedinaInfo.numOfSameCard);
        }
        else
        {
            textNumOfCard.text = string.Format("{0}/{1}", pedinaInfo.numOfSameCard, pedinaInfo.evolutions[pedinaInfo.level].numOfCardForEvolution);
        }

        // New appears only for a card flagged isNew whose owned count equals the count just
        // extracted.
        if (pedinaInfo.isNew && pedinaInfo.numOfSameCard == pedinaInfo.numOfSameCardExtracted)
        {
            textNew.gameObject.SetActive(true);
        }

        // The multiplier, e.g. "x3", appears only when more than one copy was extracted.
        if(pedina.numOfSameCardExtracted > 1)
        {
            textMultiplier.text = string.Format("x{0}", pedina.numOfSameCardExtracted);
        }
    }


}
