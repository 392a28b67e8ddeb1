using System;

/// <summary>
/// Drop of a boss fight: which boss AI plays, how hard, the boss pawn (pBreed, pElement) and the
/// boss summoner's health.
/// </summary>
[Serializable]
public class DropBossfightQuest : Drop
{
	/// <summary>
	/// One value per boss AI; none marks a quest without a boss fight.
	/// </summary>
	public enum BossFightName
	{
		none = 0,
		DragoonSquad,
		FamiliarLegacy,
		Golemite,
		KingOfGoblin,
		OniChampions,
		PerfectSwamp,
		RavenRitual
	}

	/// <summary>
	/// 1 to 6, the boss AIs use the int as a unit level. The boss scripts name the steps in three
	/// ways, so the names are aliases of the same six values: Golemite's VERY_EASY..ABSURD keep
	/// their order (it compares them), DragoonSquad's EASY..LEGEND are six distinct keys (its EASY and
	/// NORMAL rosters are the same), Pupil is the lowest (PerfectSwamp levels units at value - 1).
	/// </summary>
	public enum Difficulty
	{
		VERY_EASY = 1,
		Pupil = VERY_EASY,
		NORMAL = VERY_EASY,
		EASY = 2,
		HARD = 3,
		VERY_HARD = 4,
		EXPERT = VERY_HARD,
		IMPOSSIBLE = 5,
		MASTER = IMPOSSIBLE,
		ABSURD = 6,
		LEGEND = ABSURD
	}

	public BossFightName bossFightName;
	public Difficulty diffLevel;
	public Breed pBreed;
	public Element pElement;
	public int summonerHealth;

	public DropBossfightQuest()
	{
		bossFightName = BossFightName.none;
		diffLevel = Difficulty.Pupil;
		pBreed = Breed.GOBLIN;
		pElement = Element.NONE;
		summonerHealth = 0;
	}
}
