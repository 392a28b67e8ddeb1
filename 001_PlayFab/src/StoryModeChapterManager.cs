/*
 * Sets the chapter label to the localized chapter text followed by " 1" each time it is enabled.
 */
using UnityEngine;
using TMPro;
using SmartLocalization;

public class StoryModeChapterManager : MonoBehaviour {

	public TextMeshProUGUI chapter;

	private void OnEnable()
	{
		chapter.text = LanguageManager.Instance.GetTextValue("STORYMODE_MAP_CHAPTER") + " 1";
	}
}
