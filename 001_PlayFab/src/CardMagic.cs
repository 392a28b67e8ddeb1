/*
 * Magic card that instantiates its own copy of the element's special ability and, on GUI cards,
 * builds the visible card and input components. ApplySpecial sends the card to the server in
 * online mode or queues it locally. ExecuteSpecialAction then plays the attack effect, whose HIT
 * event applies the ability and whose END event advances the queue. The card is then destroyed and
 * a replacement is drawn.
 */
using UnityEngine;
using DG.Tweening;
using SmartLocalization;
using FMODUnity;

public class CardMagic : Card
{


	private int level;
	public MagicInfo info;
	private ElementSpecial special;
	FMOD.Studio.EventInstance enterSound;
	FMOD.Studio.EventInstance specialSound;
	/// <summary>
	/// Remembers that the green glow is already on, so repeated checks don't restart it.
	/// </summary>
	bool colored;
	private void Awake()
	{
		this.enterSound = FMODUnity.RuntimeManager.CreateInstance("event:/GUI/card_in");
		this.enterSound.setParameterValue("Special", 1f);
	}
	public override void Initialize(SummonerScript ss, Element el, int level, bool onGui)
	{
		this.level = level;
		info = CardUtil.MagicCardInfo(el);
		onGUI = onGui;
		// Each card clones the ability prefab and initializes it with its summoner, so every magic
		// card owns its own special.
		special = Instantiate(info.ability);
		special.transform.SetParent(ss.transform);
		special.Initialize(ss);
		specialSound = RuntimeManager.CreateInstance("event:/GUI/card_magic");
		specialSound.setParameterValue("Magic", (float)info.element);

		summoner = ss;
		// Only GUI cards get the activator plus a box collider and kinematic rigidbody, which
		// Unity's mouse events and the activator's raycasts rely on.
		if (onGUI)
		{


			cardGUI = Instantiate(cardPrefab);
			cardGUI.Initialize(info, level);
			cardGUI.transform.SetParent(this.transform);
			this.transform.localScale = GameManager.Instance.cardScale;
			this.gameObject.AddComponent<CardMagic_Activator>();
			BoxCollider bc = this.gameObject.AddComponent<BoxCollider>();
			bc.size = Vector3.one * 0.2f;
			Rigidbody rb = this.gameObject.AddComponent<Rigidbody>();
			rb.isKinematic = true;

		}

	}

	void OnEnable()
	{

		if (onGUI)
		{
			this.enterSound.start();
		}
	}

	public void ApplySpecial()
	{
		if (GameManager.Instance.onlineMode)
		{
			GameManager.Instance.SendMagicSpecialViaServer(this);
		}
		else
		{
			GameManager.Instance.PutInQueue(this.gameObject);
		}
		// The magic sound plays in both modes, before the effect itself runs.
		this.specialSound.start();

	}

	public void ExecuteSpecialAction()
	{


		this.animationInAction = true;
		AttackEffect attackEffect = EffectManager.instance.PlayAttack(this.gameObject, "SPECIAL");
				// START does nothing; HIT applies the ability; END frees the queue for the next
				// item and destroys this card.
				attackEffect.SetInput(EffectDefinition.INPUT_NAME.SOURCE_GAMEOBJECT, this.gameObject).ListenEvent("START", delegate()
				{
					this.StartSpecial();
				}).ListenEvent("HIT", delegate()
				{
					this.HitSpecial();
				}).ListenEvent("END", delegate()
				{
					this.EndSpecial();
				});
		
		// These tweens overlap: the shrink to 0.7 runs from 0.3 s to 0.5 s and spawns the
		// explosion, then the grow to 1.5 runs from 0.6 s to 0.9 s.
		this.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.3f).SetDelay(0.6f).OnComplete(delegate()
		{
			this.animationInAction = true;
		});
		this.transform.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 0.2f).SetDelay(0.3f).OnComplete(delegate()
		{
			
			Instantiate(ParticlesManager.Instance.cardExplosion, base.transform.position, Quaternion.identity);
		});
		this.transform.DOLocalMove(CameraRatio.magicCardActivationPosition, 0.3f, false);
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

	public void EndSpecial()
	{
		GameManager.Instance.ExecuteNewInQueue(this.gameObject);
		DestroyMySelf();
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

	public bool CanUseSpecial()
	{
		return special.CanApplySpecial();
	}

	public override void Checks()
	{
		if (!onGUI)
		{
			return;
		}
		CanDropGlowCheck();
	}

	public override void CanDropGlowCheck()
	{
		if (!onGUI)
		{
			return;
		}
		// Green glow needs a valid target, the left side's placement phase, and no other card
		// being dragged.
		if (special.CanApplySpecial()
			&& GameManager.Instance.faseCorrente == Fase.posizionamentoSx
			&& (GameManager.Instance.dragging == null || GameManager.Instance.dragging == this.transform))
		{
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


	public override void DestroyMySelf()
	{

		if (slotManager != null)
		{
			slotManager.FreeSlot(this);
		}
		// The slot is freed and a random card drawn before the GameObject is destroyed.
		summoner.deck.EstraiACaso();
		Destroy(gameObject);
	}
}
