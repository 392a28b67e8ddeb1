/*
 * Drives the enemy side of a tutorial match with scripted placements and a demonstration move.
 * nextFase hands control straight back to GameManager when the AI is inactive, and otherwise
 * starts DoAction only in the right side's placement phase. Turn 1 places a piece beside the
 * player's first piece and shows a hand model dragging it in front of that piece, then spawns a
 * second enemy. Turn 2 places three pieces in a row and shows two dialogues. Each branch of
 * DoAction leads to EndTurno, which advances GameManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class AITutorial : AISummoner {

    /// <summary>
    /// myY is set in DoAction and reused by DraggaDavantiAlNemico to move the piece along the same
    /// row; SpawnSecondEnemy later overwrites both.
    /// </summary>
    private int myY, myX;
    private GameObject tmpMano;

    public override void nextFase()
    {
        if (!activeAndEnable)
        {
            GameManager.Instance.next();
            return;
        }else
        {
            if(GameManager.Instance.faseCorrente == Fase.posizionamentoDx)
            {
                StartCoroutine(DoAction());
            }
        }
    }

    public override IEnumerator DoAction()
    {

        yield return new WaitForSeconds(1.0f);
        if(GameManager.Instance.turnoCorrente == 1)
        {
            // Picks the column next to the player's first piece: x 1 gives 2, and x 4 gives 3. The
            // left side must have a piece on the board, because [0] on an empty list throws.
            int pcX = GameManager.Instance.leftSS.GetPedineInCampo()[0].GetCurrentWP().coordinate.x;
            myX = 0;
            if (pcX < 3)
            {
                myX = pcX + 1;
            }
            else
            {
                myX = pcX - 1;
            }
            myY = 6;
            WayPointScript wp = BoardManager.Instance.getWP(new Coordinate(myX, myY));
            CardPedina pedina = GetRandomCard();

            PiazzaPedinaInWp(pedina, wp);

            // The piece just placed is read as index 0 of the summoner's pieces, which holds while
            // it is the only one.
            PedinaCommon pc = summoner.GetPedineInCampo()[0];
            BoardManager.Instance.illuminaPath(pc);
            
            // The path stays lit for two seconds before the hand demo starts.
            yield return new WaitForSeconds(2.0f);
            CreaManoCheDragga();
        }else if(GameManager.Instance.turnoCorrente == 2)
        {
            int pcX = GameManager.Instance.rightSS.GetPedineInCampo()[0].GetCurrentWP().coordinate.x;
            int spawnStart = 0;

            // Three pieces go on row 6 starting at spawnStart. A right-side piece at x 2 gives
            // columns 0 to 2, and one at x 0 or 1 gives columns 1 to 3.
            if (pcX > 1)
            {
                spawnStart = 0;
            }
            else
            {
                spawnStart = 1;
            }
            int count = 0;
            while(true)
            {
                CardPedina pedina = GetRandomCard();
                WayPointScript wp = BoardManager.Instance.getWP(new Coordinate(spawnStart, 6));

                PiazzaPedinaInWp(pedina, wp);
                spawnStart += 1;
                count++;
                if (count == 3)
                    break;
            }

            NotificationManager.Instance.ShowDialogue(SmartLocalization.LanguageManager.Instance.GetTextValue("TUTORIAL_PARTE_2_DIALOG_07"), Character.ALLEN_LAUGHING, Side.LEFT, true).AddEvent(delegate {
                Dialogo2();
            });

        }
        else
        {
            EndTurno();
        }
    }
    

    public void Dialogo2()
    {
        NotificationManager.Instance.ShowDialogue(SmartLocalization.LanguageManager.Instance.GetTextValue("TUTORIAL_PARTE_2_DIALOG_08"), Character.MARS, Side.RIGHT, true).AddEvent(delegate {
            EndTurno();
        });
    }

    public void CreaManoCheDragga()
    {
        PedinaCommon pedinaAlleata = summoner.GetPedineInCampo()[0];
        tmpMano = Instantiate(TutorialManager_2.Instance.mano);
        tmpMano.transform.SetParent(pedinaAlleata.transform);
        // The hand is parented to the allied piece, so it follows when DOMove moves the piece. The
        // negative x scale mirrors the model.
        tmpMano.transform.localPosition = new Vector3(1f, 1f, -1f);
        tmpMano.transform.localEulerAngles = new Vector3(37, 270, 310);
        tmpMano.transform.localScale = new Vector3(-0.8f, 0.8f, 0.8f);
        Invoke("DraggaDavantiAlNemico", 1);
    }

    public void DraggaDavantiAlNemico()
    {
        PedinaCommon pedinaAlleata = summoner.GetPedineInCampo()[0];
        
        myX = GameManager.Instance.leftSS.GetPedineInCampo()[0].GetCurrentWP().coordinate.x;
        WayPointScript wp = BoardManager.Instance.getWP(new Coordinate(myX, myY));
        // The piece leaves its old waypoint and is registered on the new one before the tween
        // starts. Board state therefore changes at once, while the model moves over 0.5 seconds.
        pedinaAlleata.GetCurrentWP().removeCharacter();
        pedinaAlleata.SetCurrentWP(wp);
        wp.setCharacter(pedinaAlleata);
        pedinaAlleata.transform.DOMove(wp.transform.position, 0.5f);

        BoardManager.Instance.illuminaPath(pedinaAlleata);

        // The chain continues here: DestroyHand removes the hand after 2 seconds, SpawnSecondEnemy
        // runs 1 second later, and EndTurno runs 2 seconds after that.
        StartCoroutine(DestroyHand(tmpMano));
    }

    IEnumerator DestroyHand(GameObject go)
    {
        yield return new WaitForSeconds(2);
        Destroy(go);
        BoardManager.Instance.resetColors();
        Invoke("SpawnSecondEnemy", 1);
        RuotaScript.Instance.HideRuota();

    }

    private void SpawnSecondEnemy()
    {
        int pcX = GameManager.Instance.leftSS.GetPedineInCampo()[0].GetCurrentWP().coordinate.x;
        myX = 0;
        // The second piece goes two columns from the player's first piece, on row 7: x 1 gives 3,
        // and x 3 gives 1.
        if(pcX < 2)
        {
            myX = pcX + 2;
        }else
        {
            myX = pcX - 2;
        }
        myY = 7;
        WayPointScript wp = BoardManager.Instance.getWP(new Coordinate(myX, myY));
        CardPedina pedina = GetRandomCard();

        PiazzaPedinaInWp(pedina, wp);

        PedinaCommon pc = summoner.GetPedineInCampo()[0];
        Invoke("EndTurno", 2);
    }

    public void EndTurno()
    {
        GameManager.Instance.next();
    }

    public void PiazzaPedinaInWp(CardPedina pedina, WayPointScript wp)
    {
        
        CreatePedina(pedina, wp);
    }

    /// <summary>
    /// Placements requested through the base class use GetBestWp and always report success.
    /// </summary>
    public override bool PiazzaPedina(CardPedina pedina)
    {
        WayPointScript wp = GetBestWp();
        CreatePedina(pedina, wp);
        return true;
    }

    private void CreatePedina(CardPedina card, WayPointScript currentWP)
    {
        GameObject pedinaObj = Instantiate(card.info.pedina[0]);
        pedinaObj.name = "Pedina_" + card.info.nome + "(Nemica)";

        // Ravens get RavenIntegration instead of PedinaCommon. The next lines fetch the component
        // as PedinaCommon, initialise it for the right side and link it back to the card.
        if(card.info.breed != Breed.RAVEN)
            pedinaObj.AddComponent<PedinaCommon>();
        else
            pedinaObj.AddComponent<RavenIntegration>();



        pedinaObj.GetComponent<PedinaCommon>().Initialization(card.info, currentWP, Side.RIGHT, card);
        card.pc = pedinaObj.GetComponent<PedinaCommon>();


    }
}
