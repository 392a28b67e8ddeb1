/*
 * Keeps two per-breed integer tables, a walk length and an attack length, filled once in the
 * constructor with a fixed value for each listed Breed. The getters scan a table for the first
 * entry whose breed matches and return its value. The setters find that same entry and overwrite
 * it in place, so later lookups see the new value. A breed missing from a table reads as 0 and
 * ignores writes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Serializable lets Unity serialize these pairs as plain breed/value records.
/// </summary>
[System.Serializable]
public class BreedIntPair{
	
	public Breed breed;
	public int value;
	
	public BreedIntPair(Breed b, int i){
		value=i;
		breed = b;
	}
}
public class ClassPaths: MonoBehaviour {
    /// <summary>
    /// Holds exactly one entry per listed breed, so a scan can stop at the first match.
    /// </summary>
    internal List<BreedIntPair> walkLength;
    /// <summary>
    /// Lists the same breeds in the same order as walkLength.
    /// </summary>
    internal List<BreedIntPair> attackLenght;
   
	public ClassPaths() {
		walkLength= new List<BreedIntPair>();
		walkLength.Add(new BreedIntPair(Breed.AYA,1));
		walkLength.Add(new BreedIntPair(Breed.BARON,1));
		walkLength.Add(new BreedIntPair(Breed.BULLET,1));
		walkLength.Add(new BreedIntPair(Breed.CODY,1));
		walkLength.Add(new BreedIntPair(Breed.DAIPAN,1));
		walkLength.Add(new BreedIntPair(Breed.DARKELF,2));
		walkLength.Add(new BreedIntPair(Breed.DENEB,1));
		walkLength.Add(new BreedIntPair(Breed.DENYA,3));
		walkLength.Add(new BreedIntPair(Breed.DOMINATORE,1));
		walkLength.Add(new BreedIntPair(Breed.DRAGOON,2));
		walkLength.Add(new BreedIntPair(Breed.FAMILIAR,1));
		walkLength.Add(new BreedIntPair(Breed.GOBLIN,1));
		walkLength.Add(new BreedIntPair(Breed.GOLEM,1));
		walkLength.Add(new BreedIntPair(Breed.KARROSH,1));
		walkLength.Add(new BreedIntPair(Breed.MOLOK,1));
		walkLength.Add(new BreedIntPair(Breed.ONI,2));
		walkLength.Add(new BreedIntPair(Breed.ONRYO,1));
		walkLength.Add(new BreedIntPair(Breed.RAVEN,1));
		walkLength.Add(new BreedIntPair(Breed.SEEPIT,1));
		walkLength.Add(new BreedIntPair(Breed.SEISHIN,2));
		walkLength.Add(new BreedIntPair(Breed.SIGFRID,1));
		walkLength.Add(new BreedIntPair(Breed.WHISPER,1));
		// For example, GetAttackLength(Breed.AYA) returns 3 from here, while
		// GetWalkLength(Breed.AYA) returns 1.
		attackLenght= new List<BreedIntPair>();
		attackLenght.Add(new BreedIntPair(Breed.AYA,3));
		attackLenght.Add(new BreedIntPair(Breed.BARON,1));
		attackLenght.Add(new BreedIntPair(Breed.BULLET,3));
		attackLenght.Add(new BreedIntPair(Breed.CODY,1));
		attackLenght.Add(new BreedIntPair(Breed.DAIPAN,1));
		attackLenght.Add(new BreedIntPair(Breed.DARKELF,1));
		attackLenght.Add(new BreedIntPair(Breed.DENEB,3));
		attackLenght.Add(new BreedIntPair(Breed.DENYA,1));
		attackLenght.Add(new BreedIntPair(Breed.DOMINATORE,3));
		attackLenght.Add(new BreedIntPair(Breed.DRAGOON,1));
		attackLenght.Add(new BreedIntPair(Breed.FAMILIAR,1));
		attackLenght.Add(new BreedIntPair(Breed.GOBLIN,3));
		attackLenght.Add(new BreedIntPair(Breed.GOLEM,1));
		attackLenght.Add(new BreedIntPair(Breed.KARROSH,3));
		attackLenght.Add(new BreedIntPair(Breed.MOLOK,1));
		attackLenght.Add(new BreedIntPair(Breed.ONI,1));
		attackLenght.Add(new BreedIntPair(Breed.ONRYO,3));
		attackLenght.Add(new BreedIntPair(Breed.RAVEN,1));
		attackLenght.Add(new BreedIntPair(Breed.SEEPIT,3));
		attackLenght.Add(new BreedIntPair(Breed.SEISHIN,1));
		attackLenght.Add(new BreedIntPair(Breed.SIGFRID,1));
		attackLenght.Add(new BreedIntPair(Breed.WHISPER,3));
	}

	/// <summary>
	/// A linear scan that returns the first match; an unlisted breed gives 0, which cannot be told
	/// apart from a stored 0.
	/// </summary>
	public int GetWalkLength(Breed b){

		foreach(BreedIntPair couple in this.walkLength) {

            if (couple.breed == b)
                return couple.value;
		}

		return 0;
	}

	public int GetAttackLength(Breed b){
		foreach(BreedIntPair couple in this.attackLenght) {
            if (couple.breed == b)
                return couple.value;
        }

		return 0;

	}

	/// <summary>
	/// Changes only the first matching entry; an unlisted breed adds nothing and is silently
	/// ignored.
	/// </summary>
	public void SetWalkLength(Breed b, int i) {
		foreach(BreedIntPair couple in this.walkLength) {
			if (couple.breed == b) {
				// This sticks because BreedIntPair is a class, so couple refers to the object held
				// in the list rather than to a copy.
				couple.value=i;
				break;
			}
		}
	}

    /// <summary>
    /// Works like SetWalkLength, but on the attack table.
    /// </summary>
    public void SetAttackLength(Breed b, int i) {
        foreach (BreedIntPair couple in this.attackLenght) {
            if (couple.breed == b) {
                couple.value = i;
                break;
            }
        }
    }
}
