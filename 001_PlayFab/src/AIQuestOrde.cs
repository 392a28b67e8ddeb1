/*
 * Runs an AI opponent that spawns its army in numbered waves from the DropOrdeQuest unit list
 * instead of choosing cards. Each DoAction spawns the next wave's non-support units once no
 * non-support unit of the latest wave is left on the field. Until then it adds one support unit of
 * that wave per turn, and it keeps the summoner shielded while waves remain. OnStart sets a
 * per-element magic card budget from the element make-up of the whole list, and UseMagicCards_CR
 * spends that budget at random. Spawned units are removed from the summoner's deck by custom id,
 * so each entry spawns at most once.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SmartLocalization;

public class AIQuestOrde : AISummoner
{
    /// <summary>
    /// The next wave number to spawn. It is 0 until the first DoAction, and after that it is one
    /// past the latest spawned wave.
    /// </summary>
    private int orderIndex;
    /// <summary>
    /// Total number of waves; orderIndex above it means every wave has spawned.
    /// </summary>
    private int numOfOndate;
    private List<QuestMatchPedina> deckExtended;
    /// <summary>
    /// Maps an element index to its remaining casts; built by CalculateMagicCards, with entries
    /// removed when they reach zero.
    /// </summary>
    private Dictionary<int, int> magicCards;
    
    public override void OnStart()
    {
        base.OnStart();
        deckExtended = ((DropOrdeQuest)MatchManager.Instance.GetMatchInfo()).pedinaOrde;
        numOfOndate = ((DropOrdeQuest)MatchManager.Instance.GetMatchInfo()).numOfOndate;
        // The counter shows wave 1 of numOfOndate before anything spawns.
        summoner.deck.ondateRimanenti.text = string.Format("{0}/{1} {2}", 1, numOfOndate, LanguageManager.Instance.GetTextValue("MATCH_ONDATA"));
        // Clears the deck's magic cards so casts come only from the computed budget via
        // ParseNetworkMagicCard.
        summoner.deck.RemoveAllMagicCard();
        magicCards = CalculateMagicCards();
        summoner.GetShield();
    }

    public override IEnumerator DoAction()
    {
        yield return new WaitForSeconds(2f);
        caselle.Clear();
        caselle = BoardManager.Instance.getStarter(summoner.side);
        // With no starter tiles for this side, the turn ends before any spawning or shield check.
        if (caselle.Count <= 0)
        {
            endPosizionamento();
            yield break;
        }
        CalculateScore();
        // The first call spawns wave 1 directly and leaves orderIndex at 2.
        if (orderIndex == 0)
        {
            orderIndex = 1;
            List<QuestMatchPedina> listOfFirstPedine = deckExtended.FindAll(x => x.ordataNum == orderIndex && !x.isSupport);
            SpawnOrda(listOfFirstPedine);
            orderIndex++;
        }
        else
        {
            List<QuestMatchPedina> listOfPedineInOrde = deckExtended.FindAll(x => x.ordataNum == (orderIndex - 1) && !x.isSupport);
            // While any non-support unit of the latest wave is still on the field, the next wave
            // waits, and at most one support unit of that wave is added this turn.
            if (FindPedinaInCampo(listOfPedineInOrde))
            {
                listOfPedineInOrde = deckExtended.FindAll(x => x.ordataNum == (orderIndex - 1) && x.isSupport == true);
                SpawnSingle(listOfPedineInOrde);
            }
            else if (orderIndex > numOfOndate)
            {
                if (summoner.GetPedineInCampo().Count <= 0)
                {
                    summoner.deck.RemoveAllCards();
                    endPosizionamento();
                    yield break;
                }
            }
            else
            {
                List<QuestMatchPedina> listOfOtherPedine = deckExtended.FindAll(x => x.ordataNum == orderIndex && !x.isSupport);
                SpawnOrda(listOfOtherPedine);
                orderIndex++;
            }
            // Example with 3 waves: spawning wave 2 leaves orderIndex at 3, so the shield is
            // renewed. Spawning wave 3 leaves it at 4, so no new shield is given.
            if (orderIndex <= numOfOndate && !summoner.HasShield())
            {
                summoner.GetShield();
            }
        }
        // Shows the latest spawned wave, e.g. "3/3" after the third of three.
        summoner.deck.ondateRimanenti.text = string.Format("{0}/{1} {2}", orderIndex - 1, numOfOndate, LanguageManager.Instance.GetTextValue("MATCH_ONDATA"));
        foreach (PedinaCommon pc in summoner.GetPedineInCampo())
        {
            // Each successful drag is followed by a random pause of 0.4 to 1.2 seconds.
            if (TryDrag(pc))
            {
                yield return new WaitForSeconds(Random.Range(0.4f, 1.2f));
            }
        }
        endPosizionamento();
        yield break;
    }

    public override IEnumerator UseMagicCards_CR()
    {
        if (magicCards.Keys.Count <= 0)
        {
            UnitsSpecialActions();
            yield break;
        }
        // The int overload excludes the upper bound, so there are one or two attempts.
        int randomCardsMagic = Random.Range(1, 3);
        for (int i = 1; i <= randomCardsMagic; i++)
        {
            // Picks an index from 0 to 6. Index 0 is never cast, and an element missing from the
            // budget wastes the attempt, so a call may cast nothing.
            int indexElement = Random.Range(0, 7);
            if (indexElement > 0 && magicCards.Keys.Contains(indexElement))
            {
                magicCards[indexElement]--;
                if (magicCards[indexElement] <= 0)
                {
                    magicCards.Remove(indexElement);
                }
                summoner.ParseNetworkMagicCard((Element)indexElement);
                yield return new WaitForSeconds(3f);
            }
        }
        UnitsSpecialActions();
        yield break;
    }

    /// <summary>
    /// For each entry still in the deck, places it and removes it from the deck on success. Entries
    /// already spawned are not found and are skipped; a failed placement leaves the entry in the
    /// deck.
    /// </summary>
    private void SpawnOrda(List<QuestMatchPedina> listOfPedine)
    {
        foreach (QuestMatchPedina pedina in listOfPedine)
        {
            PedinaInfo pi = summoner.deck.GetPedinaByCustomId(pedina.customId);
            if (pi != null)
            {
                if (PiazzaPedina(pi, pedina.spawnPosition))
                {
                    summoner.deck.RemovePedinaByCustomId(pi.customId);
                }
            }
        }
    }

    /// <summary>
    /// Places at most one unit: the first listed entry that is not on the field, is still in the
    /// deck, and is placed successfully.
    /// </summary>
    private void SpawnSingle(List<QuestMatchPedina> listOfPedine)
    {
        foreach (QuestMatchPedina pedina in listOfPedine)
        {
            if (!FindPedinaInCampo(pedina))
            {
                PedinaInfo pi = summoner.deck.GetPedinaByCustomId(pedina.customId);
                if (pi != null)
                {
                    if (PiazzaPedina(pi, pedina.spawnPosition))
                    {
                        summoner.deck.RemovePedinaByCustomId(pi.customId);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// True if any listed custom id matches a unit on the field; an empty list gives false.
    /// </summary>
    private bool FindPedinaInCampo(List<QuestMatchPedina> listOfPedine)
    {
        List<PedinaCommon> listOfPedineInCampo = summoner.GetPedineInCampo();
        foreach (QuestMatchPedina qmp in listOfPedine)
        {
            if(listOfPedineInCampo.Find(x => x.info.customId == qmp.customId) != null)
            {
                return true;
            }
        }
        return false;
    }

    private bool FindPedinaInCampo(QuestMatchPedina pedina)
    {
        List<PedinaCommon> listOfPedineInCampo = summoner.GetPedineInCampo();
        if (listOfPedineInCampo.Find(x => x.info.customId == pedina.customId) != null)
        {
            return true;
        }
        return false;
    }

    private void CreatePedina(PedinaInfo pedina, WayPointScript currentWP)
    {
        // Picks the prefab variant by the current LOD index. RAVEN units get a RavenIntegration
        // component and others a PedinaCommon; all are initialised on Side.RIGHT.
        GameObject pedinaGO = Instantiate(pedina.pedina[GameManager.Instance.GetLODIndex()]);
        pedinaGO.name = "Pedina_" + pedina.nome + "(Amica)";
        if(pedina.breed != Breed.RAVEN)
        {
            pedinaGO.AddComponent<PedinaCommon>();
        }
        else
        {
            pedinaGO.AddComponent<RavenIntegration>();
        }
        pedinaGO.GetComponent<PedinaCommon>().Initialization(pedina, currentWP, Side.RIGHT, null, false);
    }

    private bool PiazzaPedina(PedinaInfo pedina, Coordinate coordinate)
    {
        WayPointScript currentWP;
        // (-1, -1) means no fixed spot and lets GetBestWp choose. A fixed spot that already holds
        // a character also falls back to GetBestWp.
        if (coordinate.x == -1 && coordinate.y == -1)
        {
            currentWP = GetBestWp();
        }
        else
        {
            currentWP = BoardManager.Instance.getWP(coordinate);
            if (currentWP.checkCharacter())
            {
                currentWP = GetBestWp();
            }
        }
        // With no waypoint, nothing is created and the caller keeps the unit in the deck.
        if(currentWP == null)
        {
            return false;
        }
        CreatePedina(pedina, currentWP);
        return true; 
    }

    private Dictionary<int, int> CalculateMagicCards()
    {
        // Has seven slots, so an element value outside 0 to 6 in the list throws
        // IndexOutOfRangeException.
        int[] listOfElementCounter = new int[7];

        Dictionary<int, int> listOfMagicCardToPlay = new Dictionary<int, int>();

        List<QuestMatchPedina> listOfPedine = deckExtended;

        // Counts every entry, support units included.
        foreach (QuestMatchPedina pedina in listOfPedine)
        {
            listOfElementCounter[(int)pedina.element]++;
        }
        for (int i = 0; i < listOfElementCounter.Length; i++)
        {
            // Each count becomes the first level, going down from 6, whose MatchDeckManager
            // threshold it reaches. For example, a count at bonusLevel2 but below bonusLevel3
            // gives that element 2 casts.
            if (listOfElementCounter[i] >= MatchDeckManager.bonusLevel6)
            {
                listOfElementCounter[i] = 6;
            }
            else if (listOfElementCounter[i] >= MatchDeckManager.bonusLevel5)
            {
                listOfElementCounter[i] = 5;
            }
            else if (listOfElementCounter[i] >= MatchDeckManager.bonusLevel4)
            {
                listOfElementCounter[i] = 4;
            }
            else if (listOfElementCounter[i] >= MatchDeckManager.bonusLevel3)
            {
                listOfElementCounter[i] = 3;
            }
            else if (listOfElementCounter[i] >= MatchDeckManager.bonusLevel2)
            {
                listOfElementCounter[i] = 2;
            }
            else if (listOfElementCounter[i] >= MatchDeckManager.bonusLevel1)
            {
                listOfElementCounter[i] = 1;
            }
            else
            {
                listOfElementCounter[i] = 0;
            }

            // Elements below bonusLevel1 get no entry in the budget.
            if(listOfElementCounter[i] > 0)
            {
                listOfMagicCardToPlay[i] = listOfElementCounter[i];
            }
        }

        return listOfMagicCardToPlay;
    }
}
