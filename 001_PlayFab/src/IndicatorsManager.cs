using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A summoner's HUD: the HP bar and its text, the damage preview, the popups for damage and heals,
/// the mana pieces (lit up to the summoner's mana), the special's charges and the icon of the
/// filter a special would put on the summoner.
/// </summary>
public class IndicatorsManager : MonoBehaviour
{
	internal SummonerScript summoner;
	internal SummonerFollower summonerFollower;
	public Image hpBar;
	public Image damageBar;
	public TextMeshProUGUI hpText;
	public TextMeshProUGUI popup;
	public SpriteRenderer filterIcon;
	public List<Image> manaPieces = new List<Image>();
	public List<Image> chargePieces = new List<Image>();
	public Color manaOn = Color.white;
	public Color manaOff = new Color(1, 1, 1, 0.2f);

	internal int shownMana;
	internal int charges;

	public void OnStart()
	{
		UpdateHpBar(1, summoner.maxHp);
		HideFilter();
	}

	public void SetCharges()
	{
		charges = 0;
		ShowCharges();
	}

	public void AddCharge(int n)
	{
		charges += n;
		ShowCharges();
	}

	public void RemoveCharges()
	{
		charges = 0;
		ShowCharges();
	}

	// Where the next charge lands (the fire of a dead enemy flies there).
	public Transform GetNextChargePosition()
	{
		if (chargePieces.Count == 0)
			return transform;
		return chargePieces[Mathf.Clamp(charges, 0, chargePieces.Count - 1)].transform;
	}

	void ShowCharges()
	{
		for (int i = 0; i < chargePieces.Count; i++)
			chargePieces[i].color = i < charges ? manaOn : manaOff;
	}

	public void SetUpManaPieces()
	{
		ShowMana();
	}

	// The pieces follow the summoner's mana: spending shows them going out, gains light them up.
	public void DecreaseMana()
	{
		ShowMana();
	}

	public void DecreaseManaAI(int n, Transform t)
	{
		ShowMana();
	}

	public void increaseMana(int n)
	{
		ShowMana();
	}

	void ShowMana()
	{
		shownMana = Mathf.Max(0, summoner.GetMana());
		for (int i = 0; i < manaPieces.Count; i++)
			manaPieces[i].color = i < shownMana ? manaOn : manaOff;
	}

	public void UpdateHpBar(float fill, int hp)
	{
		if (hpBar != null)
			hpBar.fillAmount = fill;
		if (damageBar != null)
			damageBar.fillAmount = fill;
		if (hpText != null)
			hpText.text = hp.ToString();
	}

	// Preview of an incoming hit: the bar shows what would remain, the damage bar what is lost.
	public void ShowDamage(int currentHp, int damage)
	{
		int left = Mathf.Max(0, currentHp - damage);
		if (hpBar != null)
			hpBar.fillAmount = (float)left / summoner.maxHp;
		if (hpText != null)
			hpText.text = left.ToString();
	}

	public void HideDamage(int currentHp)
	{
		UpdateHpBar((float)currentHp / summoner.maxHp, currentHp);
	}

	public void ShowDamagerPopUp(int value)
	{
		ShowPopUp(value.ToString(), Color.red);
	}

	public void ShowHealPopUp(int value)
	{
		ShowPopUp("+" + value, Color.green);
	}

	void ShowPopUp(string text, Color color)
	{
		if (popup == null)
			return;
		popup.DOKill();
		popup.text = text;
		popup.color = color;
		popup.DOFade(0, 0.5f).SetDelay(1f);
	}

	public void ShowFilter(Sprite icon)
	{
		if (filterIcon == null)
			return;
		filterIcon.sprite = icon;
		filterIcon.enabled = true;
	}

	public void HideFilter()
	{
		if (filterIcon != null)
			filterIcon.enabled = false;
	}
}
