/*
 * Drives the on-screen element wheel that shows how an attacker's element fares against a
 * receiver's. ShowElement plays the Enter animation, compares the two elements, and colours the
 * attacker's arrows and the bonus or malus text. HideElement restores white and fades the texts
 * out, and HideRuota plays Exit. The first instance is kept in the static Instance, and any later
 * copy destroys its GameObject in Awake.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RuotaScript : MonoBehaviour
{
    public Image fuoco;
    public Image terra;
    public Image fulmine;
    public Image ghiaccio;
    public Image vuoto;
    public Image luce;
    public TextMeshProUGUI bonusMalus;
    public TextMeshProUGUI bonusText;
    public TextMeshProUGUI noBonusText;
    public List<ElementoDellaRuota> elementi = new List<ElementoDellaRuota>();
    public static RuotaScript Instance;
    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        Instance = this;
       
    }

    // Start is called before the first frame update
    void Start()
    {
        // A zero duration makes the three texts transparent at once, so they appear only when
        // ShowElement fades them in.
        bonusMalus.DOFade(0f, 0f);
        bonusText.DOFade(0f, 0f);
        noBonusText.DOFade(0, 0);
    }

    public void ShowElement(Element attacker, Element receiver, int attack)
    {
        GetComponent<Animator>().SetTrigger("Enter");

        // The sign of b picks the branch below: positive is a bonus, negative a malus, and zero
        // neutral.
        int b = CompareElement.Compare(attacker, receiver);

        foreach (ElementoDellaRuota er in elementi)
        {
            if (er.element == attacker)
            {
                if (b > 0)
                {
                    // Running fades on the texts are killed first, so a fade-out from HideElement
                    // that is still in progress cannot fight this fade-in.
                    bonusMalus.DOKill();
                    bonusText.DOKill();
                    er.maggiore.DOColor(Color.green, 0.3f);
                    
                    bonusText.DOFade(1, 0.3f);

                    // The bonus is 20% of attack per step of b, rounded up, and never less than 1.
                    // For example, attack 7 with b 1 gives ceil(1.4) = 2, and the text reads
                    // "7+2".
                    int dmg = Mathf.CeilToInt(attack * 0.2f * b);
                    dmg = dmg == 0 ? 1 : dmg;
                    bonusMalus.text = attack.ToString() + "<color=green>" + dmg.ToString("+#;-#") + "</color>";
                    bonusMalus.DOFade(1, 0.3f);
                    er.minore.DOColor(Color.grey, 0.3f);
                }
                else if (b < 0)
                {
                    bonusMalus.DOKill();
                    bonusText.DOKill();
                    // For a negative value CeilToInt rounds toward zero, and a 0 result becomes
                    // -1. For example, attack 7 with b -1 gives ceil(-1.4) = -1, and attack 12
                    // gives ceil(-2.4) = -2, which reads "12-2".
                    int dmg = Mathf.CeilToInt(attack * 0.2f * b);
                    dmg = dmg == 0 ? -1 : dmg;
                    bonusMalus.text = attack.ToString() + "<color=red>" + dmg.ToString("+#;-#") + "</color>";
                    er.minore.DOColor(Color.red, 0.3f);
                    bonusMalus.DOFade(1, 0.3f);
                    bonusText.DOFade(1, 0.3f);
                }
                else if(attack > 0)
                {
                    noBonusText.DOKill();
                    noBonusText.DOFade(1, 0.3f);
                }
            }
            else if(er.element != receiver)
            {
                er.elementImage.DOKill();
                er.maggiore.DOKill();
                er.minore.DOKill();

                er.elementImage.DOColor(Color.grey, 0.3f);
                er.minore.DOColor(Color.grey, 0.3f);
                er.maggiore.DOColor(Color.grey, 0.3f);
            }
        }
    }

    public void HideElement()
    {
        foreach (ElementoDellaRuota er in elementi)
        {
            er.elementImage.DOColor(Color.white, 0.2f);
            er.maggiore.DOColor(Color.white, 0.1f);
            er.minore.DOColor(Color.white, 0.1f);
        }
        bonusMalus.DOFade(0, 0.2f);
        bonusText.DOFade(0, 0.2f);
        noBonusText.DOFade(0, 0.2f);
    }

    public void HideRuota()
    {
        // Clearing any unconsumed Enter trigger stops the animator from entering again after Exit.
        GetComponent<Animator>().ResetTrigger("Enter");
        GetComponent<Animator>().SetTrigger("Exit");
    }
}

[System.Serializable]
public class ElementoDellaRuota
{
    public Element element;
    public Image elementImage;
    public Image maggiore;
    public Image minore;
}
