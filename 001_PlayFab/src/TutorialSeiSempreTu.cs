using UnityEngine;

/// <summary>
/// The tutorial outside the match: RewardScript turns its object on at home while the saved
/// tutorial state is 0, and it leads through the chest, the store and the army. While it is in the
/// scene the popups ignore the back key; while tutorialInCorso is set the chest popups give the
/// fixed tutorial chest.
/// </summary>
public class TutorialSeiSempreTu : MonoBehaviour
{
	[HideInInspector]
	public bool tutorialInCorso;

	/// <summary>
	/// Read each time the object is turned on: the tutorial runs until the saved state says it was
	/// completed.
	/// </summary>
	void OnEnable()
	{
		tutorialInCorso = SaveManager.Instance != null && SaveManager.Instance.LoadTutorial() == 0;
	}
}
