using UnityEngine;

public class SkipCheckTutorial2 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The first child is hidden until Update decides it may be shown.
        transform.GetChild(0).gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame: shown only while the game is running and leftSS is set.
        if (!GameManager.Instance.gameEnded && GameManager.Instance.leftSS != null)
        {
            transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }
    }
}
