/*
 * Fills one store tile for a rune with its sprite, localized name, owned count and price, and
 * opens the rune buy popup on press. SetRuneById works on a clone from DeckManager. RedrawBox
 * reloads by the cached id, so SetRuneById must have run once.
 */
using UnityEngine;
using DG;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;
using SmartLocalization;

public class PanelSingleRuneStore : MonoBehaviour
{
    public TextMeshProUGUI textName;
    public TextMeshProUGUI numOfRuneToBuy;
    public Image barOfRuneToBuy;
    public TextMeshProUGUI runeCost;
    public Image iconCost;
    public Button boxButton;
    public Image boxRuna;
    private RuneElement runa;

    public void SetRuneById(int runeId)
    {
        runa = DeckManager.Instance.GetRuneCloneById(runeId);
        boxRuna.sprite = runa.sprite;
        textName.text = LanguageManager.Instance.GetTextValue("RUNA_NAME_ID_" + runa.runeId);

        // Only the owned count is shown, with no target count or fill bar.
        numOfRuneToBuy.text = runa.numOfRuneOwned.ToString();
        SetRuneBuyableInfo();
    }

    public void RedrawBox()
    {
        SetRuneById(runa.runeId);
    }

    public void SetRuneBuyableInfo()
    {
        // If the rune is not buyable, the cost icon is hidden, the price is blanked and the button
        // is disabled; otherwise the price turns red when it is above soft money.
        if (EconomyManager.Instance.isRuneBuyable(runa.runeId))
        {
            iconCost.gameObject.SetActive(true);
            boxButton.interactable = true;
            int cost = EconomyManager.Instance.GetRuneCost(runa.runeId);
            runeCost.text = cost.ToString();

            if (cost > EconomyManager.Instance.GetSoftMoney())
            {
                runeCost.color = Color.red;
            }
            else
            {
                runeCost.color = Color.white;
            }
        }
        else
        {
            iconCost.gameObject.SetActive(false);
            runeCost.text = string.Empty;
            boxButton.interactable = false;
        }
    }

    public void AnimationEnter()
    {
        // A running enter tween is completed first, so the new one bounces back to the rest scale.
        transform.DOKill(true);
        transform.DOScale(transform.localScale.x + 0.2f, 0.4f).From().SetEase(Ease.OutBounce).SetId("CardEnterAnimation");
    }

    public void BoxPressed()
    {
        // Hands the cached rune to the first PopupStoreController found in the scene.
        FindObjectOfType<PopupStoreController>().ShowPopupBuyRune(runa);
    }
}
