/*
 * Fills one store tile for a character card and opens the buy popup when the tile is pressed.
 * SetCardById looks the card up, then writes its name, rarity and box. It then shows either
 * progress toward the next evolution with a price (through SetCardBuyableInfo) or the max-level
 * layout. RedrawBox repeats the lookup with the cached id, so SetCardById must have run once.
 * AnimationEnter plays a scale bounce.
 */
using System;
using UnityEngine;
using DG;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;
using SmartLocalization;

public class PanelSingleCardStore : MonoBehaviour
{
    public TextMeshProUGUI textName;
    public TextMeshProUGUI numOfCardToBuy;
    public Image barContainer;
    public Image barOfCardToBuy;
    public TextMeshProUGUI cardCost;
    public TextMeshProUGUI textRarity;
    public Image iconCost;
    public Button boxButton;
    public GameObject maxLevelLayer;
    public DeckBoxArmyPrefab boxPedina;
    private PedinaInfo pedina;

    public void SetCardById(int characterId)
    {
        // An owned card is preferred; the clone lookup covers cards the player lacks, which then
        // show an owned count of 0.
        pedina = DeckManager.Instance.GetArmyByCharacterId(characterId);
        if (pedina == null)
        {
            pedina = DeckManager.Instance.GetArmyCloneByCharacterId(characterId);
        }

        textName.text = pedina.nome;
        textRarity.text = LanguageManager.Instance.GetTextValue("RARITY_" + (int)pedina.rarity + "_NAME");
        boxPedina.SetBox(pedina);
        boxPedina.SetInStoreMode();

        // The level indexes evolutions, so a level equal to the evolution count means there is no
        // next step and the max-level layout is shown; level 2 with 3 evolutions reads
        // evolutions[2].
        if (pedina.level < pedina.evolutions.Count)
        {
            int owned = 0;
            // A zero or negative count is shown as 0.
            if (pedina.numOfSameCard > 0)
                owned = pedina.numOfSameCard;
            SetCardBuyableInfo();
            numOfCardToBuy.text = string.Format("{0}/{1}", owned, pedina.evolutions[pedina.level].numOfCardForEvolution);
            // The float cast keeps the division fractional: 3 owned of 10 needed fills 0.3 of the
            // bar.
            barOfCardToBuy.fillAmount = owned / (float)pedina.evolutions[pedina.level].numOfCardForEvolution;
        }
        else
        {
            // At max level the progress and price widgets are hidden and the tile can't be
            // pressed.
            maxLevelLayer.SetActive(true);
            numOfCardToBuy.gameObject.SetActive(false);
            barContainer.gameObject.SetActive(false);
            iconCost.gameObject.SetActive(false);
            cardCost.gameObject.SetActive(false);
            boxButton.interactable = false;
        }
    }

    public void RedrawBox()
    {
        SetCardById(pedina.characterId);
    }

    /// <summary>
    /// Shows the progress widgets and sets the price and button state from EconomyManager; the
    /// price turns red when it exceeds soft money, for example a cost of 500 with 300 coins.
    /// </summary>
    public void SetCardBuyableInfo()
    {
        maxLevelLayer.SetActive(false);
        numOfCardToBuy.gameObject.SetActive(true);
        barContainer.gameObject.SetActive(true);
        cardCost.gameObject.SetActive(true);
        if (EconomyManager.Instance.isCardBuyable(pedina.characterId, pedina.rarity))
        {
            iconCost.gameObject.SetActive(true);
            boxButton.interactable = true;
            int cost = EconomyManager.Instance.GetCardCost(pedina.characterId, pedina.rarity);
            cardCost.text = cost.ToString();

            if (cost > EconomyManager.Instance.GetSoftMoney())
            {
                cardCost.color = Color.red;
            }
            else
            {
                cardCost.color = Color.white;
            }
        }
        else
        {
            iconCost.gameObject.SetActive(false);
            cardCost.text = string.Empty;
            boxButton.interactable = false;
        }
    }

    public void AnimationEnter()
    {
        // Completes any running tween first, so the new one bounces back to the rest scale.
        transform.DOKill(true);
        // From() starts the tween at rest scale x plus 0.2 and animates back to the current scale
        // over 0.4 seconds.
        transform.DOScale(transform.localScale.x + 0.2f, 0.4f).From().SetEase(Ease.OutBounce).SetId("CardEnterAnimation");
    }

    public void BoxPressed()
    {
        // Hands the cached card to the first PopupStoreController found in the scene.
        FindObjectOfType<PopupStoreController>().ShowPopupBuyCard(pedina);
    }
}
