/*
 * Unit card that stays unlinked until AssignSpecial ties it to its piece on the board. Before
 * that, its glow shows whether it can be afforded and placed. Afterwards the glow follows special
 * availability, and UpdateSpecialCoolDown drives the cooldown loader and enables the activator.
 * RemoveCard plays the death animation and destroys the card after 0.5 s, freeing its slot.
 */
using UnityEngine;
using DG.Tweening;

public class CardUnit : Card
{

    public PedinaInfo info;
    public PedinaCommon pc;
    FMOD.Studio.EventInstance enterSound;
    bool colored;

    /// <summary>
    /// True once AssignSpecial has stored the piece; cards without a GUI never set pc here.
    /// </summary>
    public bool onBoard
    {
        get { return this.pc != null; }
    }
    // Use this for initialization
    void Awake()
    {
        this.enterSound = FMODUnity.RuntimeManager.CreateInstance("event:/GUI/card_in");
        this.enterSound.setParameterValue("Special", 0f);
    }

    void OnEnable()
    {

        if (onGUI)
        {
            this.enterSound.start();
        }
    }
    void Start()
    {

    }

    public override void Initialize(PedinaInfo pi, SummonerScript ss, bool onGUI)
    {
        info = pi;
        this.summoner = ss;
        this.onGUI = onGUI;
        // GUI cards get the positioning component for dragging, plus a collider and kinematic
        // rigidbody so they receive mouse events.
        if (onGUI)
        {
            cardGUI = Instantiate(cardPrefab);
            cardGUI.Initialize(pi);
            cardGUI.transform.SetParent(this.transform);
            this.transform.localScale = GameManager.Instance.cardScale;
            this.gameObject.AddComponent<CardUnit_Positioning>();
            BoxCollider bc = this.gameObject.AddComponent<BoxCollider>();
            bc.size = Vector3.one * 0.2f;
            Rigidbody rb = this.gameObject.AddComponent<Rigidbody>();
            rb.isKinematic = true;

        }

    }



    /// <summary>
    /// Adds the CardUnit_Activator that UpdateSpecialCoolDown and RemoveCard later look up, so this
    /// must run before them.
    /// </summary>
    public override void AssignSpecial(PedinaCommon pc)
    {
        if (!onGUI)
        {
            return;
        }
        cardGUI.SpecialAssigned();
        this.pc = pc;

        this.cardGUI.myAnimator.SetTrigger("Dropped");
        this.gameObject.AddComponent<CardUnit_Activator>();
        this.cardGUI.SetSTAvatar(info.avatarST.texture, info.avatarST.textureRectOffset, info);
        GlowOff();
    }

    public override void Checks()
    {
        if (!onGUI)
        {
            return;
        }
        CanDropGlowCheck();
        SpecialActionAvailableGlowCheck();
    }

    public override void UpdateSpecialCoolDown()
    {
        if (!onGUI || !this.gameObject.activeSelf)
        {
            return;
        }
        if (this.pc == null || this.pc.specialAbility == null)
        {
            return;
        }
        // Below 1 the loader shows the remaining fraction and the activator is disabled. At 1 or
        // more the Special trigger is set and the activator enabled. If the animator isn't
        // initialized, a retry is scheduled in 0.2 s while the trigger is still set now.
        if (this.pc.specialAbility.MissingTime() < 1f)
        {
            this.cardGUI.UpdateLoader(this.pc.specialAbility.MissingTime());
            this.GetComponent< CardUnit_Activator>().isActive = false;
        }
        else
        {
            if (!this.cardGUI.myAnimator.isInitialized)
            {
                Invoke("UpdateSpecialCoolDown", 0.2f);
            }
            this.cardGUI.myAnimator.SetTrigger( "Special");
            this.GetComponent< CardUnit_Activator>().isActive = true;
        }
    }

    public void ShowLevel()
    {
        this.cardGUI.ShowLevel();
    }

    public void HideLevel()
    {
        this.cardGUI.HideLevel();

    }

    public override void CanDropGlowCheck()
    {
        // A placed card returns at once; from then on its glow is set by
        // SpecialActionAvailableGlowCheck.
        if (!onGUI || this.pc != null)
        {
            return;
        }
        // Mana equal to the cost is enough; for example, 3 mana and a cost of 3 passes.
        if (summoner.GetMana() >= (info.manaCost)
            && GameManager.Instance.faseCorrente == Fase.posizionamentoSx
            && this.pc == null
            && (GameManager.Instance.dragging == this.transform || GameManager.Instance.dragging == null))
        {
            this.cardGUI.TurnOnGlow(Color.green);
            this.cardGUI.Colored();


        }
        else
        {
            this.cardGUI.TurnOffGlow();
            this.cardGUI.BlackAndWhite();


        }
    }

    public override void PedinaInActionGlow(bool on)
    {
        if (!onGUI)
        {
            return;
        }
        if (on)
        {
            this.cardGUI.TurnOnGlow(Color.yellow);

        }
        else
        {
            this.cardGUI.TurnOffGlow();

        }
    }
    public override void SpecialActionAvailableGlowCheck()
    {
        if (!onGUI)
        {
            return;
        }
        if (this.pc == null)
        {
            return;
        }

        if (this.pc.IsSpecialActionAvailable() && (GameManager.Instance.dragging == null || GameManager.Instance.dragging == this.transform))
        {
            // The colored flag keeps an already green card from restarting its glow on every
            // check.
            if (!this.colored)
            {
                this.colored = true;
                this.cardGUI.TurnOnGlow(Color.green);
                this.cardGUI.Colored();
            }

        }
        else
        {
            this.colored = false;
            this.cardGUI.TurnOffGlow();
            this.cardGUI.BlackAndWhite();

        }
    }

    public override void Glow(Color color)
    {
        if (!onGUI)
        {
            return;
        }
        cardGUI.TurnOnGlow(color);
    }

    public override void GlowOff()
    {
        if (!onGUI)
        {
            return;
        }
        cardGUI.TurnOffGlow();
    }

    public override void SpecialUsed()
    {
        if (!onGUI)
        {
            return;
        }
        // The pending Special trigger is reset first so it can't fire after SpecialUsed; the
        // loader drops to 0.
        this.cardGUI.myAnimator.ResetTrigger("Special");
        this.cardGUI.myAnimator.SetTrigger("SpecialUsed");
        this.cardGUI.UpdateLoader(0);
    }

    public void SpecialAction()
    {
        this.animationInAction = true;
        // Same overlapping tweens as the magic card, but the grow peaks at 1.2. Then
        // animationInAction is cleared, the grid re-sorted and the card's scale restored.
        this.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.3f).SetDelay(0.6f).OnComplete( ()=>
            {
				this.animationInAction = false;
                this.slotManager.grid.Sort();
				this.transform.localScale = GameManager.Instance.cardScale;
        });
       this.transform.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 0.2f).SetDelay(0.3f).OnComplete( ()=>
            {
                GameObject explosion = Instantiate(ParticlesManager.Instance.cardExplosion, transform.position, Quaternion.identity);
            });
        this.transform.DOLocalMove(CameraRatio.magicCardActivationPosition, 0.3f);
    }
    public void PrepareForSpecial()
    {
        this.Glow(Color.red);
    }

    public override void RemoveCard()
    {
        // The delayed destroy is scheduled before the GUI check, so non-GUI cards are removed too.
        // GUI cards lose their activator and collider at once so they take no more input.
        Invoke("DestroyMySelf", 0.5f);
		if (!onGUI)
        {
            return;
        }
        this.cardGUI.myAnimator.SetTrigger("Die");
        Destroy(this.GetComponent<CardUnit_Activator>());
        Destroy(this.GetComponent<BoxCollider>());
    }

    public override void DestroyMySelf()
    {
        // slotManager isn't null-checked here, so it must be assigned before the card is
        // destroyed.
        this.slotManager.FreeSlot(this);
        Destroy(this.gameObject);
    }
}
