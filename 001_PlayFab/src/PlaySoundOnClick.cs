using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the FMOD event when the Button on the same object is clicked; without a Button nothing is
/// hooked up.
/// </summary>
public class PlaySoundOnClick : MonoBehaviour {

    [FMODUnity.EventRef]
    public string PlayerStateEvent;

    Button btn;
    
	// Use this for initialization
	void Start ()
    { 
        btn = GetComponent<Button>();
        if (btn != null)
        {
            btn.onClick.AddListener(PlaySound);
        }
	}
	
    void PlaySound()
    {
        // A new instance is created on every click, and freed once it has played.
        FMOD.Studio.EventInstance sound = FMODUnity.RuntimeManager.CreateInstance(PlayerStateEvent);
        sound.start();
        sound.release();
    }
}
