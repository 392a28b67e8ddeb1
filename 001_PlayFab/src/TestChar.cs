using UnityEngine;
using System.Collections.Generic;

public class TestChar : MonoBehaviour {

	public List<GameObject> chars;
	public int index = 0;
	public GameObject gui;

	public GameObject summ1;
	public GameObject summ2;


	/// <summary>
	/// Activates the current entry and then advances. At the end the index stays on the last entry,
	/// so further calls re-activate that same object.
	/// </summary>
	public void Add(){
		chars [index].SetActive (true);
		index++;
		if (index >= chars.Count) {
			index = chars.Count-1;

		}
	}

	/// <summary>
	/// Deactivates the entry Add showed last (the one before index, unless Add stopped on the last
	/// entry) and stays on it. Calling Add after Remove shows the entry just hidden.
	/// </summary>
	public void Remove(){
		if (!chars [index].activeSelf)
			index--;
		if (index < 0) {
			index = 0;
		}
		chars [index].SetActive (false);
	}

	/// <summary>
	/// Each object flips on its own, so they stay opposite only if they start opposite.
	/// </summary>
	public void Summoner(){
		summ1.SetActive (!summ1.activeSelf);
		summ2.SetActive (!summ2.activeSelf);
	}

	public void GUI(){
		gui.SetActive (!gui.activeSelf);
	}
}
