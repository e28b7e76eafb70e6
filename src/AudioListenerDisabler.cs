/*
 * Sets the global listener volume to 0 or 1 from the shared sound-off setting at start, and again
 * when that setting is toggled.
 */
using UnityEngine;

public class AudioListenerDisabler : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        SetAudioListenerDisabled(SoundEffectsControllerScript.Instance.soundDisabled);
    }

    public void SetAudioListenerDisabled(bool disable)
    {
        if (disable)
        {
            AudioListener.volume = 0;
        }
        else
        {
            AudioListener.volume = 1;
        }
    }
}
