using System;

/// <summary>
/// Serializable so the evolution costs and new stats can be edited in the inspector and stored
/// inside the pawn data that owns them.
/// </summary>
[System.Serializable]
public class PedinaEvolutionInfo {

    /// <summary>
    /// Number of runes needed for the specific evolution
    /// </summary>
    public int numOfRuneForEvolution;
    /// <summary>
    /// Number of cards equal to the one of the pawn needed for the evolution
    /// </summary>
    public int numOfCardForEvolution;
    /// <summary>
    /// Evoluted pawn attack value
    /// </summary>
    public int newAttackValue;
    /// <summary>
    /// Evolzuted pawn defence value
    /// </summary>
    public int newDefenseValue;
    /// <summary>
    /// Summoner exp if the pawn is natural evolution
    /// </summary>
    public int expSummoner;
}
