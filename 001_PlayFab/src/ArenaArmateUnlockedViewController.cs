/*
 * Shows a popup for a newly unlocked unit. SetPopup fills in the bonus stats and the summoner
 * level and XP, then StartAnimation pops the rarity stars and fades in the text group, whose
 * OnStart spawns the 3D model through SpawnPedina. Every tween carries the id
 * "PopupEvolveAnimation", so CleanPopup rewinds them and CancelAnimations completes them as one
 * set. animationInProgress is set when the animation starts and cleared by the fade's OnComplete
 * or by CleanPopup. CloseButtonPressed reads that flag to choose between skipping to the end and
 * removing the model, the staff and the popup.
 */
using System;
using DG.Tweening;
using FMODUnity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ArenaArmateUnlockedViewController : MonoBehaviour {

	private PedinaInfo pedinaToEvolve;
	/// <summary>
	/// Spawned by SpawnPedina and destroyed only when the popup is closed after the animation has
	/// finished.
	/// </summary>
	private GameObject pedina3d;
	/// <summary>
	/// Only created for RAVEN units and destroyed together with pedina3d on close.
	/// </summary>
	private GameObject staff;
	public GameObject ravenStuffPrefab;


	public Image bgPopup;
    public TextMeshProUGUI characterName;
    public TextMeshProUGUI attackValue;
    public TextMeshProUGUI defenceValue;
    public Image imageSummoner;
    public TextMeshProUGUI levelSummoner;
    public Image summonerBarXp;
    public TextMeshProUGUI summonerXpValue;
	public GameObject[] starsRarity;
	public CanvasGroup gruppoOggetti;
	public GameObject particles;

	private bool animationInProgress;

	private FMOD.Studio.EventInstance gainSound;
	private FMOD.Studio.EventInstance evolveSound;
	private FMOD.Studio.EventInstance entrance;

	/// <summary>
	/// The FMOD instances are created once here and reused by every SetPopup call.
	/// </summary>
	private void Awake()
	{
		gainSound = FMODUnity.RuntimeManager.CreateInstance ("event:/GUI/exp_gain");
		evolveSound = FMODUnity.RuntimeManager.CreateInstance ("event:/GUI/jingle_evolve");
		entrance = FMODUnity.RuntimeManager.CreateInstance("event:/Generic/unit_entrance");
	}

	public void CleanPopup()
	{
        //Pulisci/Resetta la pedina
        
        pedinaToEvolve = null;

        // Going to position 0 rewinds any tweens with this id left over from an earlier showing,
        // so the stars and the name start from their initial state.
        DOTween.Goto("PopupEvolveAnimation", 0);

        particles.SetActive (false);

        animationInProgress = false;
    }

	void OnEnable()
	{
    }

	public void SetPopup(PedinaInfo pedina)
	{
        // Runs before the new unit is stored, because CleanPopup sets pedinaToEvolve to null.
        CleanPopup();
		pedinaToEvolve = pedina;

        characterName.text = SmartLocalization.LanguageManager.Instance.GetTextValue("ARENA_NEW");
		gruppoOggetti.alpha = 0;

		// Both values come from the evolutions entry indexed by the current level and get a
		// leading plus, so 12 shows as "+12".
		attackValue.text = String.Format("+{0}",pedinaToEvolve.evolutions[pedinaToEvolve.level].newAttackValue.ToString());
		defenceValue.text = String.Format("+{0}",pedinaToEvolve.evolutions[pedinaToEvolve.level].newDefenseValue.ToString());

		imageSummoner.sprite = DeckManager.Instance.GetSelectedSummoner().avatarSmall;
		levelSummoner.text = DeckManager.Instance.summonerLevel.ToString ();
        
        foreach (var t in starsRarity)
        {
            t.SetActive(false);
        }

		if (DeckManager.Instance.MaxSummonerLevelHarned ()){
            summonerBarXp.fillAmount = 1;
            summonerXpValue.text = SmartLocalization.LanguageManager.Instance.GetTextValue("HOME_POPUP_SUMMONER_MAXLEVEL");
		}
		else{
			float lvlGap = DeckManager.Instance.GetSummonerLevelGap(DeckManager.Instance.summonerLevel);
            float currXP = DeckManager.Instance.GetCurrentSummonerXPBasedOnLevel();

			// The fill is the fraction of the current level's gap that has been earned: 150 XP of
			// a 300 gap gives 0.5 and the label "... 150 / 300".
			summonerBarXp.fillAmount =  currXP / lvlGap;
			summonerXpValue.text = String.Format("{0} {1} / {2}", SmartLocalization.LanguageManager.Instance.GetTextValue("HOME_POPUP_SUMMONER_XP"), currXP, lvlGap);
		}

        StartAnimation();
    }

	void CompleteAllAnimations(){ 
		// Repeats every 0.05 s until a tick finds animationInProgress false, so tweens added later
		// under the same id are also completed.
		InvokeRepeating ("CancelAnimations", 0f, 0.05f);
	}

	void CancelAnimations(){ 
		// The stop check runs before Complete, so the last tick still completes the tweens once
		// more.
		if (!animationInProgress)
			CancelInvoke ("CancelAnimations");
		
		// Passing true for withCallbacks lets the fade's OnComplete run and clear
		// animationInProgress.
		DOTween.Complete("PopupEvolveAnimation", true);
	}

	void StartAnimation(){ 
		animationInProgress = true;
		evolveSound.start ();
        for (int i = 0; i < starsRarity.Length; i++)
        {
            // Stars with an index below the rarity value are shown. Rarity 3 lights stars 0 to 2,
            // and each scales down from 2 with a 0.2 s stagger (0, 0.2 and 0.4 s).
            if ((int)pedinaToEvolve.rarity > i)
            {
                starsRarity[i].SetActive(true);
                starsRarity[i].transform.DOScale(2, 0.3f).SetDelay(0.2f*i).From().SetId("PopupEvolveAnimation");
            }
            else
            {
                starsRarity[i].SetActive(false);
            }
        }

		//Nome, Level, Attacco, Difesa, Hit Points
		gruppoOggetti.DOFade (1.0f, 0.5f).SetDelay (1.3f).SetId("PopupEvolveAnimation").OnStart (() => { 
            // The header text is replaced by the unit's name only when the fade starts, 1.3 s in,
            // after the stars.
            characterName.text = pedinaToEvolve.nome.ToUpper ();
			characterName.DOScale (3, 0.3f).SetDelay (0.5f).From().SetId("PopupEvolveAnimation");
			particles.SetActive (true);
			SpawnPedina ();
        }).OnComplete(()=>{ 
			animationInProgress = false;
		});

    }

    public void CloseButtonPressed()
    {
		// A press while the animation runs only skips it and fades the jingle out; a second press
		// is needed to close the popup.
		if( animationInProgress ){
			CompleteAllAnimations ();
			evolveSound.stop (FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
        }
		else{
			if(pedina3d != null)
				Destroy (pedina3d);

			if (staff != null)
				Destroy (staff);
			
			gameObject.SetActive(false);
		}
    }
		
	void SpawnPedina(){
		PedinaInfo p = pedinaToEvolve;
		// p is the same object as pedinaToEvolve, so the level is raised in place and the
		// evolution and element setters below see the next level. Every exit from this method
		// lowers it again.
		p.level = p.level+1; //Level Up

		evolveSound.setParameterValue ("Character", (int)p.breed);

		entrance.setParameterValue ("Character", (int)p.breed);
		entrance.start ();

		pedina3d = UnityEngine.GameObject.Instantiate (p.pedina [0]);

		// The path keeps the breed's first letter as it is and lowercases the rest, so GOLEM
		// becomes "Controllers/Golem_OverrideController".
		string animCtrlPath = "Controllers/" + p.breed.ToString().Substring (0, 1) + p.breed.ToString().Substring (1, p.breed.ToString().Length - 1).ToLower () + "_OverrideController";
		// Golems of any element other than TERRA share a single elemental controller.
		if (p.breed == Breed.GOLEM && p.element != Element.TERRA) {
			animCtrlPath = "Controllers/Golem_Elements_OverrideController";
		}
		Animator anim = pedina3d.GetComponent<Animator> ();
		anim.runtimeAnimatorController = Resources.Load (animCtrlPath, typeof(AnimatorOverrideController)) as AnimatorOverrideController;
		// AlwaysAnimate keeps the entrance animation playing even when no camera sees the
		// renderer.
		anim.cullingMode = AnimatorCullingMode.AlwaysAnimate;

		//Speed animazioni
		if (PedineAnimationsSpeed.dic.ContainsKey (p.breed) && PedineAnimationsSpeed.dic [p.breed].ContainsKey ("Entrance") ) {
			// The speed is changed only when the table has an "Entrance" entry for this breed.
			anim.speed = PedineAnimationsSpeed.dic [p.breed] ["Entrance"];
		}

		var namePrefab = "";

		namePrefab = "Evolutions/" + p.breed.ToString ().Substring (0, 1) + p.breed.ToString ().Substring (1, p.breed.ToString ().Length - 1).ToLower () + "_Evolutions";

		//Prefab degli effetti collegati
		GameObject resBundle = Resources.Load(namePrefab) as GameObject;

		//Controllo di sicurezza
		if (resBundle == null)
		{
			Debug.LogWarning("Evoluzione non trovata");
			// The level is restored before returning. The model spawned above stays in the scene
			// and is destroyed on close.
			p.level = p.level-1;
			return;
		}

		GameObject mianInstance = GameObject.Instantiate(resBundle);
		mianInstance.transform.SetParent(pedina3d.transform);

		PedinaEvolutionSetterGeneric evolutionSetter =  pedina3d.GetComponentInChildren<PedinaEvolutionSetterGeneric>();
		// The setter is found on the evolutions prefab instance, which was just parented under the
		// model.
		evolutionSetter.Evolve(p, pedina3d.transform, Side.LEFT);

		pedina3d.AddComponent<PedinaElementSetter>().SetElement(p);

		pedina3d.transform.position = new Vector3(0,-4,10);
		pedina3d.transform.localEulerAngles = new Vector3(5,105,340);
		pedina3d.transform.localScale = new Vector3(2,2,2);

		if (p.breed == Breed.RAVEN) {
			// The staff gets the same position, rotation and scale as the model but is not
			// parented to it.
			staff = GameObject.Instantiate (ravenStuffPrefab);

			staff.GetComponent<Animator> ().SetInteger ("Entrance", 0);
			staff.transform.position = new Vector3(0,-4,10);
			staff.transform.localEulerAngles = new Vector3(5,105,340);
			staff.transform.localScale = new Vector3(2,2,2);
		}

		p.level = p.level-1;
	}
}
