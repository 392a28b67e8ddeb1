using UnityEngine;

/// <summary>
/// The graphic quality chosen in the settings, used as the level of detail of the match.
/// </summary>
public class QualityManager : MonoBehaviour
{
	public static QualityManager Instance = null;

	void Awake()
	{
		if (Instance != null)
		{
			Destroy(gameObject);
			return;
		}

		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	/// <summary>
	/// The saved quality level (SettingsInfoWrapper.quality).
	/// </summary>
	public int LOD
	{
		get { return SaveManager.Instance.GetQuality(); }
	}
}
