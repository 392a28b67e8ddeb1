using UnityEngine;
using UnityEngine.UI;
using TMPro;
using SmartLocalization;

/// <summary>
/// A rune's info box in the unit popups: its icon, its name and a number of runes.
/// </summary>
public class DeckRuneInfo : MonoBehaviour
{
	public Image runeImage;
	public TextMeshProUGUI runeName;
	public TextMeshProUGUI runeValue;

	private RuneElement rune;

	/// <summary>
	/// The runes the next evolution needs; the number turns red while fewer are owned.
	/// </summary>
	public void SetValues(RuneElement runa, int numOfRuneForEvolution)
	{
		SetRune(runa, numOfRuneForEvolution);
		runeValue.color = rune.numOfRuneOwned < numOfRuneForEvolution ? Color.red : Color.white;
	}

	/// <summary>
	/// The runes an evolution spends: the caller passes them negative, so "-3" is shown.
	/// </summary>
	public void SetRuneForEvolution(RuneElement runa, int numOfRune)
	{
		SetRune(runa, numOfRune);
		runeValue.color = Color.white;
	}

	void SetRune(RuneElement runa, int value)
	{
		rune = runa;
		runeImage.sprite = rune.sprite;
		runeName.text = LanguageManager.Instance.GetTextValue("RUNA_NAME_ID_" + rune.runeId);
		runeValue.text = value.ToString();
	}
}
