/*
 * Board layout asset: an id and a list pairing coordinates with GameObjects.
 */
using UnityEngine;
using System.Collections.Generic;
 
[System.Serializable]
public class BoardSchema : ScriptableObject
{
	public string id;
	public List<BoardBox> schema;
}

[System.Serializable]
public class BoardBox
{
	public Coordinate coordinates;
	public GameObject stuff;
}
