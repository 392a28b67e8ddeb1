using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SizeCheckSlot : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }
}
