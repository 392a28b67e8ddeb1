using UnityEngine;

/// <summary>
/// Opens the support pages (FAQ, contact, privacy, terms, credits). The support service is not
/// here: each page asked is written to the log.
/// </summary>
public class HelpShiftManager : MonoBehaviour
{
	public static HelpShiftManager Instance = null;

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

	private void Show(string page)
	{
		Debug.Log("HelpShift: " + page);
	}

	public void ShowFAQPanel()
	{
		Show("faq");
	}

	public void ShowContactUsPanel()
	{
		Show("contact_us");
	}

	public void ShowPrivacyPolicy()
	{
		Show("privacy_policy");
	}

	public void ShowTerminiDiServizio()
	{
		Show("termini_di_servizio");
	}

	public void ShowCredits()
	{
		Show("credits");
	}
}
