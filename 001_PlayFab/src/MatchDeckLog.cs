/*
 * Serializable list of logged deck entries for one match side, built one per character from a list
 * of PedinaInfo.
 */
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class MatchDeckLog
{
    public List<MatchLogDeck> deck;

    public MatchDeckLog()
    {
        deck= new List<MatchLogDeck>();
    }

    /// <summary>
    /// Adds one entry per pedina in list order; a null list throws in the foreach.
    /// </summary>
    public MatchDeckLog(List<PedinaInfo> enemyDeck)
    {
        deck = new List<MatchLogDeck>();

        foreach(PedinaInfo p in enemyDeck)
        {
            deck.Add(new MatchLogDeck(p));
        }
    }
}
