/*
 * A board cell component that records which piece stands on it, whether it is a starting placement
 * cell for a side, and shows overlay sprites for walk, attack, drop and selection states. Start
 * finds the named child filters, parents hidden foot and sword icons under them, and creates
 * hidden drop-zone and selected-character sprites from BoardManager prefabs. Later highlight calls
 * enable these sprites, and resetColor disables them. Occupancy is stored in currentCharacter, and
 * the attack and special-filter highlights check that piece's targettable flag. Starter
 * highlighting through acceso_layer_3 applies only to LEFT-side starter cells.
 */
using UnityEngine;

public class WayPointScript : MonoBehaviour
{
	public PedinaCommon currentCharacter;
	/// <summary>
	/// Set by makeStarter and cleared by UnmakeStarter; it gates isStarter and the starter
	/// highlights.
	/// </summary>
	bool starterWP = false;
	public Side side;
	public bool summonerHitPoint;
	public SpriteRenderer acceso_layer_3;

	public Coordinate coordinate;

	private SpriteRenderer fixedFilter;
 	private SpriteRenderer attackMovementFilter;

	private Vector3 mirinoPosition;

	Color attackColor = new Color(0, 1, 1, 0.7f);
	Color walkColor = new Color(0, 1, 1, 0.7f);

	private SpriteRenderer pallinaVerde;
	private SpriteRenderer pallinaRossa;
	private SpriteRenderer dropZone;
	private SpriteRenderer selectedChar;

	/// <summary>
	/// Must run before any highlight or reset call, since those calls use the renderers assigned
	/// here.
	/// </summary>
	void Start()
	{
		mirinoPosition = new Vector3(transform.position.x, 0, transform.position.z);
		// Children are matched by exact name, so a filter child missing from the prefab leaves its
		// renderer field null.
		foreach (Transform child in transform)
		{
			if (child.gameObject.name == "attack_filter") {
				pallinaRossa = child.gameObject.GetComponent<SpriteRenderer>();
				GameObject spade = Instantiate(BoardManager.Instance.spade);
				spade.transform.SetParent(child);
				// The icon starts hidden; illuminaAttacco and resetColor toggle it through
				// GetChild(0) of the filter.
				spade.GetComponent<SpriteRenderer>().enabled = false;
				spade.transform.localPosition = Vector3.zero;
				spade.transform.localEulerAngles = new Vector3(0, 0, 0);
				spade.transform.localScale = new Vector3(1, 1, 1);
			}
			if (child.gameObject.name == "walk_filter") {
				pallinaVerde = child.gameObject.GetComponent<SpriteRenderer>();
				GameObject piede = Instantiate(BoardManager.Instance.piede);
				piede.transform.SetParent(child);
				piede.GetComponent<SpriteRenderer>().enabled = false;
				piede.transform.localPosition = Vector3.zero;
				piede.transform.localEulerAngles = new Vector3(0, 0, -90);
				piede.transform.localScale = new Vector3(1, 1, 1);
			}
			if (child.gameObject.name == "Filter_3") {
				acceso_layer_3 = child.gameObject.GetComponent<SpriteRenderer>();
				acceso_layer_3.enabled = false;
			}
		}

		GameObject dropzone = Instantiate(BoardManager.Instance.dropZone);
		dropzone.transform.SetParent(transform);
		dropzone.transform.localPosition = Vector3.zero;
		dropzone.transform.localEulerAngles = Vector3.zero;
		dropZone = dropzone.GetComponent<SpriteRenderer>();
		dropZone.enabled = false;

		GameObject schera = Instantiate(BoardManager.Instance.selectedCharPrefab);
		schera.transform.SetParent(transform);
		schera.transform.localPosition = Vector3.zero;
		schera.transform.localEulerAngles = Vector3.zero;
		selectedChar = schera.GetComponent<SpriteRenderer>();
		selectedChar.enabled = false;
	}

	public void setCharacter(PedinaCommon character)
	{
		currentCharacter = character;
	}


	public void removeCharacter()
	{
		currentCharacter = null;
	}

	public bool checkCharacter()
	{
		return currentCharacter != null;
	}

	public PedinaCommon getCharacter()
	{
		return currentCharacter;
	}

	/// <summary>
	/// Requires a SpriteRenderer on this object. The side comes from the row: y 7 gives RIGHT, y 1
	/// gives LEFT, and y 3 to 5 keeps whatever side is already set.
	/// </summary>
	public void makeStarter()
	{
		if(GetComponent<SpriteRenderer>() == null) {
			return;
		}

		if (coordinate.y >= 6) {
			side = Side.RIGHT;
		} else if (coordinate.y <= 2) {
			side = Side.LEFT;
		}
		starterWP = true;
	}

 	/// <summary>
 	/// Returns starterWP only when this cell's side equals the given side, otherwise false; the
 	/// info argument does not change the result.
 	/// </summary>
 	public bool isStarter(Side side, PedinaInfo info)
	{
		if(info == null && this.side == side) {
			return starterWP;
		} else if(this.side == side) {
			return starterWP;
		} else {
			return false;
		}
	}

	public void UnmakeStarter()
	{
		starterWP = false;
	}

	public void illuminaStart() 
	{
		if(GetComponent<SpriteRenderer>() == null) {
			return;
		}

		// Lights only an empty LEFT starter cell, and not while its drop zone is shown.
		if(starterWP && side == Side.LEFT && !checkCharacter()) {
			if(!dropZone.enabled)
				acceso_layer_3.enabled = true;
		}
	}

	public void resetStart()
	{
		if(!starterWP || side != Side.LEFT) {
			return;
		}
		acceso_layer_3.enabled = false;
	}
	
 	public void IlluminaZonaDiDrop()
	{
		if(!starterWP || side != Side.LEFT) {
			return;
		}
	}

	/// <summary>
	/// Shows the selection marker and hides any starter highlight on this cell.
	/// </summary>
	public void illuminaStartWalk()
	{
		selectedChar.enabled = true;
		if(acceso_layer_3 != null)
			acceso_layer_3.enabled = false;
	}

	public void illumina(Side side) {
		pallinaVerde.enabled = true;
		pallinaVerde.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
		// A y scale of -1 mirrors the foot icon for RIGHT-side moves, while LEFT keeps the
		// unflipped scale.
		if(side == Side.LEFT) {
			pallinaVerde.transform.GetChild(0).localScale = new Vector3(1,1,1);
		} else {
			pallinaVerde.transform.GetChild(0).localScale = new Vector3(1,-1,1);
		}
	}

	public void illuminaAttacco()
	{
		// An occupied cell whose piece is not targettable gets no attack highlight, but an empty
		// cell does.
		if(currentCharacter != null && !currentCharacter.targettable)
			return;

		pallinaRossa.enabled = true;
		pallinaRossa.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
	}

	/// <summary>
	/// Hides the walk, attack, drop-zone and selection overlays but leaves acceso_layer_3 alone;
	/// resetStart clears that one.
	/// </summary>
	public void resetColor() {
		pallinaRossa.enabled = false;
		pallinaVerde.enabled = false;
		pallinaVerde.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
		pallinaRossa.transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
		dropZone.enabled = false;
		selectedChar.enabled = false;

		if(currentCharacter != null && currentCharacter.targettable)
			currentCharacter.HideSpecialFilterOnMe();
	}

	public void ShowSpecialFilter(FilterTypes ft, int damage = 0)
	{
		// Does nothing for empty or untargettable cells; damage defaults to 0 when omitted.
		if(currentCharacter != null && currentCharacter.targettable) {
			currentCharacter.ShowSpecialFilterOnMe(GameUtility.color.GetSpecialActionIcon(ft));
			currentCharacter.ShowDamage(damage);
		}
	}
}
