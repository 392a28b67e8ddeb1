using UnityEngine;

/// <summary>
/// Static access to the utility components on this persistent object (colours, element icons,
/// chests) and to the review and news pages. Set when it wakes; a missing component is added.
/// </summary>
public class GameUtility : MonoBehaviour
{
	public static ColorUtility color;
	public static ElementUtility element;
	public static ChestUtility chest;
	public static string urlReview;
	public static string urlNews;

	[Header("Pagine esterne")]
	public string reviewUrlAndroid = "https://example.com/store/android";
	public string reviewUrlIos = "https://example.com/store/ios";
	public string newsUrl = "https://example.com/news";

	private static GameUtility current;

	void Awake()
	{
		if (current != null && current != this)
		{
			Destroy(gameObject);
			return;
		}
		current = this;
		DontDestroyOnLoad(gameObject);

		color = GetComponent<ColorUtility>();
		if (color == null)
			color = gameObject.AddComponent<ColorUtility>();
		element = GetComponent<ElementUtility>();
		if (element == null)
			element = gameObject.AddComponent<ElementUtility>();
		chest = GetComponent<ChestUtility>();
		if (chest == null)
			chest = gameObject.AddComponent<ChestUtility>();

		// The store page of the platform the game runs on.
		urlReview = Application.platform == RuntimePlatform.IPhonePlayer ? reviewUrlIos : reviewUrlAndroid;
		urlNews = newsUrl;
	}

	void OnDestroy()
	{
		if (current == this)
			current = null;
	}
}
