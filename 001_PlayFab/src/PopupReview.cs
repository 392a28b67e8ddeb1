using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Review request popup. The saved value is either a final status or a date from which the next
/// prompt is counted.
/// </summary>
public class PopupReview : MonoBehaviour
{

    public GameObject canvas;
    public Button[] starButtons;
    public GameObject[] starFillImages;

    /// <summary>
    /// Mostra il popup di review se non e' gia' stata data la review ed e' passato un giorno
    /// </summary>
    public void Show()
    {
        string reviewData = SaveManager.Instance.GetReviewData();

        //Se ha dei dati
        if (reviewData.Length > 0)
        {
            if (reviewData.Equals("no-review") || reviewData.Equals("yes-review"))
            {
                return;
            }
        }
        else
        {
            //Se non ha dei dati salvati è la prima volta che gioca, imposto come data attuale per poterlo rimandare
            SaveManager.Instance.SetReviewData();
            return;
        }

        //Controllo se sono passate 24 ore dall'ultima volta
        System.DateTime cDate;
        // When the value cannot be parsed, cDate is left at its minimum value and the popup shows.
        System.DateTime.TryParse(reviewData, out cDate);

        // The popup shows only once more than 24 hours have passed since the saved date.
        if (System.DateTime.UtcNow > cDate.AddDays(1))
        {
            canvas.SetActive(true);
        }
    }

    /// <summary>
    /// Nasconde il popup senza eseguire altre azioni
    /// </summary>
    public void Hide()
    {
        canvas.SetActive(false);
    }


    /// <summary>
    /// Da il consenso per la review e apre un link con il pagina per lasciarla
    /// </summary>
    public void ButtonYesPressed()
    {
        SaveManager.Instance.SetReviewStatus("yes-review");
        Application.OpenURL(GameUtility.urlReview);
        canvas.SetActive(false);
    }

    /// <summary>
    /// Azione in base alle stelle messe, mostra le stelle e fa uscire il popup dopo un secondo
    /// </summary>
    /// <param name="indexStar"></param>
    public void ButtonStarPressed(int indexStar)
    {
        //Index parte da zero
        for (int i = 0; i <= indexStar; i++)
        {
            starFillImages[i].SetActive(true);
        }
        AnalyticsManager.Instance.TrackRatingOk(indexStar + 1);

        // Four or five stars go to the review page, and one to three stars postpone by a day; both
        // wait one second so the filled stars can be seen.
        if (indexStar > 2)
        {
            //Più di tre stelle apre la pagina per la review
            Invoke("ButtonYesPressed", 1f);
        }
        else
        {
            //Da una a tre stelle salva i dati per un giorno dopo
            Invoke("ButtonMaybePressed", 1f);
        }


    }

    /// <summary>
    /// Non da il consenso per la review, salva il dato per non farlo piu' dare
    /// </summary>
    public void ButtonNoPressed()
    {
        SaveManager.Instance.SetReviewStatus("no-review");
        AnalyticsManager.Instance.TrackRatingNo();
        canvas.SetActive(false);
    }

    /// <summary>
    /// Non da il consenso per la review, rimanda di un giorno
    /// </summary>
    public void ButtonMaybePressed()
    {
        SaveManager.Instance.SetReviewData();
        AnalyticsManager.Instance.TrackRatingLater();
        canvas.SetActive(false);
    }
}
