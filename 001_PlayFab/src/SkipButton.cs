using UnityEngine;
using UnityEngine.UI;

public class SkipButton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }
}
