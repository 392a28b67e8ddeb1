using UnityEngine;

/// <summary>
/// Board selection. Pressing a unit selects it softly: its walk and attack cells light up while
/// the finger stays down. unselect clears any selection and the board colours.
/// </summary>
public class SelectionManager : MonoBehaviour
{
	public static SelectionManager Instance;

	PedinaCommon selected;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	/// <summary>
	/// Ignored while a card is dragged, since the drag shows its own path.
	/// </summary>
	public void SoftSelect(PedinaCommon pc)
	{
		if (pc == null || pc.GetCurrentWP() == null)
			return;
		if (GameManager.Instance != null && GameManager.Instance.dragging != null)
			return;

		selected = pc;
		BoardManager.Instance.resetColors();
		BoardManager.Instance.illuminaPath(pc);
		pc.GetCurrentWP().illuminaStartWalk();
	}

	public void SoftUnselect()
	{
		if (selected == null)
			return;

		selected = null;
		BoardManager.Instance.resetColors();
	}

	public void unselect()
	{
		selected = null;
		if (BoardManager.Instance != null)
			BoardManager.Instance.resetColors();
	}
}
