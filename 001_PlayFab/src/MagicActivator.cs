/*
 * Handles mouse input on a magic card's GUI object. A press is accepted only in the
 * posizionamentoSx phase with a valid target, and it turns the card's glow red. Leaving the card
 * cancels the press and turns the glow yellow. Release either fires the special with its sound or
 * snaps the card back to the nearest grid slot. Start reads the MagicCard on the same object.
 */
using DG.Tweening;
using UnityEngine;

public class MagicActivator : MonoBehaviour
{
    public bool isActive;
    private bool popUpShown;
    private bool hooked;
    private MagicCard card;
    private Vector3 mousePos;
    private FMOD.Studio.EventInstance magicSound;
    private bool pressed = false;
    private float deltaTime = 0.5f;

    void Start()
    {
        card = GetComponent<MagicCard>();
        magicSound = FMODUnity.RuntimeManager.CreateInstance("event:/GUI/card_magic");
        magicSound.setParameterValue("Magic", (float)card.info.element);
    }

    public void OnEnable()
    {
        if (GameManager.Instance != null)
        {
            // A timeout runs the release handler, so a pending press still fires the special and
            // an idle card is snapped back to the grid.
            GameManager.Instance.endTimeout += this.OnMouseUp;
        }
    }

    public void OnDisable()
    {
        if (GameManager.Instance != null)
        {
            GameManager.Instance.endTimeout -= this.OnMouseUp;
        }
    }

    void OnDestroy()
    {
        // A card that waits in the pile was never started, so it has no sound yet.
        if (magicSound != null)
            magicSound.release();
    }

    void OnMouseDown()
    {
        if (NotificationManager.Instance.isBlocking)
            return;
        if (!SpecialCanBeUsed())
            return;
        mousePos = Input.mousePosition;
        card.Glow(Color.red);
        pressed = true;
    }

    void OnMouseDrag()
    {
    }

    void OnMouseExit()
    {
        if (pressed)
        {
            card.Glow(Color.yellow);
            pressed = false;
        }
    }

    /// <summary>
    /// No release is handled while a blocking notification is shown, so pressed stays set until a
    /// later release.
    /// </summary>
    void OnMouseUp()
    {
        if (NotificationManager.Instance.isBlocking)
            return;
        hooked = false;
        if (pressed)
        {
            pressed = false;
            card.ApplySpecial();
            magicSound.start();
            card.Glow(Color.red);
        }
        else
        {
            FindObjectOfType<GridLayout>().AddToNearest(transform);
        }
    }

    /// <summary>
    /// Returns true only in the posizionamentoSx phase when the card has a target. The phase is
    /// checked first, so in the wrong phase only the wait message shows.
    /// </summary>
    private bool SpecialCanBeUsed()
    {
        if (GameManager.Instance.faseCorrente != Fase.posizionamentoSx)
        {
            NotificationManager.Instance.ShowMessageWithAnimation(SmartLocalization.LanguageManager.Instance.GetTextValue("MATCH_FASE_WAIT_YOUR_TURN"));
        }
        else if (!card.CanUseSpecial())
        {
	        NotificationManager.Instance.ShowMessageWithAnimation(SmartLocalization.LanguageManager.Instance.GetTextValue("MATCH_NO_TARGET"));
        }else return true;
        return false;
    }
}
