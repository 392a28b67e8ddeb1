/*
 * Runs the computer-controlled right-side summoner's turn as one chain of timed coroutines.
 * nextFase starts DoAction, which first shifts units already on the board, then scores each row
 * from the units in it, then drops deck cards onto the starting tile of the best free row until
 * cards or rows run out. endPosizionamento passes control along the chain: summoner special, magic
 * cards, unit special actions, and finally GameManager.next. OnStart must run before any of this,
 * because it sets the summoner, the row scores and the tile list that these steps read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class AISummoner : MonoBehaviour
{
    internal SummonerScript summoner;
    public SlotsManager deck;
    /// <summary>
    /// One score per board row, rebuilt by CalculateScore; GetBestWp overwrites an occupied row
    /// with float.MinValue, so that row stays skipped until the next rebuild.
    /// </summary>
    public float[] rowsScore;
    /// <summary>
    /// Starting tiles for this side, read by GetBestWp with the same row index as rowsScore.
    /// </summary>
    internal List<WayPointScript> caselle;
    /// <summary>
    /// When false, nextFase skips the AI and advances the game at once.
    /// </summary>
    internal bool activeAndEnable = true;
    internal float deltaTimeTraPedine = 0.25f;

    public static AISummoner Instance;

    void Awake()
    {
        // A second instance destroys its whole GameObject and leaves the first one as Instance.
        if(Instance!=null){
            Destroy(this.gameObject);
            return;
        }
        Instance = this;
    }

    public virtual void OnStart()
    {
        caselle = new List<WayPointScript>();
        summoner = GameManager.Instance.rightSS;
        rowsScore = new float[BoardManager.Instance.righe];
        for (int i = 0; i < rowsScore.Length; i++)
            rowsScore[i] = 0;
    }

    public virtual void nextFase()
    {
        if (activeAndEnable)
        {
            // An enabled AI acts only in the right side's placement phase; in any other phase this
            // call does nothing.
            if (GameManager.Instance.faseCorrente == Fase.posizionamentoDx)
            {
                StartCoroutine(DoAction());
            }
        }
        else
            GameManager.Instance.next();
    }

    public virtual IEnumerator DoAction()
    {
        yield return new WaitForSeconds(2f);
        // Each unit on the field may be shifted first, with a random pause only after a unit
        // actually moved.
        foreach(PedinaCommon pc in summoner.GetPedineInCampo())
        {
            if (TryDrag(pc))
                yield return new WaitForSeconds(Random.Range(0.4f, 1.2f));
        }
        caselle.Clear();
        caselle = BoardManager.Instance.getStarter(summoner.side);
        // With no starting tiles nothing can be placed, so the turn goes straight to the
        // special-action chain.
        if(caselle.Count == 0)
        {
            endPosizionamento();
            yield break;
        }
        CalculateScore();
        // Places cards until the deck offers none or no free row is left; both exits go through
        // endPosizionamento, so the rest of the turn still runs.
        while (true)
        {
            CardPedina pedina = GetRandomCard();
            if (pedina == null)
            {
                endPosizionamento();
                yield break;
            }
            yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
            
            if (PiazzaPedina(pedina) == false)
            {
                endPosizionamento();
                yield break;
            }
        }
    }

    public virtual IEnumerator UseUnitSpecialActions_CR()
    {
        foreach(PedinaCommon pc in summoner.GetPedineInCampo())
        {
            // Only abilities scoring above 7 are used, with a 3 second wait after each.
            if (pc.specialAbility != null && pc.specialAbility.GetSpecialScore() > 7)
            {
                pc.SpecialAction();
                yield return new WaitForSeconds(3f);
            }
        }

        EndTurn();
    }

    public void EndTurn()
    {
        GameManager.Instance.next();
    }

    public void endPosizionamento()
    {
        StartCoroutine(SummonerSpecial_CR());
    }

    public virtual IEnumerator SummonerSpecial_CR()
    {
        if (summoner.specialReady && summoner.summonerSpecial.GetAbilityScore() > 5)
        {
            summoner.ApplySpecial();
            yield return new WaitForSeconds(3f);
        }
        UseMagicCards();
    }

    public virtual void UseMagicCards()
    {
        StartCoroutine(UseMagicCards_CR());
    }

    public virtual IEnumerator UseMagicCards_CR()
    {
        foreach (MagicCard mc in deck.GetCarteMagic())
        {
            // Integer Random.Range excludes its upper bound, so ==1 matches one of 0, 1, 2: a
            // one-in-three chance for each card scoring above 5. A cast card is removed from the
            // slot manager.
            if (mc.GetSpecialScore() > 5 && Random.Range(0,3)==1)
            {
                summoner.ParseNetworkMagicCard(mc.info.element);
                summoner.deck.slotManager.RemoveMagicCard(mc);
                yield return new WaitForSeconds(3f);
            }
         }

        UnitsSpecialActions();
    }


    public virtual void UnitsSpecialActions()
    {
        StartCoroutine(UseUnitSpecialActions_CR());
    }

    public virtual bool PiazzaPedina(CardPedina pedina)
    {
        WayPointScript currentWP = GetBestWp();
        if (currentWP == null)
            return false;
        CreatePedina(pedina,currentWP);
        return true;
    }

    public virtual bool PiazzaPedina(CardPedina pedina,Coordinate coordinate)
    {
        // Places at a given coordinate, without consulting row scores.
        WayPointScript currentWP = BoardManager.Instance.getWP(coordinate);
        if (currentWP == null)
            return false;
        CreatePedina(pedina,currentWP);
        return true;
    }

    private void CreatePedina(CardPedina card, WayPointScript currentWP)
    {
        // Picks the prefab variant for the current detail level.
        GameObject pedina = Instantiate(card.info.pedina[GameManager.Instance.GetLODIndex()]);
        pedina.name = "Pedina_" + card.info.nome + "(Amica)";
        // RAVEN units get RavenIntegration instead; the next line fetches the added component
        // through GetComponent<PedinaCommon> either way.
        if (card.info.breed != Breed.RAVEN)
            pedina.AddComponent<PedinaCommon>();
        else
            pedina.AddComponent<RavenIntegration>();
        pedina.GetComponent<PedinaCommon>().Initialization(card.info, currentWP, Side.RIGHT, card, false);
        // Links the card to the unit it spawned.
        card.pc = pedina.GetComponent<PedinaCommon>();
    }

    /// <summary>
    /// Takes the highest-scoring row; if its tile is occupied, that row is set to float.MinValue
    /// and the search repeats. Example: scores {2, 5, 5} pick row 1, since ties go to the lower
    /// index; if row 1 is taken, row 2 comes next. Returns null once no row beats float.MinValue or
    /// the row has no tile.
    /// </summary>
    public WayPointScript GetBestWp()
    {
        while (true)
        {
            int row = GetMaxScoreRow();
            if (row <= -1 || row >= caselle.Count || caselle[row] == null)
                return null;
            if (caselle[row].checkCharacter())
            {
                rowsScore[row] = float.MinValue;
                continue;
            }
            return caselle[row];
        }
    }

    public int GetMaxScoreRow()
    {
        // Starts at -1 and uses a strict >, so rows at float.MinValue never win and -1 means no
        // row is left.
        int max = -1;
        float maxValue = float.MinValue;
        for (int i = 0; i < rowsScore.Length; i++)
        {
            if (rowsScore[i] > maxValue)
            {
                max = i;
                maxValue = rowsScore[i];
            }
        }
        return max;
    }

    public CardPedina GetRandomCard()
    {
        return deck.GetDroppableCard();
    }

    /// <summary>
    /// Each own unit and each untargettable unit takes 5 off its row. Each targettable enemy adds
    /// its attack divided by the columns between it and the last column. Example: with 8 columns,
    /// an enemy at y=4 with offset 0 and attack 6 adds 6/(8-1-4)=2, so enemies nearer the end weigh
    /// more.
    /// </summary>
    public void CalculateScore()
    {
        for (int i = 0; i < BoardManager.Instance.righe; i++)
        {
            rowsScore[i] = 0;
            foreach (PedinaCommon pc in BoardManager.Instance.GetRowElements(i))
            {
                if (pc.targettable == false)
                {
                    rowsScore[i] -= 5;
                    continue;
                }

                if (pc.side == Side.RIGHT)
                {
                    rowsScore[i] -= 5;
                    continue;
                }
                float dist = pc.GetCurrentWP().coordinate.y;
                dist += pc.attackCoordinatesOffset;
                rowsScore[i] += pc.currentAttributes[PedinaAttribute.ATTACK] / (BoardManager.Instance.colonne - 1 - dist);
            }
        }
    }

    /// <summary>
    /// Collects candidate tiles along x in both directions while keeping y, then moves the unit to
    /// one of them picked at random.
    /// </summary>
    public bool TryDrag(PedinaCommon pc)
    {
        WayPointScript wpStarting = pc.GetCurrentWP();

        if (pc.currentStates.ContainsKey(State.IMMOBILIZED) || pc.currentStates.ContainsKey(State.HIBERNATE))
            return false;

        List<WayPointScript> wps = new List<WayPointScript>();
        int distance = 1;
        while (true)
        {
            WayPointScript wp = BoardManager.Instance.getWP(new Coordinate(wpStarting.coordinate.x + distance, wpStarting.coordinate.y));
            distance++;

            if (wp == null || wp.checkCharacter())
                break;

            if (BoardManager.Instance.HasAWallInFront(wp, Side.RIGHT))
                continue;

            wps.Add(wp);
        }

        distance = 1;

        // Negative direction: the scan stops only at the edge or at an enemy, so tiles holding own
        // units are still added.
        while (true)
        {
            WayPointScript wp = BoardManager.Instance.getWP(new Coordinate(wpStarting.coordinate.x - distance, wpStarting.coordinate.y));
            distance++;

            if (wp == null || (wp.checkCharacter() && wp.getCharacter().side != pc.side))
                break;

            if (BoardManager.Instance.HasAWallInFront(wp, Side.RIGHT))
                continue;

            wps.Add(wp);
        }

        if (wps.Count > 0)
        {
            WayPointScript wp1 = wps[Random.Range(0, wps.Count)];
            // The random pick can be an occupied tile, in which case nothing moves and false is
            // returned.
            if (wp1.checkCharacter() || pc == null)
                return false;
            // The old tile is cleared before the new one is claimed, so the unit is registered on
            // one tile.
            pc.GetCurrentWP().removeCharacter();
            pc.SetCurrentWP(wp1);
            wp1.setCharacter(pc);

            pc.transform.DOMove(wp1.transform.position, 0.2f);
            BoardManager.Instance.resetColors();

            return true;
        }
        return false;
    }
}
