/*
 * Shows one coin pack bought with hard money and redraws it on each economy update while enabled;
 * a press opens the conversion popup for this pack.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using SmartLocalization;

public class PanelSingleSoftMoney : MonoBehaviour {

	public Sprite[] imageCoinsCosts;
	public Image imageCoins;
	public TextMeshProUGUI textPackName;
	public TextMeshProUGUI textCost;
	public TextMeshProUGUI textValue;
	public int softMoneyIndex;

	private void OnEnable () {
		EconomyManager.EconomyStatusUpdated += SetValues;
		SetValues();
	}

	void OnDisable () {
		EconomyManager.EconomyStatusUpdated -= SetValues;
	}
    
    void SetValues(){
        // softMoneyIndex is 1-based. It builds the localized pack name directly, while the sprite
        // array and the EconomyManager pack calls use index minus 1, so pack 1 reads element 0.
        imageCoins.sprite = imageCoinsCosts[softMoneyIndex - 1];
		textPackName.text = LanguageManager.Instance.GetTextValue("STORE_GOLD_PACK_" + softMoneyIndex);
		textValue.text = EconomyManager.Instance.NumOfCoinsForPack(softMoneyIndex - 1).ToString();

		int cost = EconomyManager.Instance.CostOfCoinsForPack(softMoneyIndex - 1);
		textCost.text = cost.ToString();
		if (cost > EconomyManager.Instance.GetHardMoney())
		{
			textCost.color = Color.red;
		}
		else
		{
			textCost.color = Color.white;
		}
    }
    
    public void ButtonBoxPressed(){
        FindObjectOfType<PopupStoreController>().ShowConvertiblePackMoney(this.softMoneyIndex - 1);
    }
}
