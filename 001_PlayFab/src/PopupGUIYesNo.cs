/*
 * Yes/no question panel, hidden at Start; each button runs its action and then hides the panel.
 */
using UnityEngine;
using SmartLocalization;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class PopupGUIYesNo : MonoBehaviour {

	public GameObject panelQuestion;
	public Button buttonYes;
	public Button buttonNo;

	public Action YESpressed = ()=>{};
	public Action NOpressed = ()=>{};

	void Start () {
		panelQuestion.SetActive(false);
	}

	public void Show() { panelQuestion.SetActive(true); }
	public void Hide() { panelQuestion.SetActive(false); }

	public void ButtonYesPressed() {
		// Handlers run while the panel is still visible.
		YESpressed();
		Hide();
	}

	public void ButtonNoPressed() {
		NOpressed();
		Hide();
	}
}
