using UnityEngine;

/// <summary>
/// Match manager of the new tutorial (TutorialManager_3). It runs like GameManagerTutorial, but
/// the tutorial script moves the phases itself, so piece ids do not drive the hint of the old
/// tutorial, and the left summoner, Mirai, gets her special (Catastrofe), which the script tunes
/// and charges. The summoners' bars show Mirai and Mars, the scene's summoners.
/// </summary>
public class GameManagerTutorialNew : GameManagerTutorial
{
	const string TUTORIAL_SUMMONER = "Mirai";
	const string TUTORIAL_ENEMY = "Mars";

	public override int GetNewID()
	{
		pedinaId++;
		return pedinaId;
	}

	/// <summary>
	/// Runs in Init before the summoners' OnStart, which initializes the special and binds the
	/// special button.
	/// </summary>
	public override void GUISetup(GameObject left, GameObject right)
	{
		base.GUISetup(left, right);

		SummonerElement summoner = DeckManager.Instance.GetAllSummoners().Find(x => x.nomeSummoner == TUTORIAL_SUMMONER);
		leftSS.info = summoner;
		leftSS.summonerName = summoner.nomeSummoner;
		leftSS.gender = 1;
		leftSS.chargesForSpecial = summoner.chargesForSpecial;
		leftSS.summonerSpecial = Instantiate(summoner.special);
		leftSS.summonerSpecial.transform.SetParent(leftSS.transform);
		leftSS.specialButton = summonerSpecialButton;

		// The charges show on the floating bars that the base setup made.
		SummonerElement enemy = DeckManager.Instance.GetAllSummoners().Find(x => x.nomeSummoner == TUTORIAL_ENEMY);
		foreach (SummonerFollower follower in FindObjectsOfType<SummonerFollower>())
		{
			if (follower.target == leftSS.transform)
			{
				leftSS.indicatorsManager.summonerFollower = follower;
				follower.SetSummoner(summoner, Side.LEFT);
			}
			else if (follower.target == rightSS.transform)
			{
				rightSS.indicatorsManager.summonerFollower = follower;
				follower.SetSummoner(enemy, Side.RIGHT);
			}
		}
		leftSS.indicatorsManager.SetCharges();
	}
}
