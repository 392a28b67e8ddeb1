using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The button that ends the player's placement phase. The match turns it on when the player may
/// pass and off otherwise; its tap hands the turn on through GameManager.next.
/// </summary>
public class FaseButton : MonoBehaviour
{
	public static FaseButton Instance;

	public Button button;

	void Awake()
	{
		Instance = this;
		if (button == null)
			button = GetComponent<Button>();
		if (button == null)
			button = gameObject.AddComponent<Button>();
		button.onClick.AddListener(EndPlacement);
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	public void makeActive()
	{
		button.interactable = true;
	}

	public void makeInactive()
	{
		button.interactable = false;
	}

	/// <summary>
	/// Ends the placement only while the button is on, the tutorial does not forbid passing and
	/// the phase is the player's own (or the online prematch). The button goes off at once, so a
	/// second tap does nothing.
	/// </summary>
	void EndPlacement()
	{
		if (!button.interactable)
			return;
		if (ManagerUI.Instance != null && ManagerUI.Instance.cannotPass)
			return;

		GameManager gm = GameManager.Instance;
		if (gm == null || gm.gameEnded)
			return;
		if (gm.faseCorrente != Fase.posizionamentoSx && gm.faseCorrente != Fase.prematch)
			return;

		makeInactive();
		gm.next();
	}
}
