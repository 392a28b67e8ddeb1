using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using SmartLocalization;

/// <summary>
/// A unit's box in the army grid: avatar, element, mana cost, stars, level and the progress of
/// its copies toward the next evolution. The store tiles and the unit popup reuse it and show
/// only the parts they do not draw themselves (SetInStoreMode, SetCardInPopupDeckMode).
/// </summary>
public class DeckBoxArmyPrefab : MonoBehaviour
{
	public Image avatar;
	public Image background;
	public Image element;
	public TextMeshProUGUI manaCost;
	public TextMeshProUGUI level;
	public List<GameObject> stars;

	[Header("Progresso verso l'evoluzione")]
	public GameObject evolutionPanel;
	public Image evolutionBar;
	public TextMeshProUGUI evolutionValue;
	// Shown when the owned copies and runes are enough to evolve
	public GameObject evolveReady;
	// Shown on a card the player has not looked at yet
	public GameObject newLabel;

	private PedinaInfo pedina;

	/// <summary>
	/// Fills the box for the card in the army grid's form: every part is shown.
	/// </summary>
	public void SetBox(PedinaInfo infos)
	{
		pedina = infos;

		// One avatar per level; a list shorter than the levels keeps its last picture.
		avatar.sprite = pedina.avatarsDeck[Mathf.Min(pedina.level, pedina.avatarsDeck.Count - 1)];
		background.color = GameUtility.color.GetElementColor(pedina.element);
		element.sprite = GameUtility.element.GetSpriteFoElement(pedina.element);
		manaCost.text = pedina.manaCost.ToString();

		// Rarity 3 lights stars 0, 1 and 2.
		for (int i = 0; i < stars.Count; i++)
		{
			stars[i].SetActive(i < (int)pedina.rarity);
		}

		level.gameObject.SetActive(true);
		level.text = string.Format("{0} {1}", LanguageManager.Instance.GetTextValue("CARD_LEVEL"), pedina.realLevel);

		// Copies below zero (a card never owned) read as none.
		int owned = Mathf.Max(pedina.numOfSameCard, 0);
		evolutionPanel.SetActive(true);
		if (pedina.evolutions != null && pedina.level < pedina.evolutions.Count)
		{
			int needed = pedina.evolutions[pedina.level].numOfCardForEvolution;
			evolutionValue.text = string.Format("{0}/{1}", owned, needed);
			evolutionBar.fillAmount = needed > 0 ? Mathf.Clamp01(owned / (float)needed) : 1f;
		}
		else
		{
			// Fully evolved: only the count of the copies left to sell.
			evolutionValue.text = owned.ToString();
			evolutionBar.fillAmount = 1f;
		}

		evolveReady.SetActive(DeckManager.Instance != null && DeckManager.Instance.isArmyReadyForEvolution(pedina));
		newLabel.SetActive(pedina.isNew);
	}

	/// <summary>
	/// A store tile draws the copies, the bar and the cost itself: the box keeps the card face and
	/// its level.
	/// </summary>
	public void SetInStoreMode()
	{
		evolutionPanel.SetActive(false);
		evolveReady.SetActive(false);
		newLabel.SetActive(false);
	}

	/// <summary>
	/// The unit popup shows the level and the evolution bars beside the box: the box keeps the card
	/// face only.
	/// </summary>
	public void SetCardInPopupDeckMode()
	{
		SetInStoreMode();
		level.gameObject.SetActive(false);
	}
}
