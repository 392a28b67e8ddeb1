/*
 * Shows one unit's info popup. SetPopup spawns its 3D model and fills in stars, stats, super-power
 * entries and class texts. It then shows either the evolution progress, while another evolution
 * step exists, or the sale panel at the last level. Pressing evolve stores a clone of the unit,
 * removes the model and asks DeckManager to evolve it. When DeckManager raises ArmyEvolved, which
 * this popup listens to only while enabled, the evolution popup opens with that clone. Offline
 * mode and the tutorial object block parts of this flow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using SmartLocalization;

public class DeckArmateViewController : MonoBehaviour
{

    // Titolo popup
    public TextMeshProUGUI armyName;

    // Immagine sfondo popup
    public Image armyBackground;

    // Lista completa delle possibili stelle che l'unità può avere
    public GameObject[] armyStars;

    // info pedina
    public TextMeshProUGUI manaCost;
    public Image elementImage;
    public TextMeshProUGUI attackValue;
    public TextMeshProUGUI defenseValue;
    public TextMeshProUGUI superPowerDescription;
    public DeckRuneInfo[] runes;
    public DeckBoxArmyPrefab cards;


    public TextMeshProUGUI armyLevel;
    public Image evolveBar;
    public TextMeshProUGUI evolveValue;
    public Image evolveBarRune;
    public TextMeshProUGUI evolveValueRune;
    public Button evolveButton;
    public GameObject boxNextUp;
    public TextMeshProUGUI levelAttackLevelUp;
    public TextMeshProUGUI nextLevelAttackIncrease;
    public TextMeshProUGUI levelDefenseLevelUp;
    public TextMeshProUGUI nextLevelDefenseIncrease;
    public DeckArmateEvolveViewController popupArmateEvolution;

    //information about supertecniche and boost
    public GameObject superPowerPairPrefab;
    /// <summary>
    /// Holds the super-power icon entries built by SetPopup; the entries made for the previous unit
    /// are destroyed on the next call.
    /// </summary>
    public List<GameObject> superPowerPairList;
    public GameObject superPowerinfoPanel;

    public Image filtroScacchieraImage;
    public Sprite[] filtriScacchiera;

    public GameObject panelUpgradeArmy;
    [Header("Parte dedicata alla vendita delle pedine")]
    public GameObject panelSaleArmy;
    public TextMeshProUGUI labelCardToSell;
    public TextMeshProUGUI labelValueSell;
    public Button sellButton;


    [HideInInspector]
    public PedinaInfo pedinaInfo;
    /// <summary>
    /// A copy taken just before EvolveArmy and handed to the evolution popup, so that popup works
    /// from the values as they were before evolving.
    /// </summary>
    PedinaInfo pedinaOld;

    public TextMeshProUGUI classTitle;
    public TextMeshProUGUI classDescription;

    GameObject pedina;
    GameObject staff;

    public GameObject ravenStuffPrefab;

    public GameObject removeButton;

    FMOD.Studio.EventInstance fallSound;

    private void OnEnable()
    {
        // Subscribed only while enabled, so the evolution popup opens only from an active info
        // popup.
        DeckManager.ArmyEvolved += ArmyEvolved;
    }

    private void OnDisable()
    {
        DeckManager.ArmyEvolved -= ArmyEvolved;
    }

    /// <summary>
    /// The popup counts as open while either itself or the evolution popup it launched is active.
    /// </summary>
    public bool activeSelf
    {
        get
        {
            if (gameObject.activeSelf || popupArmateEvolution.gameObject.activeSelf)
                return true;

            return false;
        }
    }

    public void CleanPopup()
    {
        // Hides every optional element; SetPopup turns back on only what applies to the unit
        // shown.
        foreach (GameObject o in armyStars)
        {
            o.SetActive(false);
        }

        foreach (DeckRuneInfo r in runes) {
            r.gameObject.SetActive(false);
        }

        boxNextUp.SetActive(false);
        evolveBar.gameObject.SetActive(false);
        evolveBarRune.gameObject.SetActive(false);

        panelUpgradeArmy.SetActive(false);
        panelSaleArmy.SetActive(false);
    }

    private void Start()
    {
       fallSound = FMODUnity.RuntimeManager.CreateInstance("event:/GUI/card_unit_fall");
    }

    public void SetPopup(PedinaInfo infos)
    {
        CleanPopup();

        pedinaInfo = infos;
        armyName.text = infos.nome.ToUpper();

        //------------------------------------------------
        // PEDINA 3D

        FMOD.Studio.EventInstance entrance = FMODUnity.RuntimeManager.CreateInstance("event:/Generic/unit_entrance");
        entrance.setParameterValue("Character", (int)pedinaInfo.breed);
        entrance.start();
        entrance.release();

        pedina = Instantiate(infos.pedina[0]) as GameObject;
        // The resource name keeps the breed's first letter and lowercases the rest, e.g. RAVEN
        // gives "Controllers/Raven_OverrideController".
        string readPath = "Controllers/" + (infos.breed.ToString().Substring(0, 1) + infos.breed.ToString().Substring(1, infos.breed.ToString().Length - 1).ToLower()) + "_OverrideController";

        // Golems of any element other than TERRA share one controller.
        if (infos.breed == Breed.GOLEM && infos.element != Element.TERRA)
        {
            readPath = "Controllers/Golem_Elements_OverrideController";
        }

        Animator animator = pedina.GetComponent<Animator>();
        animator.runtimeAnimatorController = Resources.Load(readPath, typeof(AnimatorOverrideController)) as AnimatorOverrideController;
        animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
        if(PedineAnimationsSpeed.dic.ContainsKey(pedinaInfo.breed) && PedineAnimationsSpeed.dic[pedinaInfo.breed].ContainsKey("Entrance"))
        {
            animator.speed = PedineAnimationsSpeed.dic[pedinaInfo.breed]["Entrance"];
        }

        string evoPath = "Evolutions/" + (infos.breed.ToString().Substring(0, 1) + infos.breed.ToString().Substring(1, infos.breed.ToString().Length - 1).ToLower()) + "_Evolutions";

        var evoPedina = Resources.Load(evoPath) as GameObject;
        // Returning here skips the stars, stats, panels and buttons, which stay as CleanPopup left
        // them.
        if (evoPedina == null)
        {
            Debug.LogWarning("Evoluzione non trovata");
            return;
        }

        GameObject evo = Instantiate(evoPedina);
        evo.transform.SetParent(pedina.transform);

        pedina.GetComponentInChildren<PedinaEvolutionSetterGeneric>().Evolve(infos, pedina.transform, Side.LEFT);
        pedina.AddComponent<PedinaElementSetter>().SetElement(infos);

        pedina.transform.position = new Vector3(-2.6f, -1.9f, 0);
        pedina.transform.localEulerAngles = new Vector3(5, 105, 330);
        pedina.transform.localScale = new Vector3(2, 2, 2);


        // Creazione del bastone del raven
        if (infos.breed == Breed.RAVEN)
        {
            staff = Instantiate(ravenStuffPrefab);
            staff.GetComponent<Animator>().SetInteger("Entrance", 0);
            staff.transform.position = new Vector3(-2.6f, -1.9f, 0);
            staff.transform.localEulerAngles = new Vector3(5, 105, 330);
            staff.transform.localScale = new Vector3(2, 2, 2);
            
        }



        //------------------------------------------------
        // STARS

        for (int i = 0; i < (int)infos.rarity; i++)
        {
                // Runs once per rarity step, using the enum's integer value as the star count,
                // e.g. 3 turns on armyStars[0] to [2]; armyStars must be at least that long.
                armyStars[i].SetActive(true);
        }

        // ------------------------------------------------
        // INFO

        manaCost.text = infos.manaCost.ToString();
        elementImage.sprite = GameUtility.element.GetSpriteFoElement(infos.element);
        attackValue.text = infos.currentAttackPoint.ToString();
        defenseValue.text = infos.currentLifePoint.ToString();

        // SuperTEcnica decription extraction from prefab
        superPowerDescription.text = infos.specialActionPrefab.GetComponent<UnitSpecialAbility>().GetDesc(infos.breed);

        //SuperTecnica e gli effetti
        List<SuperTecnicaInfo> s = SuperPowerData.GetSuperPowerInfo(infos);
        // Entries from the previous popup are destroyed before new ones are built from
        // SuperPowerData.
        if (superPowerPairList == null)
        {
            superPowerPairList = new List<GameObject>();
        }
        else
        {
            foreach (GameObject g in superPowerPairList)
            {
                Destroy(g);
            }
        }
        foreach (SuperTecnicaInfo c in s)
        {
            GameObject g = Instantiate(superPowerPairPrefab);
            g.transform.SetParent(superPowerinfoPanel.transform);
            // SetParent keeps the world transform by default, so the local scale is set after
            // parenting.
            g.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            g.GetComponent<Image>().sprite = c.icon;
            g.GetComponentInChildren<TextMeshProUGUI>().text = c.infoValue;
            superPowerPairList.Add(g);
            g.SetActive(true);
        }

        // CARDS
        
        armyLevel.text = string.Format("{0} {1}", LanguageManager.Instance.GetTextValue("CARD_LEVEL").ToUpper(), infos.realLevel);

        // Category values start at 1, so category 1 uses filtriScacchiera[0].
        filtroScacchieraImage.sprite = filtriScacchiera[((int)infos.category) - 1];

        // Localization keys use the category number, e.g. category 2 reads "CLASS_TITLE_2" and
        // "CLASS_DESC_2".
        classTitle.text = LanguageManager.Instance.GetTextValue("CLASS_TITLE_" + (int) infos.category).ToUpper();
        classDescription.text = LanguageManager.Instance.GetTextValue("CLASS_DESC_" + (int)infos.category);

        if (pedinaInfo.inDeck == true)
        {
            removeButton.SetActive(true);
        }
        else
        {
            removeButton.SetActive(false);
        }
        cards.SetBox(infos);
        cards.SetCardInPopupDeckMode();

        // SE non è l'ultimo livello, mostra i barra di progresso
        // Situazione regolare in cui l'unità può evolversi
        if (infos.level < infos.evolutions.Count)
        {
            // A next step exists at evolutions[level] while level is below evolutions.Count. For
            // example, with 3 steps, levels 0 to 2 show this panel and level 3 shows the sale
            // panel.
            panelUpgradeArmy.SetActive(true);
            panelSaleArmy.SetActive(false);
            RuneElement runeToEvovle = DeckManager.Instance.GetRuneCloneByElement(infos.element);
            runes[0].gameObject.SetActive(true);
            runes[0].SetValues(runeToEvovle, infos.evolutions[infos.level].numOfRuneForEvolution);


            boxNextUp.SetActive(true);
            levelAttackLevelUp.text = infos.evolutions[infos.level].newAttackValue.ToString();
            levelDefenseLevelUp.text = infos.evolutions[infos.level].newDefenseValue.ToString();
            nextLevelAttackIncrease.text = string.Format("+{0}", (infos.evolutions[infos.level].newAttackValue - infos.currentAttackPoint));
            nextLevelDefenseIncrease.text = string.Format("+{0}", (infos.evolutions[infos.level].newDefenseValue - infos.currentLifePoint));
            evolveBar.gameObject.SetActive(true);
            evolveBarRune.gameObject.SetActive(true);
            // Shows owned copies against the copies required, e.g. "4/10".
            evolveValue.text = string.Format("{0}/{1}", infos.numOfSameCard, infos.evolutions[infos.level].numOfCardForEvolution);

            RuneElement rune = DeckManager.Instance.GetRuneCloneByElement(infos.element);
            evolveValueRune.text = string.Format("{0}/{1}", rune.numOfRuneOwned, infos.evolutions[infos.level].numOfRuneForEvolution);
            // The float casts avoid integer division: 4 of 10 cards gives 0.4 rather than 0.
            evolveBar.fillAmount = (float)infos.numOfSameCard / (float)infos.evolutions[infos.level].numOfCardForEvolution;
            
            evolveBarRune.fillAmount = (float)rune.numOfRuneOwned / (float)infos.evolutions[infos.level].numOfRuneForEvolution;
        }
        
        //Nel caso in cui l'unità abbia raggiunto il livello massimo, mostra il box di vendita
        else
        {
            // At the last level, the upgrade panel gives way to selling spare copies.
            panelUpgradeArmy.SetActive(false);
            panelSaleArmy.SetActive(true);

            labelCardToSell.text = infos.numOfSameCard.ToString();
            // The sale value is copies times the per-card price for the rarity, e.g. 5 copies at
            // 20 gives 100; ButtonSellPressed parses this label back.
            labelValueSell.text = (infos.numOfSameCard * EconomyManager.Instance.GetCardCostByRarity(infos.rarity)).ToString();

            // Disabilita il bottone se si arriva a
            if (infos.numOfSameCard > 0) {
                // Selling is enabled only with at least one copy.
                sellButton.interactable = true;
            } else
            {
                sellButton.interactable = false;
            }
        }

        // This runs last so that offline mode disables both buttons whatever the branches above
        // set.
        if(PlayFabManager.Instance.offlineMode == true)
        {
            sellButton.interactable = false;
            evolveButton.interactable = false;
        }
    }

    public void AnimateCharacter()
    {
        int num = UnityEngine.Random.Range(0, 10);
        // Plays the model's Die animation with the fall sound; it needs the model spawned by
        // SetPopup to still exist.
        pedina.GetComponent<Animator>().SetTrigger("Die");
        fallSound.start();
    }

    public void EvolveButtonPressed()
    {
        // Ignored while the tutorial object exists; EvolveButtonPressedTutorial is the same flow
        // without this check.
        if (FindObjectOfType<TutorialSeiSempreTu>() != null)
        {
            return;
        }

        if (DeckManager.Instance.isArmyReadyForEvolution(pedinaInfo) == false)
        {
            // When the unit is not ready, a notification is shown and nothing changes.
            NotificationManager.Instance.ShowNotificationMissing();
            return;
        }

        // The clone keeps the pre-evolution values, which ArmyEvolved later hands to the evolution
        // popup.
        pedinaOld = PedinaInfo.Clone(pedinaInfo);

        // The model is removed because the evolution popup spawns its own.
        Destroy(pedina);

        if (staff != null)
            Destroy(staff);

        // The evolution popup is not opened here; it opens from the ArmyEvolved handler once
        // DeckManager raises the event.
        DeckManager.Instance.EvolveArmy(pedinaInfo);
    }

    public void EvolveButtonPressedTutorial()
    {
        if (DeckManager.Instance.isArmyReadyForEvolution(pedinaInfo) == false)
        {
            NotificationManager.Instance.ShowNotificationMissing();
            return;
        }

        pedinaOld = PedinaInfo.Clone(pedinaInfo);

        Destroy(pedina);

        if (staff != null)
            Destroy(staff);

        DeckManager.Instance.EvolveArmy(pedinaInfo);
    }

    public void ButtonSellPressed()
    {
        // The reward is read from the label before the label is reset below, so the label must
        // still hold the integer written by SetPopup.
        NotificationManager.Instance.ShowVideoRewardPopup(int.Parse(labelValueSell.text));
        
        EconomyManager.Instance.SellCard(pedinaInfo.characterId, pedinaInfo.rarity);

        // Dopo la vendita azzeriamo i valori della finestra ed aggiorniamo eventualmente lo stato del bottone
        labelCardToSell.text = "0";
        labelValueSell.text = "0";
        // After a sale, the counts shown drop to zero and the button stays off until SetPopup runs
        // again.
        sellButton.interactable = false;
    }

    void ArmyEvolved(PedinaInfo pedinaEvolved)
    {
        popupArmateEvolution.gameObject.SetActive(true);
        // Ignores the event argument and shows the snapshot taken in the evolve handlers.
        popupArmateEvolution.SetPopup(pedinaOld);
    }

    public void CloseButtonPressed()
    {
        Destroy(pedina);

        if (staff != null)
            Destroy(staff);

        gameObject.SetActive(false);
    }

    public void RemoveButtonPressed()
    {
        // The deck view is looked up in the scene; without one, the popup simply closes.
        DeckViewController dv = FindObjectOfType<DeckViewController>();

        if (dv != null)
        {
            dv.RemoveCardFromDeck(pedinaInfo);
            removeButton.SetActive(false);
        }
        CloseButtonPressed();

    }

    // Update is called once per frame
    void Update()
    {
        // Input is ignored while the tutorial object exists.
        if (FindObjectOfType<TutorialSeiSempreTu>() != null)
        {
            return;
        }

        //prendiamo in input dall'utente il tasto back
        if(Input.GetKeyUp(KeyCode.Escape) && !popupArmateEvolution.gameObject.activeSelf)
        {
            // Escape closes the popup only when the evolution popup is not open, since that popup
            // has its own close flow.
            CloseButtonPressed();
            return;
        }
    }
}
