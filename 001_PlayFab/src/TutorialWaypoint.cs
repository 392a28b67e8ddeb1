/*
 * A board cell for the tutorial draggables: Start finds the filter sprites among its children by
 * name and hides them, and IlluminaStart and NascondiStart turn the one named Filter_3 on and off.
 */
using UnityEngine;
using DG.Tweening;


public class TutorialWaypoint : MonoBehaviour {

	/// <summary>
	/// Returned by getCoordinate; not assigned in this class.
	/// </summary>
	public Vector2 coordinate;
	public PedinaCommon currentCharacter;         
	public Side side;                             
    
    public bool summonerHitPoint = false;         
                                                  

	/// <summary>
	/// FILTRI
	/// </summary>	
	public SpriteRenderer acceso_layer_1;
	public SpriteRenderer acceso_layer_2;
	public SpriteRenderer acceso_layer_3;
	public SpriteRenderer spento;
	
	SpriteRenderer fixedFilter;
	SpriteRenderer attackMovementFilter;

	Animator pallinaVerde;
	Animator pallinaRossa;

	// Use this for initialization
	void Start () {

		//INITIALIZE FILTERS
		foreach (Transform child in transform)
		{
			if(child.gameObject.name == "Filter_0")
			{
				acceso_layer_1 = child.gameObject.GetComponent<SpriteRenderer>();
				acceso_layer_1.enabled = false;
			}
			
			if(child.gameObject.name == "Filter_1")
			{
				acceso_layer_2 = child.gameObject.GetComponent<SpriteRenderer>();
				acceso_layer_2.enabled = false;
			}

			// Child names do not follow the field numbers: Filter_3 goes to acceso_layer_3 and
			// Filter_2 goes to spento.
			if(child.gameObject.name == "Filter_3")
			{
				acceso_layer_3 = child.gameObject.GetComponent<SpriteRenderer>();
				acceso_layer_3.enabled = false;

			}
			
			if(child.gameObject.name == "Filter_2")
			{
				spento = child.gameObject.GetComponent<SpriteRenderer>();
				spento.enabled = false;

			}
		}
	}

	/// <summary>
	/// Needs acceso_layer_3 to be set, by Start finding a child named Filter_3 or otherwise.
	/// </summary>
	public void IlluminaStart()
	{
		acceso_layer_3.enabled = true;
	}

	public void NascondiStart()
	{
		acceso_layer_3.enabled = false;
	}


	public Vector2 getCoordinate()
	{
		return this.coordinate;
	}
}
