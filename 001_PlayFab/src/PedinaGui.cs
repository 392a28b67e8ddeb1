/*
 * Drives the display attached to a piece. GetReferences must run first: it links the follower and
 * the bar to the piece, finds child renderers and texts by exact name, clears the texts and shows
 * the object. The other methods toggle the icons, arrows and stats and animate value changes.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class PedinaGui : MonoBehaviour{

	SpriteRenderer elementIcon;
	SpriteRenderer arrowUp;
	SpriteRenderer arrowDown;
	SpriteRenderer special;

	TextMeshPro popText;
	TextMeshPro popText2;

	TextMeshPro stats;

	PedinaCommon pc;

	public void GetReferences(PedinaCommon pc){
		this.pc = pc;
		GetComponent<PedinaFollower> ().SetTarget ( pc.transform);
		GetComponent<InfoCanvasPedina_Bar> ().pedina = pc;
		// Only direct children are matched, and stats is the only field the later methods check
		// for null.
		foreach(Transform t in transform){
			if(t.name == "popUp"){
				popText = t.GetComponent<TextMeshPro> ();
				popText.text = string.Empty;
			}else if(t.name == "element"){
				elementIcon = t.GetComponent<SpriteRenderer> ();
				elementIcon.sprite = GameUtility.element.GetSpriteFoElement (pc.info.element);
			}else if(t.name == "arrow_down"){
				arrowDown = t.GetComponent<SpriteRenderer> ();
			}else if(t.name == "arrow_up"){
				arrowUp = t.GetComponent<SpriteRenderer> ();
			}else if(t.name == "special"){
				special = t.GetComponent<SpriteRenderer> ();
			}else if(t.name == "popUp2"){
				popText2 = t.GetComponent<TextMeshPro> ();
				popText2.text = string.Empty;
			}else if(t.name == "stats"){
				stats = t.GetComponent<TextMeshPro> ();
				stats.text = string.Empty;
			}
		}
		gameObject.SetActive (true);
	}

	/// <summary>
	/// i is 1 for the up arrow, -1 for the down arrow and 0 for the element icon. Any other value
	/// shows none of them but still refreshes stats.
	/// </summary>
	public void ShowElement(int i){
		if(i == 1){
			arrowUp.enabled = true;
		}else if(i == -1){
			arrowDown.enabled = true;
		}else if(i == 0){
			elementIcon.enabled = true;
		}

		if(stats != null){
			stats.text = string.Format("<color=red>{0}</color>  <color=green>{1}</color>", pc.currentAttributes[PedinaAttribute.ATTACK], pc.currentAttributes[PedinaAttribute.CURRENT_HP]);
			stats.gameObject.SetActive (true);
		}
	}

	public virtual void HideElement(){
		elementIcon.enabled = false;
		arrowDown.enabled = false;
		arrowUp.enabled = false;

		if(stats != null){
			stats.gameObject.SetActive (false);
		}
	}

	public void UpdateInfoVal(PedinaAttribute pa, int delta, Element el = Element.NONE){
		if (pc.currentAttributes [PedinaAttribute.CURRENT_HP] <= 0) {
			pc.PreDeath();
		}

		popText.transform.localPosition = new Vector3 (popText.transform.localPosition.x, -0.4f, popText.transform.localPosition.z);
		// With "+#;-#", 5 shows as "+5" and -3 shows as "-3".
		popText.text = " " + delta.ToString ("+#;-#");
		popText.DOFade (0, 0);

		// Gains use the attribute's colour, while losses and zero use the ATTACK colour.
		if (delta > 0) {
			popText.color = GameUtility.color.GetAttributeColor(pa);
		}else{
			popText.color = GameUtility.color.GetAttributeColor(PedinaAttribute.ATTACK);
		}

		popText.DOFade (1, 0.2f);
		// The text snaps to y -0.4 and goes invisible, fades in over 0.2 s while rising to 0.4
		// over 0.3 s, then fades out over 0.3 s after a 0.8 s delay.
		popText.transform.DOLocalMoveY (0.4f, 0.3f).OnComplete (() => {
			popText.DOFade (0, 0.3f).SetDelay (0.8f);
		});
	}

	public void ShowSpecialFilterOnMe(Sprite icon)
	{
		special.sprite = icon;
		special.enabled = true;
	}

	public void HideSpecialFilterOnMe()
	{
		special.enabled = false;
	}
}
