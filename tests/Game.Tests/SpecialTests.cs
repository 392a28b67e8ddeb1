using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The unit specials, the summoner specials and the Seishin's void card of the shipped data, each fired once in a match.
public class SpecialTests : GameTest
{
	GameManager gm { get { return GameManager.Instance; } }

	// A shipped card (by its id) on a board cell, as a placed unit stands.
	PedinaCommon Spawn(int characterId, Side side, int x, int y)
	{
		PedinaInfo info = DeckManager.Instance.GetArmyCloneByCharacterId(characterId);
		GameObject go = Object.Instantiate(info.pedina[gm.GetLODIndex()]);
		PedinaCommon pc = go.AddComponent<PedinaCommon>();
		pc.Initialization(info, BoardManager.Instance.getWP(new Coordinate(x, y)), side, null);
		EngineLoop.Run(1);
		return pc;
	}

	// A charged unit special used as its card's tap uses it, until its effect has played.
	void Fire(PedinaCommon pc)
	{
		pc.specialAbility.RemoveCooldown();
		Assert.True(pc.IsSpecialActionAvailable(), pc.info.breed + " cannot use its special");
		pc.SpecialAction();
		Assert.True(EngineLoop.RunUntil(() => !gm.usingSpecials, 600));
	}

	// The summoner special of a shipped summoner, as the match gives it to the player's summoner, charged and tapped.
	void FireSummoner(int idSummoner)
	{
		gm.leftSS.summonerSpecial = Object.Instantiate(DeckManager.Instance.GetSummonerInfoById(idSummoner).special);
		gm.leftSS.summonerSpecial.Initialize(gm.leftSS);
		gm.leftSS.AddSpecialCharge(gm.leftSS.chargesForSpecial);
		gm.summonerSpecialButton.onClick.Invoke();
		Assert.True(EngineLoop.RunUntil(() => !gm.usingSpecials, 600));
	}

	static int Hp(PedinaCommon pc) { return pc.currentAttributes[PedinaAttribute.CURRENT_HP]; }

	[Fact]
	public void EachSpecialOfTheShippedDataActsInAMatch()
	{
		// Mars with a deck of a Seishin, the void Dominatore and the void goblin: two void units earn a void card.
		PedineInfoWrapper army = new PedineInfoWrapper();
		army.storedArmyList.Add(new StoredArmyInfo { id = 31, d = true, dp = 0 });
		army.storedArmyList.Add(new StoredArmyInfo { id = 7, d = true, dp = 1 });
		army.storedArmyList.Add(new StoredArmyInfo { id = 30, d = true, dp = 2 });
		SavedOnServer(new Dictionary<string, string> { { "summoner_info", Summoner(1) }, { "training_info", "{\"cm\":0,\"end\":true}" }, { "army_info", army.ToJSON() } });
		Assert.Equal("Home_Scene", Boot());
		Play("tap Canvas/TrainingCamp");
		Assert.True(EngineLoop.RunUntil(() => gm != null && gm.leftSS != null && gm.faseCorrente == Fase.posizionamentoSx && !ManagerUI.Instance.touchBlocked
			&& gm.leftSS.deck.slotManager.GetCarteMagic().Count > 0, 600), "no void card in the player's first hand");
		gm.StopCountdown();

		// VuotoSeishin: the void card charges the Seishin's special by a turn.
		PedinaCommon seishin = Spawn(31, Side.LEFT, 0, 2);
		MagicCard card = gm.leftSS.deck.slotManager.GetCarteMagic().Single();
		Assert.Equal("VuotoSeishin", card.info.name);
		Assert.Equal(2, seishin.specialAbility.MissintTurns());
		card.gameObject.SendMessage("OnMouseDown");
		card.gameObject.SendMessage("OnMouseUp");
		Assert.True(EngineLoop.RunUntil(() => !gm.usingSpecials, 600));
		Assert.Equal(1, seishin.specialAbility.MissintTurns());

		PedinaCommon golem = Spawn(65, Side.LEFT, 0, 0), onryo = Spawn(60, Side.LEFT, 0, 1), darkelf = Spawn(67, Side.LEFT, 1, 0),
			whisper = Spawn(63, Side.LEFT, 1, 1), dominatore = Spawn(66, Side.LEFT, 2, 0), daipan = Spawn(61, Side.LEFT, 2, 1),
			bullet = Spawn(64, Side.LEFT, 3, 0), molok = Spawn(62, Side.LEFT, 3, 1), korn = Spawn(68, Side.LEFT, 3, 6);
		PedinaCommon[] enemies = new[] { Spawn(3, Side.RIGHT, 0, 6), Spawn(3, Side.RIGHT, 0, 7), Spawn(3, Side.RIGHT, 1, 7), Spawn(3, Side.RIGHT, 2, 7), Spawn(3, Side.RIGHT, 3, 7) };
		foreach (PedinaCommon e in enemies) e.currentAttributes[PedinaAttribute.CURRENT_HP] = 30;

		// AreaHeal and CureBlast: every ally and the summoner healed by the caster's life times its parameter (8 x 0.5, 5 x 0.5 rounded).
		golem.currentAttributes[PedinaAttribute.CURRENT_HP] = 1;
		gm.leftSS.BeAttacked(10);
		Fire(onryo);
		Assert.Equal((5, 24), (Hp(golem), gm.leftSS.GetCurrentHp()));
		Fire(whisper);
		Assert.Equal((8, 27), (Hp(golem), gm.leftSS.GetCurrentHp()));

		// CounterAttack shields the caster and the summoner; BoneCover every ally and the summoner.
		Fire(molok);
		Assert.True(molok.HasState(State.SHIELD) && gm.leftSS.HasShield() && !golem.HasState(State.SHIELD));
		gm.leftSS.RemoveShield();
		Fire(daipan);
		Assert.True(golem.HasState(State.SHIELD) && korn.HasState(State.SHIELD) && gm.leftSS.HasShield());

		// EarthQuake and Impalator: each enemy in the caster's line and the enemy summoner (2 x 1.5 and 4 x 1.5, rounded).
		int summonerHp = gm.rightSS.GetCurrentHp();
		Fire(golem);
		Assert.Equal((27, 27, summonerHp - 3), (Hp(enemies[0]), Hp(enemies[1]), gm.rightSS.GetCurrentHp()));
		Fire(darkelf);
		Assert.Equal((24, summonerHp - 9), (Hp(enemies[2]), gm.rightSS.GetCurrentHp()));

		// Explosion: the first enemy in line and its neighbours (4 x 1.5); the summoner only past a summoner's cell.
		int[] before = enemies.Select(Hp).ToArray();
		summonerHp = gm.rightSS.GetCurrentHp();
		Fire(dominatore);
		Assert.Equal(new[] { before[0], before[1], before[2] - 6, before[3] - 6, before[4] - 6 }, enemies.Select(Hp));
		Assert.Equal(summonerHp - (enemies[3].GetCurrentWP().summonerHitPoint ? 6 : 0), gm.rightSS.GetCurrentHp());

		// Drone: the drone on the caster, 5 (3 x 1.5 rounded) to a random enemy or the summoner, +2 attack to a random ally.
		int enemyHp = enemies.Sum(Hp) + gm.rightSS.GetCurrentHp();
		int[] allies = new[] { golem, onryo, darkelf, whisper, dominatore, daipan, bullet, molok, korn, seishin }.Select(p => p.currentAttributes[PedinaAttribute.ATTACK]).ToArray();
		Fire(bullet);
		Assert.True(bullet.HasState(State.DRONE));
		Assert.Equal(enemyHp - 5, enemies.Sum(Hp) + gm.rightSS.GetCurrentHp());
		Assert.Equal(allies.Sum() + 2, new[] { golem, onryo, darkelf, whisper, dominatore, daipan, bullet, molok, korn, seishin }.Sum(p => p.currentAttributes[PedinaAttribute.ATTACK]));

		// The summoner specials of the shipped summoners. Abyss (Remesis) spends the charges and does nothing else.
		FireSummoner(3);
		Assert.False(gm.leftSS.specialReady);
		Assert.Equal(0, gm.leftSS.specialAbilityCharges);
		// AreaShield (Chrona): every ally and the summoner.
		foreach (PedinaCommon p in gm.leftSS.GetPedineInCampo()) p.RemoveState(State.SHIELD);
		gm.leftSS.RemoveShield();
		FireSummoner(4);
		Assert.True(gm.leftSS.GetPedineInCampo().All(p => p.HasState(State.SHIELD)) && gm.leftSS.HasShield());
		// Cura (Jin, level 1): two allies' specials charged a turn.
		int charging = gm.leftSS.GetPedineInCampo().Sum(p => p.specialAbility.MissintTurns());
		FireSummoner(5);
		Assert.Equal(charging - 2, gm.leftSS.GetPedineInCampo().Sum(p => p.specialAbility.MissintTurns()));
		// Veleno (Nadir, level 1): the enemy summoner poisoned, 2 at each of its checks.
		FireSummoner(6);
		summonerHp = gm.rightSS.GetCurrentHp();
		gm.rightSS.StateCheck();
		Assert.Equal(summonerHp - 2, gm.rightSS.GetCurrentHp());
		Assert.Contains(gm.rightSS.GetComponentsInChildren<StateEffect>(), e => !e.isInPool && e.name.EndsWith("Poison"));

		// Blast, the Korn's passive beside its special: its attack on the enemy in front splashes half its attack (1) on that
		// enemy's neighbour.
		int neighbour = Hp(enemies[3]);
		FaseButton.Instance.button.onClick.Invoke();
		Assert.True(EngineLoop.RunUntil(() => gm.faseCorrente == Fase.posizionamentoDx, 3000));
		Assert.Equal(neighbour - 1, Hp(enemies[3]));
		Assert.Equal(0, EngineLoop.errorCount);
	}
}
