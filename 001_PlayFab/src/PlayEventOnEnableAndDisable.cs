/*
 * Plays one FMOD event when the object is enabled and another when it is disabled. Awake creates
 * each instance once, only for a non-empty event path, and the same instance is started again on
 * every later enable or disable. Awake runs before the first OnEnable, so the enable sound is
 * ready for it.
 */
using UnityEngine;

public class PlayEventOnEnableAndDisable : MonoBehaviour
{
    public string onEnableEvent;

    public string onDisableEvent;

    FMOD.Studio.EventInstance onEnableSound;
    FMOD.Studio.EventInstance onDisableSound;

    void Awake()
    {
        if(onEnableEvent != null && onEnableEvent != string.Empty)
        {
            onEnableSound = FMODUnity.RuntimeManager.CreateInstance(onEnableEvent);
        }
        if (onDisableEvent != null && onDisableEvent != string.Empty)
        {
            onDisableSound = FMODUnity.RuntimeManager.CreateInstance(onDisableEvent);
        }
    }

    void OnEnable()
    {
        if(onEnableSound != null)
        {
            onEnableSound.start();
        }
    }

    void OnDisable()
    {
        if (onDisableSound != null)
        {
            onDisableSound.start();
        }
    }
}
