/*
 * Plays the opening of a chest and reveals its contents one at a time. Each Show entry point
 * resets and activates the canvas, then obtains a Chest, registers it through DeckManager, merges
 * duplicate cards and calls SetChest to start the 3D chest. Every BackgroundTapped either finishes
 * the chest's running animation or calls ExtractNextCard, which takes the next card and then the
 * next rune from chestGenerated until both lists are empty and Hide closes the popup. The lists
 * are consumed as they are shown, and numOfCardValue holds what remains.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using SmartLocalization;

public class PopupStoreOpenChest : MonoBehaviour {
    public GameObject allCanvas;
    public GameObject boxCentral;
    public Image background;
    public Image runeObject;
    public GameObject card;
    public StoreCardObject cardObject;
    public TextMeshProUGUI textNumOfCard;
    public TextMeshProUGUI textNumOfRune;
    public ParticleSystem particleGlow;
    public ChestAnimatePrefab chest3D;
    private Image originalChestImage;
    /// <summary>
    /// Number of cards plus runes still to reveal, refreshed by UpdateNumCard after each removal.
    /// </summary>
    private int numOfCardValue;
    public TextMeshProUGUI textNewCardDialog;
    /// <summary>
    /// The chest being opened; ExtractNextCard removes entries from its pedineList and runeList as
    /// they are shown.
    /// </summary>
    private Chest chestGenerated;
    /// <summary>
    /// One FMOD instance is created in Start and reused for every card and rune; only its Rarity
    /// parameter changes between starts.
    /// </summary>
    FMOD.Studio.EventInstance cardExtraction;

    //variabili per animazioni
    private Vector3 originalRunePosition = Vector3.zero;
    /// <summary>
    /// Both positions are read on the first extraction. Vector3.zero means not yet read, so an
    /// object placed exactly at the origin is read again on every extraction.
    /// </summary>
    private Vector3 originalCardPosition = Vector3.zero;
    /// <summary>
    /// Model spawned for a featured card, and the raven's staff; both are destroyed when the next
    /// item is revealed.
    /// </summary>
    private GameObject pedina3d;
    private GameObject staff;
    public GameObject ravenStuffPrefab;

    void Start()
    {
        cardExtraction = FMODUnity.RuntimeManager.CreateInstance("event:/STORE/card_show");
    }

    public bool activeSelf
    {
        get
        {
            return allCanvas.activeSelf;
        }
    }

    /// <summary>
    /// Calls Hide first, so the fades and card state left over from a previous opening are cleared
    /// before the canvas appears.
    /// </summary>
    public void Show()
    {
        Hide();
        allCanvas.SetActive(true);
    }

    public void ShowCollectible(StoredChestInfo chestInfo)
    {
        Show();
        InitChestExtractionCollectible(chestInfo);
    }

    public void ShowFree()
    {
        Show();
        InitFreeChestExtraction();
    }

    public void ShowConsumable(ChestElement chestInfo)
    {
        Show();
        InitChestExtractionConsumable(chestInfo);
    }

    /// <summary>
    /// A prize chest (from PopupPrizeGeneric) opened at once: it is extracted like a store chest of
    /// that type for the current arena, but nothing is paid and nothing stored is removed.
    /// </summary>
    public void ShowPrize(ChestType chestType)
    {
        ChestElement chestInfo = GameUtility.chest.GetChestByType(chestType);
        if (chestInfo == null)
        {
            Hide();
            return;
        }
        Show();
        // Passing true skips EconomyManager.BuyChest, so a prize costs nothing.
        InitChestExtractionConsumable(chestInfo, true);
    }

    /// <summary>
    /// The zero-duration fades set alpha to 0 at once rather than animating.
    /// </summary>
    public void Hide()
    {
        textNumOfCard.DOFade(0.0f, 0.0f);
        textNumOfRune.DOFade(0.0f, 0.0f);
        runeObject.DOFade(0.0f, 0.0f);
        cardObject.gameObject.SetActive(false);
        card.SetActive(false);
        background.DOFade(0.0f, 0.0f);
        allCanvas.SetActive(false);
    }

    private void InitChestExtractionCollectible(StoredChestInfo chestInfo)
    {
        if (originalRunePosition == Vector3.zero)
        {
            originalRunePosition = runeObject.transform.localPosition;
        }
        if (originalCardPosition == Vector3.zero)
        {
            originalCardPosition = cardObject.transform.localPosition;
        }

        // During a running tutorial a tutorial-specific extraction is used for the stored chest.
        TutorialSeiSempreTu tutorial = GameObject.FindObjectOfType<TutorialSeiSempreTu>();
        if (tutorial != null && tutorial.tutorialInCorso)
        {
            chestGenerated = GameUtility.chest.ExtractTutorialChestCollectible(chestInfo);
        }
        else
        {
            chestGenerated = GameUtility.chest.ExtractChestCollectible(chestInfo);
        }

        // A null or WOODEN result closes the popup before RemoveChest runs, so the stored chest
        // stays in storage.
        if (chestGenerated == null || chestGenerated.chestElement.chestType == ChestType.WOODEN)
        {
            Hide();
            return;
        }

        // The chest returned by AddChestExtracted replaces the extracted one, and the stored chest
        // is removed only after that step.
        chestGenerated = DeckManager.Instance.AddChestExtracted(chestGenerated);
        GameUtility.chest.RemoveChest(chestInfo);

        // Counts copies of each characterId. For the ids [A, A, B], each A gets
        // numOfSameCardExtracted 2 and its numOfSameCard raised by 1, while B gets 1 and is raised
        // by 0.
        foreach (PedinaInfo p in chestGenerated.pedineList)
        {
            p.numOfSameCardExtracted = (chestGenerated.pedineList.FindAll(x => x.characterId == p.characterId)).Count;
       
             p.numOfSameCard += p.numOfSameCardExtracted - 1;
        }
        // Keeps the first entry of each characterId in order of first appearance, so [A, A, B]
        // becomes [A, B] and each card is shown once with its count.
        chestGenerated.pedineList = chestGenerated.pedineList.GroupBy(x => x.characterId).Select(y => y.First()).ToList();
        SetChest();
    }

    private void InitChestExtractionConsumable(ChestElement chestInfo, bool prize = false)
    {
        if (originalRunePosition == Vector3.zero)
        {
            originalRunePosition = runeObject.transform.localPosition;
        }
        if (originalCardPosition == Vector3.zero)
        {
            originalCardPosition = cardObject.transform.localPosition;
        }

        // A failed purchase closes the canvas with nothing extracted.
        if (!prize && !EconomyManager.Instance.BuyChest(chestInfo))
        {
            Hide();
            return;
        }

        // Consumable chests remove nothing from storage; payment has already happened above.
        chestGenerated = GameUtility.chest.ExtractChestConsumable(chestInfo);

        if (chestGenerated == null || chestGenerated.chestElement.chestType == ChestType.WOODEN)
        {
            Hide();
            return;
        }

        chestGenerated = DeckManager.Instance.AddChestExtracted(chestGenerated);
        
        foreach (PedinaInfo p in chestGenerated.pedineList)
        {

            p.numOfSameCardExtracted = (chestGenerated.pedineList.FindAll(x => x.characterId == p.characterId)).Count;
           
             p.numOfSameCard += p.numOfSameCardExtracted - 1;
        }

        chestGenerated.pedineList = chestGenerated.pedineList.GroupBy(x => x.characterId).Select(y => y.First()).ToList();
        SetChest();
    }

    private void InitFreeChestExtraction()
    {
        if (originalRunePosition == Vector3.zero)
        {
            originalRunePosition = runeObject.transform.localPosition;
        }
        if (originalCardPosition == Vector3.zero)
        {
            originalCardPosition = cardObject.transform.localPosition;
        }

        chestGenerated = GameUtility.chest.ExtractFreeChest();

        if (chestGenerated == null || chestGenerated.chestElement.chestType == ChestType.WOODEN)
        {
            Hide();
            return;
        }

        chestGenerated = DeckManager.Instance.AddChestExtracted(chestGenerated);
        // The free chest is cleared only after the extraction succeeds and is registered.
        GameUtility.chest.RemoveFreeChest();

        foreach (PedinaInfo p in chestGenerated.pedineList)
        {
           
            p.numOfSameCardExtracted = (chestGenerated.pedineList.FindAll(x => x.characterId == p.characterId)).Count;
    

            p.numOfSameCard += p.numOfSameCardExtracted - 1;
        }
        chestGenerated.pedineList = chestGenerated.pedineList.GroupBy(x => x.characterId).Select(y => y.First()).ToList();
        SetChest();
    }

    /// <summary>
    /// The 3D chest and its particle glow take the type and colour of the generated chest. The card
    /// counter shows the full total before the first tap.
    /// </summary>
    private void SetChest()
    {
        chest3D.SetChestType(chestGenerated.chestElement.chestType);
        particleGlow.startColor = new Color(chestGenerated.chestElement.chestColor.r, chestGenerated.chestElement.chestColor.g, chestGenerated.chestElement.chestColor.b, 0.2509804f);

        background.DOFade(1.0f, 0.2f);

        UpdateNumCard();
        chest3D.EnterOpen();
    }

    /// <summary>
    /// Cards are revealed before runes. Once both lists are empty the call hides the popup, so the
    /// tap after the last item closes it.
    /// </summary>
    private void ExtractNextCard()
    {
       
        Destroy(pedina3d);
        if (staff != null)
        {
            Destroy(staff);
        }
        textNewCardDialog.gameObject.SetActive(false);

        if (chestGenerated.pedineList.Count > 0)
        {
            card.SetActive(true);
            PedinaInfo pedina = chestGenerated.pedineList.First();
            chestGenerated.pedineList.Remove(pedina);
            // The rarity enum's value is passed as the sound's Rarity parameter.
            cardExtraction.setParameterValue("Rarity",(float)pedina.rarity);
            cardExtraction.start();
            cardObject.gameObject.SetActive(true);
            cardObject.ShowCard(pedina);
            ResetRuneAnimation();

            // && binds before ||, so a card is featured when it is new and every owned copy came
            // from this chest, or when its rarity is ASGARD_LEGEND or ABERRANT. For example, isNew
            // with numOfSameCard 2 and numOfSameCardExtracted 2 is featured.
            if (pedina.isNew && pedina.numOfSameCard == pedina.numOfSameCardExtracted || pedina.rarity == Rarity.ASGARD_LEGEND || pedina.rarity == Rarity.ABERRANT)
            {
                // The model setup is handed to chest3D as a callback, so it runs when chest3D
                // fires the event rather than during this call.
                chest3D.AddEvent(() =>
                {
                    PedinaInfo pedinaLocal = pedina;
                    // Random.Range with int bounds returns 1 to 3, which picks one of three
                    // dialogue keys for the breed.
                    textNewCardDialog.text = LanguageManager.Instance.GetTextValue("DIALOG_" + pedinaLocal.breed + "_" + UnityEngine.Random.Range(1,4));
                    textNewCardDialog.gameObject.SetActive(true);
                    pedina3d = Instantiate(pedinaLocal.pedina[0]);
                    FMOD.Studio.EventInstance pedineEntranceEvent = FMODUnity.RuntimeManager.CreateInstance("event:/Generic/unit_entrance");
                    pedineEntranceEvent.setParameterValue("Character", (float)pedina.breed);
                    pedineEntranceEvent.start();
                    pedineEntranceEvent.release();
                    // The breed name keeps its first letter and lowercases the rest, so GOLEM
                    // gives "Controllers/Golem_OverrideController". Golems of any element other
                    // than TERRA share a separate controller.
                    string animationControllerPath = "Controllers/" + pedinaLocal.breed.ToString().Substring(0, 1) + pedinaLocal.breed.ToString().Substring(1, pedinaLocal.breed.ToString().Length - 1).ToLower() + "_OverrideController";
                    if (pedinaLocal.breed == Breed.GOLEM && pedinaLocal.element != Element.TERRA)
                    {
                        animationControllerPath = "Controllers/Golem_Elements_OverrideController";
                    }
                    Animator animator = pedina3d.GetComponent<Animator>();
                    animator.runtimeAnimatorController = (AnimatorOverrideController)Resources.Load(animationControllerPath, typeof(AnimatorOverrideController));
                    animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;

                    // The entrance speed is applied only if the table has an "Entrance" entry for
                    // this breed; otherwise the animator keeps its default speed.
                    if (PedineAnimationsSpeed.dic.ContainsKey(pedinaLocal.breed) && PedineAnimationsSpeed.dic[pedinaLocal.breed].ContainsKey("Entrance"))
                    {
                        animator.speed = PedineAnimationsSpeed.dic[pedinaLocal.breed]["Entrance"];
                    }
                    

                    #region Evolution

                    string evoFilepath = "Evolutions/" + pedinaLocal.breed.ToString().Substring(0, 1) + pedinaLocal.breed.ToString().Substring(1, pedinaLocal.breed.ToString().Length - 1).ToLower() + "_Evolutions";
                    GameObject evo = Resources.Load(evoFilepath) as GameObject;
                    // Without an evolution prefab the callback returns here. The element setter,
                    // the fixed placement and the raven's staff are then skipped.
                    if (evo == null)
                    {
                        Debug.LogWarning("Evoluzione non trovata");
                        return;
                    }
                    GameObject evolution = Instantiate(evo);
                    evolution.transform.SetParent(pedina3d.transform);
                    pedina3d.GetComponentInChildren<PedinaEvolutionSetterGeneric>().Evolve(pedinaLocal, pedina3d.transform, Side.LEFT);
                    #endregion


                    pedina3d.AddComponent<PedinaElementSetter>().SetElement(pedinaLocal);

                    // The model and the raven's staff are given the same fixed world position,
                    // rotation and scale.
                    pedina3d.transform.position = new Vector3(-4.25f, -3.85f, 10);
                    pedina3d.transform.localEulerAngles = new Vector3(5f, 105.0f, 330.0f);
                    pedina3d.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);

                    if (pedinaLocal.breed == Breed.RAVEN)
                    {
                        staff = Instantiate(ravenStuffPrefab);
                        Animator animatoreStaff = staff.GetComponent<Animator>();
                        animatoreStaff.SetInteger("Entrance", 0);
                        if (PedineAnimationsSpeed.dic.ContainsKey(pedinaLocal.breed) && PedineAnimationsSpeed.dic[pedinaLocal.breed].ContainsKey("Entrance"))
                        {
                            animatoreStaff.speed = PedineAnimationsSpeed.dic[pedinaLocal.breed]["Entrance"];
                        }
                        staff.transform.position = new Vector3(-4.25f, -3.85f, 10);
                        staff.transform.localEulerAngles = new Vector3(5.0f, 105.0f, 330.0f);
                        staff.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
                    }
                });
            }
            // The counter is updated after the card has been removed from the list, so it shows
            // how many items remain.
            ShowCardAnimation();
            UpdateNumCard();
        }
        else if (chestGenerated.runeList.Count > 0)
        {
            RuneElement rune = chestGenerated.runeList.First();
            chestGenerated.runeList.Remove(rune);
            // The rune's type plus one is passed as the Rarity parameter.
            cardExtraction.setParameterValue("Rarity", ((int)rune.runeType + 1));
            cardExtraction.start();
            runeObject.sprite = rune.sprite;
            // Shows the owned count plus one, which is the count including this rune.
            textNumOfRune.text = (rune.numOfRuneOwned + 1).ToString();
            ResetCardAnimation();
            ShowRuneAnimation();
            TutorialSeiSempreTu tutorial = GameObject.FindObjectOfType<TutorialSeiSempreTu>();
            if (tutorial != null)
            {
                if (tutorial.gameObject != null)
                {
                    if (tutorial.gameObject.activeSelf)
                    {
                        // The tutorial is ended only by the chest's last rune while its object is
                        // active. The dialogue is shown, tutorial progress is saved and the
                        // tutorial object is deactivated.
                        if (chestGenerated.runeList.Count == 0)
                        {
                            NotificationManager.Instance.ShowDialogue(LanguageManager.Instance.GetTextValue("DIALOG_RUNE"), Character.ALLEN_TALKING, Side.RIGHT, true, false, false);
                            // The tutorial chest's last rune ends the tutorial outside the match.
                            SaveManager.Instance.SaveTutorial(1);
                            tutorial.gameObject.SetActive(false);
                        }
                    }
                }
            }
            UpdateNumCard();
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// The counter is set to alpha 0 and then faded back over 0.2 seconds, so each change flashes.
    /// For example, 2 cards and 1 rune left show 3.
    /// </summary>
    private void UpdateNumCard()
    {
        textNumOfCard.DOFade(0.0f, 0.0f);
        textNumOfCard.DOFade(1.0f, 0.2f);
        numOfCardValue = chestGenerated.pedineList.Count + chestGenerated.runeList.Count;
        textNumOfCard.text = numOfCardValue.ToString();
    }

    /// <summary>
    /// Each image and text on the card is hidden and then fades in over 0.3 seconds after a
    /// 0.5-second delay. The method returns null, and its caller ignores the result.
    /// </summary>
    private TweenCallback ShowCardAnimation()
    {
        cardObject.gameObject.SetActive(true);
        Image[] imageObjects = cardObject.GetComponentsInChildren<Image>();
        foreach (Image t in imageObjects)
        {
            t.DOFade(0.0f, 0.0f);
            t.DOFade(1.0f, 0.3f).SetDelay(0.5f);
        }
        TextMeshProUGUI[] textObjects = cardObject.GetComponentsInChildren<TextMeshProUGUI>();
        foreach (TextMeshProUGUI t in textObjects)
        {
            t.DOFade(0.0f, 0.0f);
            t.DOFade(1.0f, 0.3f).SetDelay(0.5f);
        }
        
        return null;
    }

    /// <summary>
    /// Hides the card objects while a rune is being shown.
    /// </summary>
    private void ResetCardAnimation()
    {
        DOTween.Rewind(cardObject, true);
        cardObject.gameObject.SetActive(false);
        card.SetActive(false);
    }

    /// <summary>
    /// The rune and its count start at alpha 0 and fade in together over 0.2 seconds.
    /// </summary>
    private TweenCallback ShowRuneAnimation()
    {
        runeObject.DOFade(0.0f, 0.0f);
        textNumOfRune.DOFade(0.0f, 0.0f);
        DOTween.Rewind(runeObject, true);
        DOTween.Rewind(textNumOfRune, true);
        textNumOfRune.DOFade(1.0f, 0.2f);
        runeObject.DOFade(1.0f, 0.2f);

        return null;
    }

    private void ResetRuneAnimation()
    {
        runeObject.DOFade(0.0f, 0.0f);
        DOTween.Rewind(runeObject, true);
    }

    /// <summary>
    /// A tap during the chest's animation only finishes that animation. A tap after it has ended
    /// plays the tap animation and reveals the next item, so quick taps never skip items.
    /// </summary>
    public void BackgroundTapped()
    {
        if (numOfCardValue >= 0)
        {

            if (chest3D.IsAnimationEnded())
            {
                chest3D.Tapin();
                ExtractNextCard();
            }
            else
            {
                chest3D.EndTapinAnimation();
            }
        }
    }
}
