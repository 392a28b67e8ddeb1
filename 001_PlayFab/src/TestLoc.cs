/*
 * At start, logs the loaded culture, the supported language count, the system language, the
 * default language and the supported device culture. It then switches to it-IT and logs the loaded
 * culture again so the change shows. Update does nothing.
 */
using UnityEngine;

public class TestLoc : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Debug.Log (SmartLocalization.LanguageManager.Instance.CurrentlyLoadedCulture);
		Debug.Log (SmartLocalization.LanguageManager.Instance.NumberOfSupportedLanguages);
		Debug.Log (Application.systemLanguage);
		Debug.Log ("def:" + SmartLocalization.LanguageManager.Instance.defaultLanguage);
		Debug.Log (SmartLocalization.LanguageManager.Instance.GetDeviceCultureIfSupported());
		Debug.Log (string.Empty);
		SmartLocalization.LanguageManager.Instance.ChangeLanguage("it-IT");

		Debug.Log (SmartLocalization.LanguageManager.Instance.CurrentlyLoadedCulture);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
