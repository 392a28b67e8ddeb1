using UnityEngine;
using UnityEngine.UI;
using TMPro;
using SmartLocalization;

/// <summary>
/// Read-only popup of one unit seen in another player's deck (match log): name, level, rarity
/// stars, mana, element, attack, defence, class and super power. Nothing here can be evolved or
/// sold.
/// </summary>
public class LeaderboardPopupArmyInfo : MonoBehaviour
{
	public GameObject popup;

	public TextMeshProUGUI armyName;
	public TextMeshProUGUI armyLevel;
	public Image avatar;
	public GameObject[] armyStars;

	public TextMeshProUGUI manaCost;
	public Image elementImage;
	public TextMeshProUGUI attackValue;
	public TextMeshProUGUI defenseValue;

	public TextMeshProUGUI classTitle;
	public TextMeshProUGUI classDescription;
	public TextMeshProUGUI superPowerDescription;

	public void SetPopup(PedinaInfo pedina)
	{
		armyName.text = pedina.nome.ToUpper();
		armyLevel.text = string.Format("{0} {1}", LanguageManager.Instance.GetTextValue("CARD_LEVEL").ToUpper(), pedina.realLevel);

		// The portrait of the unit's evolution, as on the cards.
		if (pedina.avatarsDeck != null && pedina.avatarsDeck.Count > 0)
			avatar.sprite = pedina.avatarsDeck[Mathf.Min(pedina.evo, pedina.avatarsDeck.Count - 1)];

		for (int i = 0; i < armyStars.Length; i++)
		{
			armyStars[i].SetActive(i < (int)pedina.rarity);
		}

		manaCost.text = pedina.manaCost.ToString();
		elementImage.sprite = GameUtility.element.GetSpriteFoElement(pedina.element);
		attackValue.text = pedina.currentAttackPoint.ToString();
		defenseValue.text = pedina.currentLifePoint.ToString();

		classTitle.text = LanguageManager.Instance.GetTextValue("CLASS_TITLE_" + (int)pedina.category).ToUpper();
		classDescription.text = LanguageManager.Instance.GetTextValue("CLASS_DESC_" + (int)pedina.category);

		UnitSpecialAbility special = pedina.specialActionPrefab != null ? pedina.specialActionPrefab.GetComponent<UnitSpecialAbility>() : null;
		superPowerDescription.text = special != null ? special.GetDesc(pedina.breed) : string.Empty;

		popup.SetActive(true);
	}

	// The popup's close button.
	public void HidePopup()
	{
		popup.SetActive(false);
	}
}
