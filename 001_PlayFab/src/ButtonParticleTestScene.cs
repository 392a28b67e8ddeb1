using UnityEngine;
using UnityEngine.UI;

public class ButtonParticleTestScene : MonoBehaviour
{
    TestParticleScript tps;
    // Start is called before the first frame update
    void Start()
    {
        tps = FindObjectOfType<TestParticleScript>();
    }


    /// <summary>
    /// Relies on Start having found a TestParticleScript in the scene; otherwise tps is null here.
    /// </summary>
    public void ButtonPressed()
    {
        tps.Attack();
    }
}
