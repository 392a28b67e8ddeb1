/*
 * Button handlers that each load one fixed scene by name.
 */
using UnityEngine;

public class TempScene : MonoBehaviour {
	
	public void ButtonPressed()
	{
		Application.LoadLevel("Game_3D");   
	}
	public void ButtonPressed2()
	{
		Application.LoadLevel("Game_3d_online");   
	}
}
