/*
 * Shows the store's card and rune offers from EconomyManager in a fixed set of panels, animating
 * them in one by one, with a countdown to the next UTC midnight. ShowStoreCard hides every panel,
 * then a coroutine activates one per offer. UpdateTimer reschedules itself every second until
 * EconomyManager reports new store data, then asks StoreController to update. Escape closes the
 * store unless the popup is active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using SmartLocalization;
using System;
using TMPro;

public class StoreViewController : MonoBehaviour {

	[HideInInspector]
	public StoreController storeController;

	public PopupStoreController popupController;

	public ScrollRect scroll;

	public List<PanelSingleCardStore> cardStoreList;
	public List<PanelSingleRuneStore> runeStoreList;

	public TextMeshProUGUI timerStoreCard;

	/// <summary>
	/// Panels start hidden each time the view is enabled, until ShowStoreCard fills them.
	/// </summary>
	void OnEnable() {
		CleanScene();
	}
	
	public void GotoSoftMoney() {
		// ScrollRect position 0 is the bottom and 1 the top; this eases to the middle over half a
		// second.
		DOTween.To(()=>scroll.verticalNormalizedPosition, x=>scroll.verticalNormalizedPosition = x, 0.5f, 0.5f).SetEase(Ease.OutQuad);
	}

	public void GoToHardMoney() {
		DOTween.To(()=>scroll.verticalNormalizedPosition, x=>scroll.verticalNormalizedPosition = x, 0.3f, 0.5f).SetEase(Ease.OutQuad);
	}

	// Only the slots the offer has filled: the others hold no card yet.
	public void UpdateEconomyInfo() {
		foreach (PanelSingleCardStore cardBox in cardStoreList) {
			if (cardBox.gameObject.activeSelf)
				cardBox.RedrawBox();
		}
		foreach (PanelSingleRuneStore runeBox in runeStoreList) {
			if (runeBox.gameObject.activeSelf)
				runeBox.RedrawBox();
		}
	}

	public void CleanScene() {
		foreach (PanelSingleCardStore cardBox in cardStoreList) {
			cardBox.gameObject.SetActive(false);
		}
		foreach (PanelSingleRuneStore runeBox in runeStoreList) {
			runeBox.gameObject.SetActive(false);
		}

		timerStoreCard.text = string.Empty;
	}

	public void ShowStoreCard(){
		CleanScene();

		// The first tick comes a second later; CleanScene has emptied the timer text until then.
		Invoke("UpdateTimer",1);
		StartCoroutine(ShowStoreCard_CR());
	}

	IEnumerator ShowStoreCard_CR() {
	
		yield return new WaitForEndOfFrame();

		// Offer i fills panel i, so the list needs at least as many panels as offers; with 0.07 s
		// between them, six cards finish entering 0.35 s after the first.
		for (int i = 0; i < EconomyManager.Instance.storeCardInfo.Count; i++) {
			cardStoreList[i].gameObject.SetActive(true);
			cardStoreList[i].SetCardById(EconomyManager.Instance.storeCardInfo[i].id);
			cardStoreList[i].AnimationEnter();			
			yield return new WaitForSeconds(0.07f);
		}

		for (int i = 0; i < EconomyManager.Instance.storeRuneInfo.Count; i++) {
			runeStoreList[i].gameObject.SetActive(true);
			runeStoreList[i].SetRuneById(EconomyManager.Instance.storeRuneInfo[i].id);
			runeStoreList[i].AnimationEnter();
			yield return new WaitForSeconds(0.07f);
		}

	}

	void UpdateTimer() {

		// Time left until the next UTC midnight: at 22:15:30 UTC this gives 1h 44m 30s, and Hours
		// stays within 0 to 23.
		TimeSpan t = DateTime.UtcNow.AddDays(1).Date.Subtract(DateTime.UtcNow);
		
		timerStoreCard.text = 
		String.Format
		(
		System.Globalization.CultureInfo.CurrentCulture, 
		"<size=70%>{0}</size> <color=yellow> {1}h {2:00}m {3:00}s </color>",
		LanguageManager.Instance.GetTextValue("STORE_NEW CARD_TIMER"), t.Hours,t.Minutes,t.Seconds
		);
		
		// Once store data is reported, rescheduling stops and the store update takes over.
		if(EconomyManager.Instance.CheckStoreData()){
			storeController.ForceStoreUpdate();
		}else{
			Invoke("UpdateTimer",1);
		}
	}

	void Update () {
		if (Input.GetKeyUp(KeyCode.Escape)) {

			// While the popup is active, Escape does not close the store.
			if (popupController.activeSelf)
				return;

			storeController.StoreClosed();
		}
	}

}
