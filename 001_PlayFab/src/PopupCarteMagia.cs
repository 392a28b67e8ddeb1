using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Info popup of a magic card: its picture, element and the name and description of its element
/// power ("MAGIC_<ELEMENT>_TITLE" / "_DESC" in the language file). It shares the screen with
/// PopupPedina: opening one hides the other.
/// </summary>
public class PopupCarteMagia : MonoBehaviour
{
	public GameObject popup;
	public GameObject background;
	public TextMeshProUGUI nome;
	public TextMeshProUGUI descrizione;
	public Image avatar;
	public Image element;

	public static PopupCarteMagia Instance;

	bool visible = false;

	void Awake()
	{
		Instance = this;
	}

	public void ShowPopup(MagicInfo mi)
	{
		if (mi == null)
			return;

		visible = true;
		if (PopupPedina.Instance != null)
			PopupPedina.Instance.HidePopup();

		popup.SetActive(true);
		background.SetActive(true);
		// A pending hide must not close the popup just opened.
		background.GetComponent<Image>().DOKill();
		popup.transform.DOKill();

		popup.transform.localPosition = new Vector3(0, 100, 0);
		popup.transform.DOLocalMoveY(1000, 0.4f, false).From(true).SetEase(Ease.OutBack);
		background.GetComponent<Image>().DOFade(0.5f, 0.4f);

		nome.text = SmartLocalization.LanguageManager.Instance.GetTextValue("MAGIC_" + mi.element + "_TITLE");
		descrizione.text = SmartLocalization.LanguageManager.Instance.GetTextValue("MAGIC_" + mi.element + "_DESC");
		avatar.sprite = mi.avatar;
		element.sprite = GameUtility.element.GetSpriteFoElement(mi.element);
	}

	public void HidePopup()
	{
		// Repeated hides do not restart the exit tweens.
		if (!visible) return;
		visible = false;
		background.GetComponent<Image>().DOKill();
		popup.transform.DOKill();

		background.GetComponent<Image>().DOFade(0, 0.3f).OnComplete(() => { background.SetActive(false); });
		popup.transform.DOLocalMoveY(1500, 0.3f, false).SetEase(Ease.OutBack)
			.OnComplete(() => { popup.SetActive(false); });
	}
}
