/*
 * Editor row for one pawn of a quest deck. Awake fills the breed, element and level dropdowns and
 * labels the row; SetRiga relabels it, and RemoveButton destroys the row's whole GameObject.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class QuestEditorPedinaNormal : MonoBehaviour {

	public Text rigaText;

	public Dropdown BreedDropdown;
	public Dropdown ElementDropdown;
	public Dropdown LevelDropdown;

	// Use this for initialization
	void Awake()
	{
		// The first label reads "Riga :0"; SetRiga later writes "Riga" and the number with no
		// colon or space.
		rigaText.text  = "Riga :" + 0;
		CreateBreedDropDown();
		CreateElementDropDown();
		CreateLevelDropDown();
	}

	public void SetRiga(int idRiga)
	{
		rigaText.text = "Riga" + idRiga;
	}

	public void RemoveButton()
	{
		Destroy(this.gameObject);
	}

	void CreateBreedDropDown()
	{
		BreedDropdown.ClearOptions();
		List<string> dropOptions = new List<string>();

		foreach (Breed b in Enum.GetValues(typeof (Breed)))
		{
			// Skipping these four breeds shifts the dropdown indices away from the enum positions,
			// so any option index must be mapped back by name or with this same filter.
			if(b == Breed.BARON || b == Breed.CODY || b == Breed.SIGFRID || b == Breed.WALL)
				continue;
			dropOptions.Add(b.ToString());
		}

		BreedDropdown.AddOptions(dropOptions);
		BreedDropdown.value = 0;
	}

	void CreateElementDropDown()
	{
		ElementDropdown.ClearOptions();
		List<string> dropOptions = new List<string>();

		foreach (Element e in Enum.GetValues(typeof (Element)))
		{
			dropOptions.Add(e.ToString());
		}

		ElementDropdown.AddOptions(dropOptions);
		ElementDropdown.value = 0;
	}

	void CreateLevelDropDown()
	{
		LevelDropdown.ClearOptions();
		List<string> dropOptions = new List<string>();

		// Option index 0 is level 1 and index 5 is level 6.
		for(int i = 1 ; i <= 6 ; i++)
		{
			dropOptions.Add(i.ToString());		
		}

		LevelDropdown.AddOptions(dropOptions);
		LevelDropdown.value = 0;
	}
}
