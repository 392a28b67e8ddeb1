/*
 * Editor row for one horde pawn: it has the breed, element and level dropdowns, plus a wave
 * dropdown, a support toggle and a 4 by 8 grid of toggles that picks the spawn cell. Awake builds
 * every control, and CreatePositionMatrix names each grid toggle "x_y". GetSpawnCoordinate and
 * SetSpawnCoordinate read and write the spawn cell through those names.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;


//un prefab di questo tipo è per la singola pedina di un deck
public class QuestEditorPedinaOrde : MonoBehaviour {
	
	public Text rigaText;

	public Dropdown BreedDropdown;
	public Dropdown ElementDropdown;
	public Dropdown LevelDropdown;
	public Dropdown OrdataDropdown;
	public Toggle supportToggle;

	public Transform panelPosition;
	public GameObject wallTogglePrefab;
	[HideInInspector]
	public Toggle[] position;

	// Use this for initialization
	void Awake()
	{
		rigaText.text  = "Riga :" + 0;
		CreateBreedDropDown();
		CreateElementDropDown();
		CreateLevelDropDown();
		CreateOndataDropDown();

		// A new row starts as a non-support pawn.
		supportToggle.isOn = false;

		CreatePositionMatrix();
	}
	
	public void SetRiga(int idRiga)
	{
		rigaText.text = "Riga" + idRiga;
	}

	public Coordinate GetSpawnCoordinate()
	{
		// Stays (-1,-1) when no active toggle is on; if several are on, the first in child order
		// wins.
		Coordinate coor = new Coordinate(-1,-1);
		foreach (Transform tr in panelPosition)
		{
			if(tr.GetComponent<Toggle>().isOn && tr.gameObject.activeSelf)
			{
				// Reads single characters at index 0 and 2, which works only because x runs 0 to 3
				// and y 0 to 7: "2_5" gives (2,5).
				coor.x = int.Parse(tr.name[0].ToString());
				coor.y = int.Parse(tr.name[2].ToString());
				break;
			}
		}		

		return coor;
	}

	public void SetSpawnCoordinate(Coordinate coord)
	{
		// Only turns the matching toggle on and leaves the others as they are; a coordinate
		// outside the grid matches no name and changes nothing.
		foreach(Transform tr in panelPosition)
		{
			if(tr.name == string.Format("{0}_{1}", coord.x, coord.y))
			{
				tr.GetComponent<Toggle>().isOn = true;
			}
		}
	}

	public void RemoveButton()
	{
		Destroy(this.gameObject);
	}

	void CreatePositionMatrix()
	{
		int indiceX = 0;
		int indiceY = 0;

		// Builds 32 toggles, y running fastest: 0_0 to 0_7, then 1_0, and so on until x reaches 4.
		while(true)
		{
			var current = Instantiate(wallTogglePrefab);
			current.transform.SetParent(panelPosition);
			current.transform.localPosition = Vector3.zero;
			current.transform.localScale =Vector3.one;
			current.name = indiceX + "_" + indiceY;
			current.SetActive(true);
			//di default la casella deve essere vuota
			current.GetComponent<Toggle>().isOn = false;
			
			indiceY++;
			
			if(indiceY >= 8)
			{
				indiceY = 0;
				indiceX++;
				
				//ho finito
				if(indiceX >= 4)
				{
					break;
				}
			}
		}
	}

	void CreateBreedDropDown()
	{
		BreedDropdown.ClearOptions();
		List<string> dropOptions = new List<string>();
		
		foreach (Breed b in Enum.GetValues(typeof (Breed)))
		{
			// The same four breeds are left out as in the normal row.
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
		
		for(int i = 1 ; i <= 6 ; i++)
		{
			dropOptions.Add(i.ToString());		
		}
		
		LevelDropdown.AddOptions(dropOptions);
		LevelDropdown.value = 0;
	}

	void CreateOndataDropDown()
	{
		OrdataDropdown.ClearOptions();
		List<string> dropOptions = new List<string>();
		
		// Waves are offered as 1 to 6, so index 0 is wave 1.
		for(int i = 1 ; i <= 6 ; i++)
		{
			dropOptions.Add(i.ToString());		
		}
		
		OrdataDropdown.AddOptions(dropOptions);
		OrdataDropdown.value = 0;
	}
}
