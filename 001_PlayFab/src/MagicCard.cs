/*
 * Card for a magic element. Initialize looks up the element's info and instantiates its ability
 * under the summoner. For GUI cards it also adds the visuals, a MagicActivator, a collider and a
 * kinematic rigidbody. ApplySpecial sends the card to the server or queues it, and
 * ExecuteSpecialAction plays the "SPECIAL" effect. HIT applies the ability, and END starts the
 * next queued item, then frees the slot, draws a deck card and destroys this one.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class MagicCard : Card {
	
	private int level;
	public MagicInfo info;
	ElementSpecial special;
	private FMOD.Studio.EventInstance enterSound;
    private FMOD.Studio.EventInstance specialSound;
    private bool colored;


	void Awake()
	{
		// Created in Awake so the sound exists before the first OnEnable starts it.
		enterSound = FMODUnity.RuntimeManager.CreateInstance("event:/GUI/card_in");
		enterSound.setParameterValue("Special", 1f);
	}

	public override void Initialize(SummonerScript ss, Element el, int level, bool onGui)
	{
		this.level = level;
		this.info = CardUtil.MagicCardInfo(el);
		onGUI = onGui;

	    // Each card owns its own copy of the ability, parented to the summoner, and that copy is
	    // not destroyed here.
	    special = Instantiate(info.ability);
        special.transform.SetParent(ss.transform);
	    special.Initialize(ss);
		specialSound = FMODUnity.RuntimeManager.CreateInstance("event:/GUI/card_magic");
		specialSound.setParameterValue("Magic", (float)info.element);

        summoner = ss;
        if (onGUI)
		{
            cardGUI = Instantiate(cardPrefab);
			cardGUI.Initialize(info, level);
            cardGUI.transform.SetParent(transform);
            transform.localScale = GameManager.Instance.cardScale;
			gameObject.AddComponent<MagicActivator>();
			// The collider lets the MagicActivator receive Unity's mouse events for this object.
			gameObject.AddComponent<BoxCollider>().size = Vector3.one * 0.2f;
			gameObject.AddComponent<Rigidbody>().isKinematic = true;
        }
    }

	void OnEnable()
	{
		if (onGUI)
		{
			enterSound.start();
		}
	}

	void OnDestroy()
	{
		enterSound.release();
		specialSound.release();
	}
	
	public void ApplySpecial()
	{
		if (GameManager.Instance.onlineMode)
		{
			GameManager.Instance.SendMagicSpecialViaServer(this);
		}
		else
		{
            GameManager.Instance.PutInQueue(gameObject);
        }
		// The special sound starts in both online and offline mode.
		specialSound.start();
	}

	public void ExecuteSpecialAction()
	{
		animationInAction = true;


		AttackEffect abilityEffect = EffectManager.instance.PlayAttack(gameObject, "SPECIAL");
		abilityEffect.SetInput(EffectDefinition.INPUT_NAME.SOURCE_GAMEOBJECT, gameObject)
			.ListenEvent("START", () => { StartSpecial(); })
			.ListenEvent("HIT", () => { HitSpecial(); })
			.ListenEvent("END", () => { EndSpecial(); })
			;
        // The card moves to the activation point over 0.3s. It shrinks to 0.7 from 0.3s to 0.5s,
        // with the explosion spawned at 0.5s. It then grows to 1.5 from 0.6s to 0.9s.
        transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.3f)
	        .SetDelay(0.6f)
            .OnComplete(() =>
            {
                animationInAction = true;
            });
        transform.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 0.2f)
            .SetDelay(0.3f)
	        .OnComplete(() =>
	        {
		        Instantiate(ParticlesManager.Instance.cardExplosion, transform.position,
			        Quaternion.identity);
	        });
        transform.DOMove(CameraRatio.magicCardActivationPosition, 0.3f);
	}
	

	public int GetSpecialScore()
	{
		return special.GetSpecialScore();
	}

	public void StartSpecial()
	{


    }

	public void HitSpecial()
	{
		special.ApplyAbility();
	}

	public void EndSpecial() {
		GameManager.Instance.ExecuteNewInQueue(gameObject);
		DestroyMySelf();
	}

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
        cardGUI.TurnOffGlow(0.3f);
    }


    public bool CanUseSpecial()
    {
        return special.CanApplySpecial();
    }

	void Update()
	{
		if (summoner.side == Side.LEFT)
		{
			CanDropGlowCheck();
		}
	}

    public override void CanDropGlowCheck()
    {
        if (!onGUI)
            return;
        // The glow turns on only when colored flips from false to true. The off branch reruns
        // every frame while the special can't be used.
        if (special.CanApplySpecial() && GameManager.Instance.faseCorrente == Fase.posizionamentoSx && GameManager.Instance.dragging == null)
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
            cardGUI.TurnOffGlow(0.3f);
            cardGUI.BlackAndWhite();
        }
    }

	public override void DestroyMySelf()
	{
		if (slotManager != null)
		{
			slotManager.FreeSlot(this);
		}

		// The card's removal draws a replacement from the summoner's deck.
		summoner.deck.EstraiACaso();
		Destroy(gameObject);
	}
}
