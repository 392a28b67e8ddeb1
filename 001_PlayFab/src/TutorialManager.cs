using UnityEngine;

/// <summary>
/// Present in a tutorial scene while it runs: Instance is set while the scene lives, so screens
/// that must stay closed during a tutorial (PopupPedina) test it. It goes with the scene.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	public static TutorialManager Instance;

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}
}
