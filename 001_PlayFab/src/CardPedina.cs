/*
 * A unit card in the player's hand. For GUI cards, Initialize spawns a CardAtom face, adds
 * CardPositioning for dragging, and adds a collider and rigidbody so the mouse can pick the card.
 * Once the unit is placed, AssignSpecial links its board piece, and from then on onBoard is true.
 * Update runs two glow rules every frame: green when the card can be played, yellow when its
 * special is ready. Non-GUI cards skip nearly all visual work. RemoveCard plays the die animation,
 * then frees the slot and destroys the card.
 */
using UnityEngine;
using DG.Tweening;

public class CardPedina : Card 
{
    public PedinaInfo info;
    public PedinaCommon pc;

    FMOD.Studio.EventInstance enterSound;

    public bool onBoard
    {
        get
        {
            // pc is only set by AssignSpecial, so a card counts as on the board from that call
            // onward.
            return pc != null;
        }
    }
    private void Awake()
    {
        enterSound = FMODUnity.RuntimeManager.CreateInstance("event:/GUI/card_in");
        enterSound.setParameterValue("Special", 0);
    }

    void OnEnable()
    {
        // The sound plays only for GUI cards, each time the object is enabled.
        if (onGUI)
        {
            enterSound.start();
        }
    }

    void OnDestroy()
    {
        // Releases the FMOD instance together with the card.
        enterSound.release();
    }

    public override void Initialize(PedinaInfo pi, SummonerScript ss,bool onGUI)
    {
        info = pi;
        summoner = ss;
        this.onGUI = onGUI;
        if (onGUI)
        {
            cardGUI = Instantiate(cardPrefab);
            cardGUI.Initialize(pi);
            cardGUI.transform.SetParent(transform);
            transform.localScale = GameManager.Instance.cardScale;
            gameObject.AddComponent<CardPositioning>();
            // A 0.2-unit box, scaled by cardScale, gives OnMouseDown something to hit. Kinematic
            // keeps physics from moving the card.
            gameObject.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
            gameObject.AddComponent<Rigidbody>().isKinematic = true;
        }
    }

    public override void AssignSpecial(PedinaCommon pc)
    {
        if (!onGUI)
            return;

        this.pc = pc;
        cardGUI.myAnimator.SetTrigger("Dropped");
        gameObject.AddComponent<CardSpecial>();
        GlowOff();
    }

    void Update()
    {
        if (!onGUI)
            return;

        // Only one of these checks acts at a time. CanDropGlowCheck returns once pc is set, and
        // SpecialActionAvailableGlowCheck returns until it is.
        CanDropGlowCheck();
        SpecialActionAvailableGlowCheck();
    }

    public override void UpdateSpecialCoolDown()
    {
        if (!onGUI || !gameObject.activeSelf)
            return;

        // A MissingTime below 1 is treated as cooldown progress: the loader shows it and the
        // special is disabled. At 1 or more the special is enabled and the "Special" trigger
        // fires. If the animator is not initialized yet, the method also schedules itself again
        // after 0.2 s.
        if (pc.specialAbility.MissingTime() < 1)
        {
            cardGUI.UpdateLoader(pc.specialAbility.MissingTime());
            GetComponent<CardSpecial>().isActive = false;
        }
        else
        {
            if (!cardGUI.myAnimator.isInitialized)
            {
                Invoke("UpdateSpecialCoolDown", 0.2f);
            }
            cardGUI.myAnimator.SetTrigger("Special");
            GetComponent<CardSpecial>().isActive = true;
        }

    }

    public void ShowLevel()
    {
        cardGUI.ShowLevel();
    }

    public void HideLevel()
    {
        cardGUI.HideLevel();
    }

    /// <summary>
    /// mette un glow quando la carta può essere giocata
    /// </summary>
    public override void CanDropGlowCheck()
    {
        if (!onGUI || pc != null)
            return;
        // Green and coloured only when mana covers the cost, the phase is posizionamentoSx, and no
        // other card is being dragged. For example, mana 3 against a cost of 4 gives the grey
        // look.
        if (summoner.GetMana() >= info.manaCost && GameManager.Instance.faseCorrente == Fase.posizionamentoSx && pc == null)
        {
            if (GameManager.Instance.dragging == transform || GameManager.Instance.dragging == null)
            {
                cardGUI.TurnOnGlow(Color.green);
                cardGUI.Colored();
                return;
            }
        }
        cardGUI.TurnOffGlow();
        cardGUI.BlackAndWhite();
    }

    public override void PedinaInActionGlow(bool on)
    {
        if (!onGUI) return;
        if (on)
        {
            cardGUI.TurnOnGlow(Color.red);
        }
        else
        {
            cardGUI.TurnOffGlow();
        }
    }

    /// <summary>
    /// Illumina in giallo la carta quando l'azione speciale è disponibile
    /// </summary>
    public override void SpecialActionAvailableGlowCheck()
    {
        if (!onGUI || pc == null)
            return;

        // The colored flag makes the yellow turn-on run once per availability period instead of
        // restarting the tween every frame.
        if (pc.IsSpecialActionAvailable() && GameManager.Instance.dragging == null)
        {
            if (!colored)
            {
                colored = true;
                cardGUI.TurnOnGlow(Color.yellow);
                cardGUI.Colored();
            }

        }
        else
        {
            colored = false;
            cardGUI.TurnOffGlow();
            cardGUI.BlackAndWhite();
        }
    }

    bool colored;


    public override void Glow(Color color)
    {
        if (!onGUI)
            return;

        cardGUI.TurnOnGlow(color);
    }

    public override void GlowOff()
    {
        if (!onGUI)
            return;

        cardGUI.TurnOffGlow();
    }

    public override void SpecialUsed()
    {
        if (!onGUI)
            return;

        // Resetting "Special" keeps a queued trigger from firing after "SpecialUsed". The loader
        // drops back to empty.
        cardGUI.myAnimator.ResetTrigger("Special");
        cardGUI.myAnimator.SetTrigger("SpecialUsed");
        cardGUI.UpdateLoader(0);
    }


    public void SpecialAction()
    {
        // Timeline: move to magicCardActivationPosition over 0–0.3 s, shrink to 0.7 over 0.3–0.5 s
        // and spawn the explosion, then grow to 1.2 over 0.6–0.9 s. At the end the flag clears,
        // the grid re-sorts and the scale returns to cardScale.
        animationInAction = true;

        transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.3f).SetDelay(0.6f).OnComplete(delegate()
        {
            animationInAction = false;
            slotManager.grid.Sort();
            transform.localScale = GameManager.Instance.cardScale;
        });

        transform.DOScale(new Vector3(.7f, .7f, .7f), 0.2f).SetDelay(0.3f).OnComplete(delegate ()
        {
            GameObject o = Instantiate(ParticlesManager.Instance.cardExplosion, transform.position, Quaternion.identity) as GameObject;
        });

        transform.DOMove(CameraRatio.magicCardActivationPosition,0.3f);

    }

    public void PrepareForSpecial()
    {
        Glow(Color.red);
    }

    public override void RemoveCard()
    {
        // Scheduled before the onGUI check, so non-GUI cards are also destroyed and their slot
        // freed. GUI cards also lose CardSpecial and their collider, so they can no longer be
        // clicked while dying.
        Invoke("DestroyMySelf", 0.5f);
        if (!onGUI) return;
        cardGUI.myAnimator.SetTrigger("Die");
        Destroy(GetComponent<CardSpecial>());
        Destroy(GetComponent<BoxCollider>());
    }

    public override void DestroyMySelf()
    {
        // The slot is freed before the object is destroyed.
        slotManager.FreeSlot(this);
        Destroy(gameObject);
    }
}
