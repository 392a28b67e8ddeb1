/*
 * Scripts the enemy AI for another training match. After a 1.5 second wait, turn 0 places a fire
 * Whisper at (0,7) and turn 1 places an earth Whisper at (3,7), each followed by ending placement.
 * Later turns use the base AISummoner logic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AITraining3 : AISummoner {
    public override IEnumerator DoAction()
    {
        yield return new WaitForSeconds(1.5f);
        if (GameManager.Instance.turnoCorrente == 0)
        {
            Frase1();
        }else if(GameManager.Instance.turnoCorrente == 1)
        {
            PiazzaSecondoWhisper();
        }
        else
        {
            StartCoroutine(base.DoAction());
        }
    }

    public void Frase1()
    {
        PiazzaPrimoWhisper();
    }

    public void PiazzaPrimoWhisper()
    {
        // Takes the first matching card; if none matches, nothing is placed and this method does
        // not end placement.
        foreach(CardPedina cp in deck.GetCarte())
        {
            if(cp.info.breed == Breed.WHISPER && cp.info.element == Element.FUOCO)
            {
                PiazzaPedina(cp, new Coordinate(0, 7));
                endPosizionamento();
                break;
            }
        }
    }
    public void PiazzaSecondoWhisper()
    {
        foreach (CardPedina cp in deck.GetCarte())
        {
            if (cp.info.breed == Breed.WHISPER && cp.info.element == Element.TERRA)
            {
                PiazzaPedina(cp, new Coordinate(3, 7));
                endPosizionamento();
                break;
            }
        }
    }
}
