/*
 * Scripts the enemy AI for a training match. Its first two turns play fixed moves, and later turns
 * fall back to the base AISummoner behaviour. On turn 0 it places a fire Dark Elf at (2,7), then
 * one second later a Goblin at (3,7), and ends the turn. On turn 1 it plays a fire magic card and
 * pauses the game for a dialogue. Update watches the game state every frame and shows one-off
 * tutorial dialogues.
 */
using System.Collections;
using UnityEngine;

public class AITraining1 : AISummoner
{
    /// <summary>
    /// Set once the matching dialogue has been triggered, so Update, which runs every frame, starts
    /// it only once.
    /// </summary>
    private bool frase_1, frase_5, frase_SS;
    public override IEnumerator DoAction()
    {
        yield return new WaitForSeconds(1.5f);
        if (GameManager.Instance.turnoCorrente == 0)
        {
            Frase3();
            Debug.Log(1);
        }
        else if (GameManager.Instance.turnoCorrente == 1)
        {
           Debug.Log(4);
            Fase5();
        }
        else
        {
            StartCoroutine(base.DoAction());
        }
    }

    public void Frase3()
    {
        PiazzaDarkElf();
    }

    public void PiazzaDarkElf()
    {
        foreach (CardPedina cp in deck.GetCartePedina())
        {
            if (cp.info.breed == Breed.DARKELF && cp.info.element == Element.FUOCO)
            {
                PiazzaPedina(cp, new Coordinate(2, 7));
                // Invoke finds Frase4 by name one second later, so renaming that method breaks the
                // chain. The break places only the first matching card.
                Invoke("Frase4", 1);
                break;
            }
        }
    }

    public void Frase4()
    {
        Debug.Log(2);
        PiazzaGoblin();
    }

    public void PiazzaGoblin()
    {
        Debug.Log(3);
        foreach (CardPedina cp in deck.GetCartePedina())
        {
            if (cp.info.breed == Breed.GOBLIN)
            {
                PiazzaPedina(cp, new Coordinate(3, 7));
                // Ending the turn here is what completes turn 0; if the deck holds no Goblin, this
                // method neither places a piece nor ends the turn.
                EndTurn();
                break;
            }
        }
    }

    public void Fase5()
    {
        Debug.Log(5);
        foreach (MagicCard mc in deck.GetCarteMagic())
        {
            if (mc.info.element == Element.FUOCO)
            {
                summoner.ParseNetworkMagicCard(mc.info.element);
                summoner.deck.slotManager.RemoveMagicCard(mc);
                Invoke("Fase6", 1.3f);
                break;
            }
        }
    }

    public void Fase6()
    {
        NotificationManager.Instance.ShowDialogue(SmartLocalization.LanguageManager.Instance.GetTextValue("TUTORIAL_PARTE_3_DIALOG_09"), Character.ALLEN_TALKING, Side.LEFT, true, false).AddEvent(delegate {
            endPosizionamento();
            Time.timeScale = 1;
        });
        // timeScale 0 freezes scaled time while the dialogue is open. The callback added with
        // AddEvent ends placement and restores timeScale 1, so play resumes only through that
        // callback.
        Time.timeScale = 0;
    }

    private void Update()
    {
        // Fires once, in the left side's placement phase of turn 0, as soon as that side has a
        // piece on the board. The countdown stays stopped until the dialogue callback resumes it.
        if (!frase_1 && GameManager.Instance.turnoCorrente == 0 && GameManager.Instance.faseCorrente == Fase.posizionamentoSx && GameManager.Instance.leftSS.GetPedineInCampo().Count > 0)
        {
            frase_1 = true;
            GameManager.Instance.StopCountdown();

            NotificationManager.Instance.ShowDialogue(SmartLocalization.LanguageManager.Instance.GetTextValue("TRAINING_1"), Character.ALLEN_TALKING, Side.RIGHT, true, false).AddEvent(delegate {
                GameManager.Instance.ResumeCountdown();
            });

        }

        if(!frase_SS && GameManager.Instance.leftSS.specialReady)
        {
            frase_SS = true;

            // The special-ready dialogue is delayed half a second; the flag is set first so later
            // frames do not queue it again.
            Invoke("Frase7", 0.5f);
        }
    }

    public void Frase7()
    {
        NotificationManager.Instance.ShowDialogue(SmartLocalization.LanguageManager.Instance.GetTextValue("TUTORIAL_PARTE_3_DIALOG_10"), Character.ALLEN_TALKING, Side.LEFT, true, false);
    }
}
