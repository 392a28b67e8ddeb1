/*
 * One logged deck slot: a character id and a level, where the level is taken from the pedina's
 * realLevel.
 */
using UnityEngine;

[System.Serializable]
public class MatchLogDeck
{
    public int characterId;
    public int level;

    public MatchLogDeck()
    {
        characterId= 0;
        level= 0;
    }

    public MatchLogDeck(PedinaInfo pedina)
    {
        characterId= pedina.characterId;
        level= pedina.realLevel;
    }
}
