/*
 * Sends finger presses to SelectionManager: a press soft-selects the PedinaCommon under this
 * object, and a release clears it and calls RuotaScript's HideRuota.
 */
using UnityEngine;

public class OnTap : MonoBehaviour {

	PedinaCommon pc;

	// Use this for initialization
	void Start () {
		pc = gameObject.GetComponentInChildren<PedinaCommon>();
	}
	
	public void FingerDown () {
		SelectionManager.Instance.SoftSelect(pc);
	}

	public void FingerUp(){
		SelectionManager.Instance.SoftUnselect();
		RuotaScript.Instance.HideRuota ();
	}
}
