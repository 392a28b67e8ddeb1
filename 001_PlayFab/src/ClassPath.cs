/*
 * Holds per-category walk paths and attack-tile values set in the Inspector and exposes them
 * through the static Instance. Lookups return a new list each time, so editing the result leaves
 * the stored path unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClassPath : MonoBehaviour {

	[Header("WALK DATA")]
	public List<Direction> attackClassWalkPath;
	public List<Direction> defenseClassWalkPath;
	public List<Direction> rangeClassWalkPath;
	public List<Direction> wizardClassWalkPath;

	[Header("ATTACK TILE DATA")]
	public int attackClassAttackPath;
	public int defenseClassAttackPath;
	public int rangeClassAttackPath;
	public int wizardClassAttackPath;

	public static ClassPath Instance;

	// Use this for initialization
	void Awake () {
		// A later copy destroys its own GameObject, so Instance keeps pointing at the first one
		// that woke.
		if(Instance != null)
		{
			Destroy(gameObject);
			return;
		}
		else
		{
			Instance = this;
		}
	}

	/// <summary>
	/// A category matching none of the four branches gets an empty list rather than null.
	/// </summary>
	public List<Direction> GetWalkPath(Category c)
	{
		if(c == Category.ATTACK)
			return new List<Direction>(attackClassWalkPath);
		else if(c == Category.DEFENCE)
			return new List<Direction>(defenseClassWalkPath);
		else if(c == Category.RANGE)
			return new List<Direction>(rangeClassWalkPath);
		else if(c == Category.MAGIC)
			return new List<Direction>(wizardClassWalkPath);
		else
			return new List<Direction>();
	}

	/// <summary>
	/// Any category outside the four handled returns 0.
	/// </summary>
	public int GetAttackPath(Category c)
	{
		if(c == Category.ATTACK)
			return attackClassAttackPath;
		else if(c == Category.DEFENCE)
			return defenseClassAttackPath;
		else if(c == Category.RANGE)
			return rangeClassAttackPath;
		else if(c == Category.MAGIC)
			return wizardClassAttackPath;
		else
			return 0;
	}
}
