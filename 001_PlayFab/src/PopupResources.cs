/*
 * Holds a yes/no dialog whose title, question and button labels are set by callers and whose
 * canvas Active and Disactive toggle. Both button handlers only write a debug log line; neither
 * hides the canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupResources : MonoBehaviour
{
    public GameObject canvas;
    public Text textTitle;
    
    public Text textQuestion;
    public Text textButtonNo;
    public Text textButtonYes;

    public void Disactive()
    {
        canvas.SetActive(false);
    }

    public void Active()
    {
        canvas.SetActive(true);
    }
    
    public void SetTitle(string text)
    {
        textTitle.text = text;
    }

    public void SetQuestion(string text)
    {
        textQuestion.text = text;
    }
    public void SetButtonNoText(string text)
    {
        textButtonNo.text = text;
    }
    public void SetButtonYesText(string text)
    {
        textButtonYes.text = text;
    }

    public void ButtonNoPressed()
    {
        Debug.Log("premuto il bottone NO");
    }

    public void ButtonYesPressed()
    {
        Debug.Log("premuto il bottone YES");
    }
}
