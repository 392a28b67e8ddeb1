/*
 * Shows a badge counting unseen news: the count from PlayFabManager minus the count saved by
 * SaveManager; opening the news page saves the current count and hides the badge.
 */
using UnityEngine;
using TMPro;

public class ButtonHomeNews : MonoBehaviour
{
    public TextMeshProUGUI numOfNews;
    public GameObject iconNumOfNews;

    void Start()
    {
        numOfNews.gameObject.SetActive(false);
        iconNumOfNews.SetActive(false);

        int webNews = PlayFabManager.Instance.GetWebNews();
        int prefsNews = SaveManager.Instance.GetWebNews();
        // Example: 7 from the server and 5 saved shows 2; zero or less keeps the badge hidden.
        int numNewsToShow = webNews - prefsNews;

        if (numNewsToShow > 0)
        {
            numOfNews.gameObject.SetActive(true);
            iconNumOfNews.SetActive(true);
            numOfNews.text = numNewsToShow.ToString();
        }

    }

    public void OpenExternalBrowser()
    {
        SaveManager.Instance.SetWebNews(PlayFabManager.Instance.GetWebNews());
        numOfNews.gameObject.SetActive(false);
        iconNumOfNews.SetActive(false);
        Application.OpenURL(GameUtility.urlNews);
    }
}
