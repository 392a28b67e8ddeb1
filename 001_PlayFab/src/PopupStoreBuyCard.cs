/*
 * Popup for buying one copy, or all remaining copies, of either a card or a rune. SetPopupPedina
 * and SetPopupRuna each store one item and clear the other, so a null pedina routes the buy
 * buttons to the rune path. A buy disables both buttons and calls EconomyManager. On success it
 * redraws and plays the buy sound; on failure it shows the empty-money notice and closes.
 * EconomyStatusUpdated then turns the buttons back on and redraws whichever item is stored while
 * the canvas is visible.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using SmartLocalization;

public class PopupStoreBuyCard : MonoBehaviour
{
    public TextMeshProUGUI cardName;
    public TextMeshProUGUI numOfCard;
    public DeckBoxArmyPrefab cardPrefab;
    public TextMeshProUGUI costAllCard;
    public TextMeshProUGUI costSingleCard;
    public Image imageRuna;
    public Button buttonAll;
    public Button buttonSingle;
    public GameObject canvas;

    private PedinaInfo pedina;
    private RuneElement runa;
    /// <summary>
    /// Created in Start and stopped and released in OnDestroy; parameter 0 is set before each start
    /// to choose the single or buy-all variant.
    /// </summary>
    private FMOD.Studio.EventInstance buySound;
    
    void Start () {
        buySound = FMODUnity.RuntimeManager.CreateInstance("event:/STORE/card_buy");
    }

    void OnDestroy () {
        buySound.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        buySound.release();
    }
    

    /// <summary>
    /// Reports the child canvas, because showing and hiding toggle only the canvas; the economy
    /// subscription follows this object's own enabled state.
    /// </summary>
    public bool activeSelf
    {
        get
        {
            return canvas.activeSelf;
        }
    }

    void OnEnable()
    {
        EconomyManager.EconomyStatusUpdated += EconomyStatusUpdated;
    }

    void OnDisable()
    {
        EconomyManager.EconomyStatusUpdated -= EconomyStatusUpdated;
    }

    /// <summary>
    /// Re-enables the buttons that a purchase disabled, once the economy reports the result, and
    /// redraws the counts and costs: a purchase is granted when the server takes the money.
    /// </summary>
    void EconomyStatusUpdated()
    {			buttonAll.interactable = true;
        buttonSingle.interactable = true;
        if (activeSelf && pedina != null)
            SetPopupPedina(pedina);
        else if (activeSelf && runa != null)
            SetPopupRuna(runa);
    }

    public void SetPopupPedina(PedinaInfo pedina)
    {
        this.pedina = pedina;
        this.runa = null;
        // An item that can't be bought hides the popup, so the redraw after a purchase closes it
        // once isCardBuyable returns false.
        if (!EconomyManager.Instance.isCardBuyable(this.pedina.characterId, this.pedina.rarity))
        {
            canvas.SetActive(false);
            return;
        }

        canvas.SetActive(true);
        cardName.text = this.pedina.nome;

        imageRuna.gameObject.SetActive(false);
        cardPrefab.gameObject.SetActive(true);

        cardPrefab.SetBox(this.pedina);
        cardPrefab.SetInStoreMode();

        costSingleCard.text = EconomyManager.Instance.GetCardCost(this.pedina.characterId, this.pedina.rarity).ToString();
        numOfCard.text = EconomyManager.Instance.GetHowManyCardRemaning(this.pedina.characterId, this.pedina.rarity).ToString();
        costAllCard.text = EconomyManager.Instance.GetAllCardCost(this.pedina.characterId, this.pedina.rarity).ToString();

        // If one copy is unaffordable, both prices turn red; otherwise the all-copies price is
        // checked on its own. With single 100, all 400 and a balance of 250, the single price is
        // white and the all price red.
        if (EconomyManager.Instance.GetCardCost(this.pedina.characterId, this.pedina.rarity) > EconomyManager.Instance.GetSoftMoney())
        {
            costSingleCard.color = Color.red;
            costAllCard.color = Color.red;
        }
        else
        {
            costSingleCard.color = Color.white;
            if (EconomyManager.Instance.GetAllCardCost(this.pedina.characterId, this.pedina.rarity) > EconomyManager.Instance.GetSoftMoney())
            {
                costAllCard.color = Color.red;
            }
            else
            {
                costAllCard.color = Color.white;
            }
        }
    }

    /// <summary>
    /// Mirrors SetPopupPedina for runes: the name comes from localization and a sprite replaces the
    /// card box.
    /// </summary>
    public void SetPopupRuna(RuneElement runa)
    {
        this.runa = runa;
        this.pedina = null;
        if (!EconomyManager.Instance.isRuneBuyable(this.runa.runeId))
        {
            canvas.SetActive(false);
            return;
        }

        canvas.SetActive(true);
        cardName.text = LanguageManager.Instance.GetTextValue("RUNA_NAME_ID_" + this.runa.runeId);

        cardPrefab.gameObject.SetActive(false);
        imageRuna.gameObject.SetActive(true);
        imageRuna.sprite = this.runa.sprite;

        costSingleCard.text = EconomyManager.Instance.GetRuneCost(this.runa.runeId).ToString();
        numOfCard.text = EconomyManager.Instance.GetHowManyRuneRemaning(this.runa.runeId).ToString();
        costAllCard.text = EconomyManager.Instance.GetAllRuneCost(this.runa.runeId).ToString();
        if (EconomyManager.Instance.GetRuneCost(this.runa.runeId) > EconomyManager.Instance.GetSoftMoney())
        {
            costSingleCard.color = Color.red;
            costAllCard.color = Color.red;
        }
        else
        {
            costSingleCard.color = Color.white;
            if (EconomyManager.Instance.GetAllRuneCost(this.runa.runeId) > EconomyManager.Instance.GetSoftMoney())
            {
                costAllCard.color = Color.red;
            }
            else
            {
                costAllCard.color = Color.white;
            }
        }
    }

    /// <summary>
    /// Turns the buttons back on so the next opening is not left locked after a failed buy.
    /// </summary>
    public void HidePopup()
    {
		buttonAll.interactable = true;
		buttonSingle.interactable = true;
        this.canvas.SetActive(false);
    }

    /// <summary>
    /// A null pedina means a rune is shown, because each setter clears the other field.
    /// </summary>
    public void BuyAllCard()
    {
        if (this.pedina == null)
        {
            this.BuyAllRuneEvent();
            return;
        }

        this.BuyAllCardEvent();
    }

    public void BuySingleCard()
    {
        if (this.pedina == null)
        {
            this.BuySingleRuneEvent();
            return;
        }

        this.BuySingleCardEvent();
    }

    void BuyAllCardEvent()
    {
        // Both buttons stay off until EconomyStatusUpdated or HidePopup runs, which blocks
        // repeated taps while the purchase is handled.
        this.buttonAll.interactable = false;
        this.buttonSingle.interactable = false;
        if (EconomyManager.Instance.BuyAllCard(this.pedina.characterId, this.pedina.rarity))
        {
            // The redraw refreshes counts and colors, or closes the popup if nothing is left to
            // buy.
            SetPopupPedina(this.pedina);
            
            // Value 1 picks the buy-all variant of the sound; the single-copy buys set 0.
            buySound.setParameterValueByIndex(0, 1);
            buySound.start();
        }
        else
        {
            NotificationManager.Instance.ShowNotificationEmptyMoney(false);
            this.HidePopup();
        }
    }

    /// <summary>
    /// Same flow as BuyAllCardEvent for one copy, with sound parameter 0.
    /// </summary>
    void BuySingleCardEvent()
    {
        this.buttonAll.interactable = false;
        this.buttonSingle.interactable = false;
        if (EconomyManager.Instance.BuyCard(this.pedina.characterId, this.pedina.rarity))
        {
			SetPopupPedina(this.pedina);
			
            buySound.setParameterValueByIndex(0, 0);
            buySound.start();
        }
        else
        {
            NotificationManager.Instance.ShowNotificationEmptyMoney(false);
            this.HidePopup();
        }
    }

    /// <summary>
    /// Rune version of the buy-all flow; it redraws through SetPopupRuna.
    /// </summary>
    void BuyAllRuneEvent()
    {
        this.buttonAll.interactable = false;
        this.buttonSingle.interactable = false;
        if (EconomyManager.Instance.BuyAllRune(this.runa.runeId))
        {
            SetPopupRuna(this.runa);
            
            buySound.setParameterValueByIndex(0, 1);
            buySound.start();
        }
        else
        {
            NotificationManager.Instance.ShowNotificationEmptyMoney(false);
            this.HidePopup();
        }
    }

    /// <summary>
    /// Rune version of the single-copy flow, with sound parameter 0.
    /// </summary>
    void BuySingleRuneEvent()
    {
        this.buttonAll.interactable = false;
        this.buttonSingle.interactable = false;
        if (EconomyManager.Instance.BuyRune(this.runa.runeId))
        {
            SetPopupRuna(this.runa);
            
            buySound.setParameterValueByIndex(0, 0);
            buySound.start();
        }
        else
        {
            NotificationManager.Instance.ShowNotificationEmptyMoney(false);
            this.HidePopup();
        }
    }
}
