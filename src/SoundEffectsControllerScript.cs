/*
 * Keeps one persistent sound-effects object across scenes, loads and saves the sound-off
 * preference, and plays menu clips through its own audio source. PlaySoundEffect relies on Awake
 * having set the instance and Start having stored the source.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundEffectsControllerScript : MonoBehaviour {
    
    public bool soundDisabled;

    [Tooltip("0: Click \n1: Back \n2: Show_Menu_Slow \n3: Show_Menu_Fast")]
    public AudioClip[] audioClips;

    private AudioSource audioSource;

    public enum SoundEffect
    {
        CLICK,
        BACK,
        SHOW_MENU_SLOW,
        SHOW_MENU_FAST
    }

    private static SoundEffectsControllerScript instance;
    public static SoundEffectsControllerScript Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        // The first instance becomes the singleton and survives scene loads; any later copy
        // destroys itself.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

            bool disableSound = false;

            // Only a stored 1 turns sound off; a missing key or any other value leaves it on.
            if (PlayerPrefs.HasKey("SoundDisabled"))
            {
                int loadDisabledValue = PlayerPrefs.GetInt("SoundDisabled");

                if (loadDisabledValue == 1)
                {
                    disableSound = true;
                }
            }

            instance.soundDisabled = disableSound;
        }
        else 
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        instance.audioSource = GetComponent<AudioSource>();
    }

    public static void PlaySoundEffect(SoundEffect soundEffect)
    {
        // A request made while any clip is playing is dropped, not queued.
        if (!instance.audioSource.isPlaying)
        {
            instance.audioSource.clip = null;

            // Each enum value maps to the array index shown in the tooltip, so audioClips needs at
            // least four entries.
            switch (soundEffect)
            {
                case SoundEffect.CLICK:
                    instance.audioSource.clip = instance.audioClips[0];
                    break;
                case SoundEffect.BACK:
                    instance.audioSource.clip = instance.audioClips[1];
                    break;
                case SoundEffect.SHOW_MENU_SLOW:
                    instance.audioSource.clip = instance.audioClips[2];
                    break;
                case SoundEffect.SHOW_MENU_FAST:
                    instance.audioSource.clip = instance.audioClips[3];
                    break;
            }

            instance.audioSource.Play();
        }
    }

    public void DisableSound()
    {
        // This toggles the flag, stores 1 or 0, then applies the new state to every active
        // AudioListenerDisabler.
        soundDisabled = !soundDisabled;

        if (soundDisabled)
        {
            PlayerPrefs.SetInt("SoundDisabled", 1);
        }
        else
        {
            PlayerPrefs.SetInt("SoundDisabled", 0);
        }

        AudioListenerDisabler[] audioListenerDisablers = FindObjectsOfType(typeof(AudioListenerDisabler)) as AudioListenerDisabler[];

        foreach (AudioListenerDisabler audioListenerDisabler in audioListenerDisablers)
        {
            audioListenerDisabler.SetAudioListenerDisabled(soundDisabled);
        }
    }
}
