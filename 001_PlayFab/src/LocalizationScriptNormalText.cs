using UnityEngine;
using SmartLocalization;
using System.Collections;
using UnityEngine.UI;

public class LocalizationScriptNormalText : MonoBehaviour
{
    public string key;

    //This is just a Start call initiated alone by Unity (since the function name is "Start") 
    IEnumerator Start()
    {
	    // Waits for the language manager and the Text component, retrying each frame, before
	    // writing the localized value for key.
	    while (LanguageManager.Instance == null)
		    yield return new  WaitForEndOfFrame();
	    Text tm = GetComponent<Text>();
	    while (tm == null)
	    {
		    yield return new WaitForEndOfFrame();
		    tm = GetComponent<Text>();
	    }
	    tm.text = LanguageManager.Instance.GetTextValue(key);
    }
}
