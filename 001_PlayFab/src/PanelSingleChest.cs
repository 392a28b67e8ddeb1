/*
 * Shows one chest slot: its 3D model, its arena, and the button for its state (start opening, a
 * timer with a speed-up price, or ready to open). SetChestInfo loads the slot and CleanChest
 * empties it. FixedUpdate then polls the stored chest info on each physics step and picks the
 * ready view, the not-started view or the countdown. The countdown is the stored start time plus
 * the chest's open duration, minus now. When it reaches zero the slot asks GameUtility.chest to
 * enable the chest. Presses are forwarded through SingleChestPressed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using SmartLocalization;

public class PanelSingleChest : MonoBehaviour {
	[HideInInspector]
	public StoredChestInfo chestInfo;

	private ChestElement chest;
	[HideInInspector]
	public bool isAvailable = false;

	public ChestAnimatePrefab chest3D;
	public TextMeshProUGUI textArena;

	public GameObject buttonOpen;
	public TextMeshProUGUI textOpen;
	public GameObject buttonReady;
	public TextMeshProUGUI textReady;
	public GameObject buttonSpeedUp;
	public TextMeshProUGUI textSpeedUp;

	public TextMeshProUGUI timerText;

	public EffectSpriteShine shineEffect;

	[HideInInspector]
	public int remaningSeconds = 0;
    
    /// <summary>
    /// Starts as an empty handler, so ChestPressed can invoke it without a null check.
    /// </summary>
    public Action<PanelSingleChest> SingleChestPressed = (PanelSingleChest) => { };

	public void CleanChest(){
		chestInfo = null;
		this.chest3D.gameObject.SetActive(false);

		this.isAvailable = false;
		this.shineEffect.enabled = this.isAvailable;

		// -1 marks an empty slot; FixedUpdate returns early on any negative value.
		this.remaningSeconds = -1;

		this.textArena.text = string.Empty;
        
        buttonOpen.SetActive(false);
		buttonReady.SetActive(false);
		buttonSpeedUp.SetActive(false);
	}

	public void SetChestInfo(StoredChestInfo chestInfo){
        this.chestInfo = chestInfo;
		// The cached definition supplies the open duration that FixedUpdate adds to the start
		// time.
		this.chest = GameUtility.chest.GetChestByType(this.chestInfo.ctype);
        this.chest3D.gameObject.SetActive(true);
        this.chest3D.SetChestType(this.chest.chestType);

        this.textArena.text = string.Format("{0} {1}", LanguageManager.Instance.GetTextValue("POPUP_CHEST_COLLECTIBLE_ARENA"),
			                                this.chestInfo.arena);
		// 0 turns polling back on after CleanChest set -1.
		this.remaningSeconds = 0;
	}

	public void SetChestAvailable(){
		buttonSpeedUp.SetActive(false);
		buttonReady.SetActive(true);
		textReady.text = LanguageManager.Instance.GetTextValue("POPUP_CHEST_COLLECTIBLE_BUTTON_OPEN");
		chest3D.Shake();
		this.isAvailable = true;
		this.shineEffect.enabled = this.isAvailable;
	}

	/// <summary>
	/// Labels the open button with the open duration in the largest unit that rounds above zero:
	/// 7200 s shows 2h; 1200 s rounds to 0 hours, so it shows 20m; 20 s rounds to 0 minutes, so it
	/// shows 20s.
	/// </summary>
	public void SetChestAvailableToTimed(){
		ChestElement chest = GameUtility.chest.GetChestByType(this.chestInfo.ctype);
		int hours = Mathf.RoundToInt(chest.secondsOpenCap / 60f / 60f);
		string label = string.Format("{0} {1}h", LanguageManager.Instance.GetTextValue("POPUP_CHEST_COLLECTIBLE_BUTTON_OPEN"), hours);
		if (hours <= 0)
		{
			hours = Mathf.RoundToInt(chest.secondsOpenCap / 60f);
			label = string.Format("{0} {1}m", LanguageManager.Instance.GetTextValue("POPUP_CHEST_COLLECTIBLE_BUTTON_OPEN"), hours);
		}
		if (hours <= 0)
		{
			hours = Mathf.RoundToInt(chest.secondsOpenCap);
			label = string.Format("{0} {1}s", LanguageManager.Instance.GetTextValue("POPUP_CHEST_COLLECTIBLE_BUTTON_OPEN"), hours);
		}

		textOpen.text = label;

		buttonOpen.SetActive(true);
		this.isAvailable = false;
		this.shineEffect.enabled = this.isAvailable;
	}

	public void SetChestNotAvailable(){
		buttonOpen.SetActive(false);
		buttonReady.SetActive(false);
		buttonSpeedUp.SetActive(false);
		this.isAvailable = false;
		this.shineEffect.enabled = this.isAvailable;
	}

	/// <summary>
	/// Splits seconds into parts: 3725 gives 01h 02m 05s. The speed-up price is the remaining
	/// minutes divided by speedUpGap, rounded up; with a gap of 10, 3725 s is 62.08 minutes, so the
	/// price is 7.
	/// </summary>
	public void SetTimer(int time){
		buttonSpeedUp.SetActive(true);
		int hours = time / 3600;
		int minutes = (time % 3600) / 60;
		int seconds = (time % 60) % 60;

		// Without an EconomyManager the price text keeps its previous value.
		if (EconomyManager.Instance != null)
		{
			int cost = Mathf.CeilToInt(time / 60f / EconomyManager.Instance.speedUpGap);
			textSpeedUp.text = cost.ToString();
			if (cost > EconomyManager.Instance.GetHardMoney())
			{
				textSpeedUp.color = Color.red;
			}
			else
			{
				textSpeedUp.color = Color.white;
			}
		}
        
        this.timerText.text = string.Format("{0:00}h {1:00}m {2:00}s", hours, minutes, seconds);
	}

	private void FixedUpdate(){
		if (this.chestInfo == null)
		{
			return;
		}

		if (this.remaningSeconds < 0)
		{
			return;
		}

		// The order matters: a ready flag wins over the timer, and an empty start time means
		// opening has not begun.
		if (this.chestInfo.ready)
		{
            SetChestAvailable();
			return;
		}

		if (this.chestInfo.data == string.Empty)
		{
			SetChestAvailableToTimed();
			return;
		}
		
        DateTime placementParse = new DateTime();
		// The start time is stored as text; the end time is that moment plus the chest's open
		// duration.
		DateTime.TryParse(this.chestInfo.data, out placementParse);
		DateTime endTime = placementParse.AddSeconds(this.chest.secondsOpenCap);
		TimeSpan remaning = endTime.Subtract(DateTime.Now);
		// The cast truncates toward zero, so 0.9 s left counts as 0 and ends the countdown.
		this.remaningSeconds = (int)(remaning.TotalSeconds);
		if (this.remaningSeconds > 0){
			this.SetTimer(this.remaningSeconds);
		}
		else
		{
			GameUtility.chest.EnableChest(this.chestInfo);
		}
	}
    
    public void ChestPressed()
    {
        this.SingleChestPressed(this);
    }
}
