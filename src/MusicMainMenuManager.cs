/*
 * Restarts the menu music when the MainMenu scene loads and stops it when in-game music starts,
 * tracking playback with a flag.
 */
using System;
using UnityEngine;

public class MusicMainMenuManager : MonoBehaviour
{
    /// <summary>
    /// The flag starts true, so PlayMainMenuMusic does nothing until StopMainMenuMusic has cleared
    /// it.
    /// </summary>
    private bool isAlreadyPlaying = true;

    private void OnLevelWasLoaded(int level)
    {
        if (Application.loadedLevelName.Equals("MainMenu"))
        {
            PlayMainMenuMusic();
        }
    }

    public void PlayMainMenuMusic()
    {
        if (!isAlreadyPlaying)
        {
            isAlreadyPlaying = true;
            GetComponent<AudioSource>().Play();
        }
    }

    public void StopMainMenuMusic()
    {
        isAlreadyPlaying = false;
        GetComponent<AudioSource>().Stop();
    }

    public void OnStartMusic(object source, EventArgs e)
    {
        StopMainMenuMusic();
    }
}
