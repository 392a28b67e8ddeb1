/*
 * Shows and hides a detail popup for one unit, reached through the static Instance set in Awake.
 * ShowPopup hides the PopupCarteMagia popup and slides this one in over a half-faded background.
 * It then fills in the stats, the localized class texts, the path lengths and the rarity stars,
 * and builds one row for each SuperTecnicaInfo. HidePopup plays the tweens in reverse and
 * deactivates both objects when they finish, while the visible flag keeps it from running when
 * nothing is shown.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PopupPedina : MonoBehaviour
{
    public GameObject popup;
    public GameObject background;
    public TextMeshProUGUI attack;
    public TextMeshProUGUI mana;
    public TextMeshProUGUI hp;
    public TextMeshProUGUI nome;
    public TextMeshProUGUI descrizione;
    public TextMeshProUGUI descrizioneST;
    public TextMeshProUGUI nomeClasse;
    public Image avatar;
    public Image element;
    public List<GameObject> stars;
    public List<GameObject> superPowerPairList;
    public GameObject superPowerPairPrefab;
    public Transform superPowerinfoPanel;

    /// <summary>
    /// Whichever instance ran Awake last is the one reachable here.
    /// </summary>
    public static PopupPedina Instance;

    public TextMeshProUGUI walkNumText;
    public TextMeshProUGUI attackNumText;
    public Image superPowerImage;

    bool visible = false;
    void Awake()
    {
        Instance = this;
    }

    public void ShowPopup(PedinaInfo pi)
    {
        // Nothing is shown while a TutorialManager instance exists.
        if(TutorialManager.Instance != null)
            return;
        
        visible = true;
        PopupCarteMagia.Instance.HidePopup();
        popup.SetActive(true);
        background.SetActive(true);
        // Running tweens are killed first, so a hide still in progress cannot deactivate the
        // objects after they are shown.
        background.GetComponent<Image>().DOKill();
        popup.transform.DOKill();

        popup.transform.localPosition = Vector3.zero;
        popup.transform.localPosition =  new Vector3(0,100,0);
        // With From(true) the move is relative: it starts 1000 above the current y of 100, at
        // 1100, and eases down to 100.
        popup.transform.DOLocalMoveY(1000, 0.4f, false).From(true).SetEase(Ease.OutBack);
        background.GetComponent<Image>().DOFade(0.5f, 0.4f);

        attack.text =  pi.currentAttackPoint.ToString();
        mana.text = pi.manaCost.ToString();
        hp.text = pi.currentLifePoint.ToString();
        nome.text = pi.nome;
        // Localization keys use the numeric category, so category 2 reads CLASS_DESC_2.
        descrizione.text = SmartLocalization.LanguageManager.Instance.GetTextValue("CLASS_DESC_"+((int) pi.category));
        descrizioneST.text = pi.specialActionPrefab.GetComponent<UnitSpecialAbility>().GetDesc(pi.breed);
        nomeClasse.text = SmartLocalization.LanguageManager.Instance.GetTextValue("CLASS_TITLE_" + ((int) pi.category)).ToUpper();
        walkNumText.text = DeckManager.Instance.classPaths.GetWalkLength(pi.breed).ToString();
        attackNumText.text = DeckManager.Instance.classPaths.GetAttackLength(pi.breed).ToString();

        superPowerImage.sprite = pi.avatarST;

        avatar.sprite = pi.avatarsDeck[0];
        element.sprite = CardUtil.ToSprite(pi.element);
        for (int i = 0;  i < stars.Count; i++)
        {
            // Child 0 is the filled star: with rarity 2, stars 0 and 1 are lit and the rest stay
            // empty.
            stars[i].transform.GetChild(0).gameObject.SetActive(i < (int) pi.rarity);
        }

        List<SuperTecnicaInfo> everyInfo = SuperPowerData.GetSuperPowerInfo(pi);

        
        if(superPowerPairList == null){
            superPowerPairList = new List<GameObject>();
        }else{
            // Rows from an earlier showing are destroyed before the new ones are built.
            foreach(GameObject pair in superPowerPairList){
                Destroy(pair);
            }
        }


        foreach (SuperTecnicaInfo info in everyInfo)
        {
            GameObject pair = GameObject.Instantiate(superPowerPairPrefab);
            pair.transform.SetParent(superPowerinfoPanel.transform);
            // The scale is set back to one after the row is parented to the panel.
            pair.transform.localScale = Vector3.one;

            pair.GetComponent<Image>().sprite = info.icon;
            pair.GetComponentInChildren<TextMeshProUGUI>().text = info.infoValue;

            superPowerPairList.Add(pair);
            pair.SetActive(true);
        }
    }

    public void HidePopup()
    {
        if (!visible) return;
        visible = false;
        background.GetComponent<Image>().DOKill();
        popup.transform.DOKill();

        // Each object is deactivated only when its tween finishes, so a ShowPopup that runs in
        // between kills these tweens and keeps the objects active.
        background.GetComponent<Image>().DOFade(0, 0.3f).OnComplete(() => { background.SetActive(false); });
        popup.transform.DOLocalMoveY(1500, 0.3f, false).SetEase(Ease.OutBack)
            .OnComplete(() => { popup.SetActive(false); });
    }
}
