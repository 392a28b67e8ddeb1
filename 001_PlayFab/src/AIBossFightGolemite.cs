/*
 * Runs an AI boss opponent whose whole army is placed at match start; its later turns only cast
 * magic cards and fire a summoner special. OnStart reads the breed and difficulty from the
 * DropBossfightQuest match info, empties the summoner's deck and starts SetPedineInCampo. That
 * coroutine builds one to three units and sets their stats by difficulty. DoAction counts turns
 * but always ends placement without adding units, and UseMagicCards_CR uses that count to decide
 * which element cards to cast. SummonerSpecial_CR fires the special when damage passes a
 * threshold, then always hands on to UseMagicCards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIBossFightGolemite : AISummoner
{
    /// <summary>
    /// Only a starting value; OnStart overwrites it with the breed from the match info.
    /// </summary>
    public Breed breed = Breed.GOLEM;
    /// <summary>
    /// Counts how many times the special has fired. Once it reaches 3, the check in
    /// SummonerSpecial_CR is skipped, so the special fires at most three times per match.
    /// </summary>
    private int summonerSpecialPlayed;
    private DropBossfightQuest.Difficulty difficulty;

    /// <summary>
    /// Reset to 0 in OnStart and raised once per DoAction call; UseMagicCards_CR reads it as a
    /// modulus schedule.
    /// </summary>
    private int turn;

    public override void OnStart()
    {
        base.OnStart();
        summonerSpecialPlayed = 0;
        turn = 0;
        summoner.specialActionScore = 1;
        // Both casts throw if the match info is not a DropBossfightQuest.
        breed = ((DropBossfightQuest)MatchManager.Instance.GetMatchInfo()).pBreed;
        difficulty = ((DropBossfightQuest)MatchManager.Instance.GetMatchInfo()).diffLevel;

        // Clears the deck so the only cards it holds are the boss units added in SetPedineInCampo.
        summoner.deck.RemoveAllCards();
        StartCoroutine(SetPedineInCampo());
    }

    private IEnumerator SetPedineInCampo()
    {
        List<PedinaInfo> pedine = new List<PedinaInfo>();
        pedine.Add(DeckManager.Instance.GetArmyCloneBy(breed, Element.FULMINE));
        pedine.Add(DeckManager.Instance.GetArmyCloneBy(breed, Element.FUOCO));
        pedine.Add(DeckManager.Instance.GetArmyCloneBy(breed, Element.GHIACCIO));

        // Relies on the enum's declared order. Below HARD, two random units are dropped, leaving
        // one; from HARD up to below ABSURD, one is dropped, leaving two; ABSURD keeps all three.
        // The int overload of Random.Range excludes the upper bound, so each call picks a valid
        // index of the list as it stands after any earlier removal.
        if (difficulty < DropBossfightQuest.Difficulty.HARD)
        {
            pedine.RemoveAt(Random.Range(0, pedine.Count));
            pedine.RemoveAt(Random.Range(0, pedine.Count));
        }
        else if (difficulty < DropBossfightQuest.Difficulty.ABSURD)
        {
            pedine.RemoveAt(Random.Range(0, pedine.Count));
        }

        int counter = 1;
        foreach (PedinaInfo pi in pedine)
        {
            if (pi != null)
            {
                // Difficulties with no case keep the clone's own values. For example, VERY_HARD
                // gives 60 life and 0.8 as the first super technique parameter.
                switch (difficulty)
                {
                    case DropBossfightQuest.Difficulty.VERY_EASY:
                        pi.currentLifePoint = 40;
                        pi.parametriSuperTecnica[0] = 0.6f;
                        break;
                    case DropBossfightQuest.Difficulty.EASY:
                        pi.currentLifePoint = 50;
                        pi.parametriSuperTecnica[0] = 0.8f;
                        break;
                    case DropBossfightQuest.Difficulty.HARD:
                        pi.currentLifePoint = 50;
                        pi.parametriSuperTecnica[0] = 0.8f;
                        break;
                    case DropBossfightQuest.Difficulty.VERY_HARD:
                        pi.currentLifePoint = 60;
                        pi.parametriSuperTecnica[0] = 0.8f;
                        break;
                    case DropBossfightQuest.Difficulty.IMPOSSIBLE:
                        pi.currentLifePoint = 70;
                        pi.parametriSuperTecnica[0] = 1.2f;
                        break;
                    case DropBossfightQuest.Difficulty.ABSURD:
                        pi.currentLifePoint = 60;
                        pi.parametriSuperTecnica[0] = 0.8f;
                        break;
                }
                // The unit is registered in the summoner's deck and fetched back as a card by
                // character id. It is then added to this AI's own card list and given the deck's
                // slot manager.
                summoner.deck.SetCard(pi);
                CardPedina cp = summoner.deck.GetCard(pi.characterId);
                if (cp != null)
                {
                    deck.cards.Add(cp);
                    cp.slotManager = summoner.deck.slotManager;
                    // Units go in a row at y 7, starting at x 1. The counter advances only for
                    // units actually placed, so two units land at (1,7) and (2,7).
                    PiazzaPedina(cp, new Coordinate(counter++, 7));
                }
            }
        }
        // Iterates an array copy of the on-field list and clears each unit's direction after
        // placement.
        foreach (PedinaCommon pc in summoner.GetPedineInCampo().ToArray())
        {
            pc.direction.Clear();
        }
        // No yield happens earlier, so all setup finishes in the frame the coroutine starts.
        yield break;
    }

    public override IEnumerator DoAction()
    {
        yield return new WaitForSeconds(2f);
        caselle.Clear();
        caselle = BoardManager.Instance.getStarter(summoner.side);
        turn++;
        // Both branches end placement the same way, so the boss never places units after setup;
        // the call's lasting effect is the turn count.
        if (caselle.Count <= 0)
        {
            endPosizionamento();
            yield break;
        }
        endPosizionamento();
        yield break;
    }

    public override IEnumerator SummonerSpecial_CR()
    {
        bool checkLifePoint = false;
        // The special is considered only while it has fired at most twice.
        if (summonerSpecialPlayed <= 2)
        {
            // After the first firing, on difficulties above HARD, the trigger tightens from half
            // to a tenth. It fires when any unit is missing at least 10% of its currentLifePoint,
            // or when the summoner is at or below 10% of max HP. Integer division rounds down, so
            // 60 life gives a 6-point threshold.
            if (summonerSpecialPlayed >= 1 && difficulty > DropBossfightQuest.Difficulty.HARD)
            {
                List<PedinaCommon> pedine = summoner.GetPedineInCampo();
                foreach (PedinaCommon pc in pedine)
                {
                    if (pc.MissingHp() >= (pc.info.currentLifePoint * 10) / 100)
                    {
                        checkLifePoint = true;
                    }
                }
                if (!checkLifePoint && summoner.GetCurrentHp() <= (summoner.maxHp * 10) / 100)
                {
                    checkLifePoint = true;
                }
            }
            else
            {
                // On the first firing, or at HARD and below, the special triggers when any unit is
                // missing at least half its currentLifePoint (e.g. 35 of 70), or when the summoner
                // is at or below half its max HP.
                List<PedinaCommon> pedine = summoner.GetPedineInCampo();
                foreach (PedinaCommon pc in pedine)
                {
                    if (pc.MissingHp() >= (pc.info.currentLifePoint / 2))
                    {
                        checkLifePoint = true;
                    }
                }
                if (!checkLifePoint && summoner.GetCurrentHp() <= (summoner.maxHp / 2))
                {
                    checkLifePoint = true;
                }
            }
        }
        if (checkLifePoint)
        {
            // Adds a charge of 10 before ApplySpecial, then waits 3 seconds before moving on to
            // magic cards.
            summonerSpecialPlayed++;
            summoner.AddSpecialCharge(10);
            summoner.ApplySpecial();
            yield return new WaitForSeconds(3f);
        }
        // Runs whether or not the special fired, so magic cards follow every call.
        UseMagicCards();
        yield break;
    }

    public override IEnumerator UseMagicCards_CR()
    {
        // The schedule is keyed on turn. VERY_EASY casts Element.FUOCO on even turns. EASY and
        // HARD share one schedule: Element.FULMINE on multiples of 3 and Element.FUOCO on even
        // turns, so turn 6 casts both.
        switch (difficulty)
        {
            case DropBossfightQuest.Difficulty.VERY_EASY:
                {
                    if (turn % 2 == 0)
                    {
                        summoner.ParseNetworkMagicCard(Element.FUOCO);
                    }
                    break;
                }
            case DropBossfightQuest.Difficulty.EASY:
                {
                    if (turn % 3 == 0)
                    {
                        summoner.ParseNetworkMagicCard(Element.FULMINE);
                    }
                    if (turn % 2 == 0)
                    {
                        summoner.ParseNetworkMagicCard(Element.FUOCO);
                    }
                    break;
                }
            case DropBossfightQuest.Difficulty.HARD:
                {
                    if (turn % 3 == 0)
                    {
                        summoner.ParseNetworkMagicCard(Element.FULMINE);
                    }
                    if (turn % 2 == 0)
                    {
                        summoner.ParseNetworkMagicCard(Element.FUOCO);
                    }
                    break;
                }
            case DropBossfightQuest.Difficulty.VERY_HARD:
                {
                    if (turn % 3 == 0)
                    {
                        summoner.ParseNetworkMagicCard(Element.FULMINE);
                    }
                    // turn % 1 is 0 for every integer, so on this and the two cases below it,
                    // Element.FUOCO is cast every turn, with Element.FULMINE added on multiples of
                    // 3.
                    if (turn % 1 == 0)
                    {
                        summoner.ParseNetworkMagicCard(Element.FUOCO);
                    }
                    break;
                }
            case DropBossfightQuest.Difficulty.IMPOSSIBLE:
                {
                    if (turn % 3 == 0)
                    {
                        summoner.ParseNetworkMagicCard(Element.FULMINE);
                    }
                    if (turn % 1 == 0)
                    {
                        summoner.ParseNetworkMagicCard(Element.FUOCO);
                    }
                    break;
                }
            case DropBossfightQuest.Difficulty.ABSURD:
                {
                    if (turn % 3 == 0)
                    {
                        summoner.ParseNetworkMagicCard(Element.FULMINE);
                    }
                    if (turn % 1 == 0)
                    {
                        summoner.ParseNetworkMagicCard(Element.FUOCO);
                    }
                    break;
                }
        }
        // UnitsSpecialActions follows a 3-second wait whether or not any card was cast.
        yield return new WaitForSeconds(3f);
        UnitsSpecialActions();
    }
}
