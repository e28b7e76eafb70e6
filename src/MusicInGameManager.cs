/*
 * Waits until its own camera becomes the main camera. It then plays its audio, raises StartMusic
 * to the player object and the main-menu music, and disables itself.
 */
using System;
using UnityEngine;

public class MusicInGameManager : MonoBehaviour
{
    private GameObject sheep;
    private GameObject musicMainMenuManager;

    public event EventHandler StartMusic;

    protected virtual void OnStartMusic(object source, EventArgs e)
    {
        if (StartMusic != null)
        {
            StartMusic(this, e);
        }
    }

    private void Update()
    {
        if (Camera.main == gameObject.GetComponent<Camera>())
        {
            gameObject.GetComponent<AudioSource>().Play();

            if (sheep == null)
            {
                sheep = GameObject.FindGameObjectWithTag("Player");

                StartMusic += sheep.GetComponent<SheepControl>().OnStartMusic;
            }

            if (musicMainMenuManager == null)
            {
                try
                {
                    // If any object in this lookup chain is absent, a NullReferenceException is
                    // thrown and swallowed, so the scene runs on without the menu music
                    // subscriber.
                    musicMainMenuManager = GameObject.Find("LevelManager").transform.FindChild("MainMenuMusic").gameObject;

                    StartMusic += musicMainMenuManager.GetComponent<MusicMainMenuManager>().OnStartMusic;
                }
                catch (NullReferenceException)
                {
                }
            }

            // The event is raised only if at least one subscriber was found.
            if (sheep != null || musicMainMenuManager != null)
            {
                OnStartMusic(this, new EventArgs());
            }

            // Disabling this component stops Update, so playback and the subscriptions happen once
            // per enablement.
            gameObject.GetComponent<MusicInGameManager>().enabled = false;
        }
    }
}
