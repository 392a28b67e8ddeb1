/*
 * Shows one buyable chest of a fixed type with its name, arena and price, and forwards presses
 * through SingleChestPressed. While enabled it listens to EconomyManager.EconomyStatusUpdated and
 * redraws on each update, so the price color and the chest animation follow the player's balance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using SmartLocalization;

public class PanelSingleChestConsumable : MonoBehaviour {
	
	public ChestType chestType;
	public Sprite softMoneySprite;
	public Sprite hardMoneySprite;

	public TextMeshProUGUI chestName;
	public TextMeshProUGUI arenaName;

	public GameObject buttonBuy;
	public TextMeshProUGUI textBuy;
	public Image iconMoney;

	public ChestAnimatePrefab chest3D;

	[HideInInspector]
	public ChestElement chestInfo;

    public Action<PanelSingleChestConsumable> SingleChestPressed = (PanelSingleChestConsumable) => { };

	private void OnEnable () {
		// It subscribes before the first draw; OnDisable unsubscribes, so a disabled panel is not
		// redrawn.
		EconomyManager.EconomyStatusUpdated += SetChest;
		SetChest();
	}

	void OnDisable () {
		EconomyManager.EconomyStatusUpdated -= SetChest;
	}

    void SetChest(){
		this.chestInfo = GameUtility.chest.GetChestByType(chestType);
        this.chest3D.gameObject.SetActive(true);
        this.chest3D.SetChestType(this.chestInfo.chestType);

		this.chestName.text = LanguageManager.Instance.GetTextValue("CHEST_NAME_"+chestInfo.chestType);
		this.arenaName.text = string.Format("{0} {1}",LanguageManager.Instance.GetTextValue("HOME_CHEST_BOX_ARENA"), EconomyManager.Instance.GetCurrentArena());

        int cost = EconomyManager.Instance.CalculateChestCost(chestInfo);
		textBuy.text = cost.ToString();

		// Legendary and extraordinary chests are priced in hard money, all others in soft money.
		// When the balance is short the price turns red, the button shine stops and the chest
		// closes; otherwise the chest shakes.
		if (chestInfo.chestType == ChestType.LEGGENDARY ||
		    chestInfo.chestType == ChestType.EXTRAORDINARY){
			if (cost > EconomyManager.Instance.GetHardMoney())
			{
				textBuy.color = Color.red;
				buttonBuy.GetComponent<EffectSpriteShine>().enabled = false;
				chest3D.Close();
			}
			else
			{
				textBuy.color = Color.white;
				buttonBuy.GetComponent<EffectSpriteShine>().enabled = true;
				chest3D.Shake();
			}

			iconMoney.sprite = hardMoneySprite;
		}
		else
		{
			if (cost > EconomyManager.Instance.GetSoftMoney())
			{
				textBuy.color = Color.red;
				buttonBuy.GetComponent<EffectSpriteShine>().enabled = false;
				chest3D.Close();
			}
			else
			{
				textBuy.color = Color.white;
				buttonBuy.GetComponent<EffectSpriteShine>().enabled = true;
				chest3D.Shake();
			}
			iconMoney.sprite = softMoneySprite;
		}
	}
    
    public void ChestPressed()
    {
        this.SingleChestPressed(this);
    }
}
