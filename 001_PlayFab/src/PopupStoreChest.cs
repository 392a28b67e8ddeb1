/*
 * Popup describing a chest for sale: its name, background color, arena, price and stripes counting
 * what the chest holds in the current arena. SetChestConsumable fills everything and shows the
 * canvas. BuyButtonPressed checks whether the chest can be bought. If so, it hands the chest to
 * PopupStoreController to open and plays a jingle; if not, it closes and shows the empty-money
 * notice for the chest's currency.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using SmartLocalization;

public class PopupStoreChest : MonoBehaviour {

	public Sprite softMoneySprite;
	public Sprite hardMoneySprite;

	public TextMeshProUGUI chestName;
    public Image chestBackImage;
	public TextMeshProUGUI textArena;
	public TextMeshProUGUI[] stripeDescription;
	public Image costCurrency;
	public TextMeshProUGUI costValue;

    public ChestAnimatePrefab chest3D;
    public GameObject canvas;

	private ChestElement chestInfo;
	
	private FMOD.Studio.EventInstance buySound;
    
    void Start () {
        buySound = FMODUnity.RuntimeManager.CreateInstance("event:/STORE/jingle_buy");
    }
    

    public bool activeSelf
    {
        get
        {
            return canvas.activeSelf;
        }
    }

    public void SetChestConsumable(ChestElement chest)
    {
        // Clears the previous chest's stripes, since only as many are refilled as there are
        // nonzero counts.
        foreach (TextMeshProUGUI stripe in stripeDescription)
        {
            stripe.text = string.Empty;
        }

        chestInfo = chest;
		chestName.text = string.Format("{0} !", LanguageManager.Instance.GetTextValue("CHEST_NAME_" + this.chestInfo.chestType));
        chest3D.SetChestType(chest.chestType);
		this.chestBackImage.color = chest.chestBackgroundColor;

		int cost = EconomyManager.Instance.CalculateChestCost(this.chestInfo);
        costValue.text = cost.ToString();

		int curArena = EconomyManager.Instance.GetCurrentArena();
		this.textArena.text = string.Format("{0} {1}", LanguageManager.Instance.GetTextValue("POPUP_CHEST_CONSUMABLE_ARENA"), curArena);

		// index is the next free stripe, so lines are packed from the top.
		int index = 0;
		int cardsNumber = 0;
		// Arenas are 1-based, so arena 1 reads cardsExtraction[0]; the first stripe is the total
		// of all counts for that arena.
		foreach (int num in chest.cardsExtraction[curArena - 1].cardsNumber)
		{
			cardsNumber += num;
		}
		stripeDescription[index].text = string.Format("{0} {1}", cardsNumber, LanguageManager.Instance.GetTextValue("POPUP_CHEST_CONSUMABLE_CARDS"));
		index++;
		// One stripe follows per nonzero count, from index 4 down to 1 (legendary, aberrant,
		// extraordinary, rare), then the rune count. For counts {10,4,0,0,1} the stripes read 15
		// cards, 1 legendary, 4 rare; index 0 gets no stripe of its own.
		if (chest.cardsExtraction[curArena - 1].cardsNumber[4] > 0)
		{
			stripeDescription[index].text = string.Format("{0} {1}", chest.cardsExtraction[curArena - 1].cardsNumber[4], LanguageManager.Instance.GetTextValue("POPUP_CHEST_CONSUMABLE_LEGGENDARY"));
			index++;
		}
		if (chest.cardsExtraction[curArena - 1].cardsNumber[3] > 0)
		{
			stripeDescription[index].text = string.Format("{0} {1}", chest.cardsExtraction[curArena - 1].cardsNumber[3], LanguageManager.Instance.GetTextValue("POPUP_CHEST_CONSUMABLE_ABERRANT"));
			index++;
		}
		if (chest.cardsExtraction[curArena - 1].cardsNumber[2] > 0)
		{
			stripeDescription[index].text = string.Format("{0} {1}", chest.cardsExtraction[curArena - 1].cardsNumber[2], LanguageManager.Instance.GetTextValue("POPUP_CHEST_CONSUMABLE_EXTRAORDINARY"));
			index++;
		}
		if (chest.cardsExtraction[curArena - 1].cardsNumber[1] > 0)
		{
			stripeDescription[index].text = string.Format("{0} {1}", chest.cardsExtraction[curArena - 1].cardsNumber[1], LanguageManager.Instance.GetTextValue("POPUP_CHEST_CONSUMABLE_RARE"));
			index++;
		}
		if (chest.runeExtraction[curArena - 1].cardsNumber[0] > 0)
		{
			stripeDescription[index].text = string.Format("{0} {1}", chest.runeExtraction[curArena - 1].cardsNumber[0], LanguageManager.Instance.GetTextValue("POPUP_CHEST_CONSUMABLE_RUNE"));
			index++;
		}

		canvas.SetActive(true);

		// Same currency split as the store tiles: legendary and extraordinary chests cost hard
		// money, and a short balance turns the price red and closes the chest.
		if (chest.chestType == ChestType.LEGGENDARY ||
		    chest.chestType == ChestType.EXTRAORDINARY){
			costCurrency.sprite = this.hardMoneySprite;
			if (cost > EconomyManager.Instance.GetHardMoney())
			{
				costValue.color = Color.red;
				chest3D.Close();
			}
			else
			{
				costValue.color = Color.white;
				chest3D.Shake();
			}
		}
		else
		{
			costCurrency.sprite = this.softMoneySprite;
			if (cost > EconomyManager.Instance.GetSoftMoney())
			{
				costValue.color = Color.red;
				chest3D.Close();
			}
			else
			{
				costValue.color = Color.white;
				chest3D.Shake();
			}
		}
	}

	public void CloseButtonPressed(){
		canvas.SetActive (false);
	}

	public void BuyButtonPressed(){
		// IsChestBuyable decides here; the displayed price color plays no part.
		if (EconomyManager.Instance.IsChestBuyable(chestInfo)){
            FindObjectOfType<PopupStoreController>().ShowOpenChestConsumable(chestInfo);
			
			buySound.start();
            
			// This popup hides after handing the chest to the opening flow.
			canvas.SetActive(false);
		}else{
			CloseButtonPressed();
			// Passes true for hard-money chests and false otherwise, the same currency split used
			// for the price.
			if (chestInfo.chestType == ChestType.LEGGENDARY ||
			    chestInfo.chestType == ChestType.EXTRAORDINARY){
				NotificationManager.Instance.ShowNotificationEmptyMoney(true);
			}else{
				NotificationManager.Instance.ShowNotificationEmptyMoney(false);
			}
		}
	}

}
