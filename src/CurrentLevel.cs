/*
 * Tracks the missions of the level being played, detects when all are completed (or when an item
 * boost forces completion), advances LevelManager.currentLevel once, and shows a timed completion
 * message with a one-off sound. Each frame, Update first runs the completion check. It then either
 * fills the pause menu with the level number and per-mission progress, or, when a mission event
 * has set a dirty flag, refreshes the in-game mission icons. Once a mission lookup throws,
 * sceneDirectlyStartedForDebugging switches mission handling off for the rest of the scene. After
 * completion, GetPlayedLevel subtracts one so the displays keep showing the finished level.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CurrentLevel : MonoBehaviour {
	
	
	public GameObject missionTextsContainer;

	public GameObject levelText;

	private Text[] missionTexts;

	private bool missionTextsInitialized;

    /// <summary>
    /// Starts true so the in-game icons are filled on the first frame that is not paused; mission
    /// events set it again, and it is cleared once the icons are redrawn.
    /// </summary>
    private bool someMissionStatusHasChanged = true;

	public bool levelCompleted;

	public GameObject missionIconsContainerInGame;
    private Image[] missionIconsInGame;

	private AudioSource audioSource;
    private bool missionCompleteSoundAlreadyPlayed;

	private GameControllerScript gameController;

    private bool sceneDirectlyStartedForDebugging;

	public bool levelCompletedByItemBoost;

    void Start ()
	{
		levelCompleted = false;
		try
		{
			// GameObject.Find returns null when no LevelManager object exists, so GetComponent
			// throws and is caught here; audioSource then stays null and PlayLevelCompleteSound
			// only logs instead of playing.
			audioSource = GameObject.Find("LevelManager").GetComponent<AudioSource>();
		}
		catch (NullReferenceException)
		{
            Debug.Log("No Level Manager found.(Maybe because you started the Tutorial directly and not by main menu(for debugging))");
        }
		gameController = GameObject.Find("GameController").GetComponent<GameControllerScript>();

		// Refreshes the in-game icons whenever a mission is completed (or no longer is).
		try
		{
			// If GetMissions returns null, the foreach throws NullReferenceException, which is
			// swallowed so the scene still starts without mission events.
			foreach (Mission mission in LevelManager.GetMissions(LevelManager.currentLevel))
			{
				mission.MissionStatusHasChanged += OnMissionStatusHasChanged;
			}
		}
		catch (NullReferenceException)
		{
		}
	}

	void Update ()
	{
		CheckIfLevelCompleted();

	    GameObject pauseMenuCanvasOverlay =
	        GameObject.Find("PauseMenuCanvasOverlay");
	    if (pauseMenuCanvasOverlay != null &&
            GameObject.Find("PauseMenuCanvasOverlay").activeSelf)
	    {
	        // Puts a space after each digit to match the spaced title, e.g. level 12 gives "1 2 "
	        // and the label "L e v e l  1 2 ".
	        string tempLevelString = GetPlayedLevel().ToString();
	        string spacedLevelString = string.Empty;

	        for (int i = 0; i < tempLevelString.Length; i++)
	        {
	            spacedLevelString = spacedLevelString + tempLevelString[i] + " ";
	        }

	        levelText.GetComponent<Text>().text = "L e v e l  " + spacedLevelString;



	        //Missions
            if (missionTexts == null)
            {
                // Allocated once from the child count; the loop below re-reads the Text of every
                // child on each paused frame.
                missionTexts = new Text[missionTextsContainer.transform.childCount];
            }

	        for (int i = 0; i < missionTextsContainer.transform.childCount; i++)
	        {
	            missionTexts[i] = missionTextsContainer.transform.GetChild(i).gameObject.GetComponent<Text>();
	        }

	        if (missionTexts.Length > 0)
	        {
	            // Blanks the first five slots so slots without a mission show nothing; this needs
	            // at least five children under the container.
	            for (int i = 0; i < 5; i++)
	            {
	                missionTexts[i].text = " ";
	            }

	            if (!sceneDirectlyStartedForDebugging)
	            {
	                try
	                {
                        // Counts from 1 for the displayed mission number, and the slot index is
                        // indexCount - 1; after the loop it equals the mission count plus one.
                        int indexCount = 1;

	                    foreach (var mission in GetPlayedLevelMissions())
	                    {
	                        missionTexts[indexCount - 1].text =
	                            "Mission " + (indexCount) + ": \n" +
                                mission.GetMissionDescription();

	                        if (!mission.GetMissionCompleted())
	                        {
	                            // Unfinished missions show progress such as "(3/10)" with the
	                            // checkmark hidden; finished ones get an empty progress text and a
	                            // visible checkmark.
	                            missionTexts[indexCount - 1].gameObject.transform.FindChild("Progress").FindChild("ProgressText")
	                                .GetComponent<Text>().text = "(" + mission.currentProgress + "/" + mission.missionValue + ")";

	                            missionTexts[indexCount - 1].gameObject.transform.FindChild("Progress").FindChild("Checkmark").gameObject.SetActive(false);
	                        }
	                        else
	                        {
	                            missionTexts[indexCount - 1].gameObject.transform.FindChild("Progress").FindChild("ProgressText")
	                                .GetComponent<Text>().text = string.Empty;

	                            missionTexts[indexCount - 1].gameObject.transform.FindChild("Progress").FindChild("Checkmark").gameObject.SetActive(true);
	                        }

	                        // The icon is created only once per slot, detected by its child name,
	                        // so repeated paused frames do not stack new icons.
	                        if (missionTexts[indexCount - 1].gameObject.transform.FindChild("MissionIcon") == null)
	                        {
	                            GameObject missionIcon = new GameObject("MissionIcon");

	                            Image imageMissionIcon = missionIcon.AddComponent<Image>();
	                            imageMissionIcon.sprite = mission.icon;

	                            missionIcon.transform.SetParent(missionTexts[indexCount - 1].gameObject.transform);
	                            missionIcon.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                                missionIcon.transform.localPosition = new Vector3(-120, 0, 0);
	                        }

	                        indexCount++;
	                    }

                        //Falls es nur eine Mission gibt,
                        //soll der Status neben der Missionsbeschreibung stehen
                        if (indexCount == 2)
                        {
                            // Reached only when exactly one mission was listed (indexCount ended
                            // at 2); the numbered header becomes a plain "Mission:" header, while
                            // the progress and checkmark children keep what the loop set.
                            Mission mission = GetPlayedLevelMissions()[0];
                            missionTexts[0].text =
                                "Mission: \n" +
                                mission.GetMissionDescription();
                        }
	                }
	                catch (NullReferenceException)
	                {
                        Debug.Log("Scene directly started and not by main menu (for debugging)");
                        // From here on, every mission block in Update and CheckIfLevelCompleted is
                        // skipped.
                        sceneDirectlyStartedForDebugging = true;
                    }
                }
            }
        }

        //In-Game-Missions
        else if (someMissionStatusHasChanged)
	    {
            // Cleared first, so only a later mission event causes another redraw; while the pause
            // menu is open this branch is not reached and the flag waits.
            someMissionStatusHasChanged = false;

	        missionIconsInGame = missionIconsContainerInGame.GetComponentsInChildren<Image>();

	        if (!sceneDirectlyStartedForDebugging)
	        {
	            try
	            {
	                int indexCount = 1;
	                foreach (var mission in GetPlayedLevelMissions())
	                {
						
	                    // Icons map to missions by position in the container; unfinished missions
	                    // show their icon opaque, and finished ones get alpha 0 so the icon
	                    // vanishes from the HUD.
	                    if (!mission.GetMissionCompleted())
	                    {
	                        missionIconsInGame[indexCount - 1].sprite = mission.icon;
	                        missionIconsInGame[indexCount - 1].color = new Color(Color.white.r, Color.white.g, Color.white.b, Color.white.a);

	                    }
	                    else
	                    {
	                        missionIconsInGame[indexCount - 1].sprite = mission.icon;
	                        missionIconsInGame[indexCount - 1].color = new Color(Color.white.r, Color.white.g, Color.white.b, 0);
	                    }
	                    indexCount++;
	                }
	            }
	            catch (NullReferenceException)
	            {
                    sceneDirectlyStartedForDebugging = true;
	            }
	            catch (IndexOutOfRangeException)
	            {
                    // Thrown when the level has more missions than icon Images; like a failed
                    // lookup, it turns mission handling off.
                    sceneDirectlyStartedForDebugging = true;
	            }
			}
	    }
    }

    /// <summary>
    /// Subscribed in Start to each mission's MissionStatusHasChanged; it only marks the HUD icons
    /// dirty and leaves the redraw to Update.
    /// </summary>
    public void OnMissionStatusHasChanged(object source, EventArgs e)
    {
        someMissionStatusHasChanged = true;

    }

    void CheckIfLevelCompleted()
	{
		// Starts true, so a level with no missions, or a check skipped because mission lookup has
		// failed, counts as completed.
		bool allMissionsCompleted = true;
		if (!sceneDirectlyStartedForDebugging)
	    {
	        try
	        {
				foreach(var mission in GetPlayedLevelMissions())
	            {

					// While a boost completion is pending or done, progress is not recomputed, so
					// the values forced to missionValue below are not overwritten on later frames.
					if (!levelCompletedByItemBoost)
					{
						mission.SetCurrentProgressByUpdate();
					}
					
					if (!mission.CheckIfMissionCompleted())
	                {
	                    allMissionsCompleted = false;
	                }
	            }
	        }
	        catch (NullReferenceException)
	        {
                Debug.Log("Scene directly started and not by main menu (for debugging)");
                sceneDirectlyStartedForDebugging = true;
            }
		}

	    // levelCompleted makes both branches fire at most once; currentLevel is incremented here,
	    // which is why GetPlayedLevel subtracts one afterwards.
	    if (allMissionsCompleted && !levelCompleted)
	    {
		    levelCompleted = true;
		    LevelManager.goToNextLevel = levelCompleted;
		    LevelManager.currentLevel++;
		    StartCoroutine(ShowLevelCompletedSuccess(Time.realtimeSinceStartup + 1.5f));
		}
        else if (levelCompletedByItemBoost  && !levelCompleted)
        {
            levelCompleted = true;
	        // Runs before the increment, so currentLevel still names the played level; filling
	        // every mission's progress lets the displays show them finished.
	        foreach(Mission m in LevelManager.GetMissions(LevelManager.currentLevel))
	        {
				m.currentProgress = m.missionValue;
				
			}
			
            LevelManager.goToNextLevel = levelCompleted;
            LevelManager.currentLevel++;
			StartCoroutine(ShowLevelCompletedSuccess(Time.realtimeSinceStartup + 1.5f));
        }
	}

    /// <summary>
    /// The level being played: currentLevel has already been incremented on completion, so one is
    /// subtracted for the finished level.
    /// </summary>
    int GetPlayedLevel()
    {
        return levelCompleted ? LevelManager.currentLevel - 1 : LevelManager.currentLevel;
    }

    Mission[] GetPlayedLevelMissions()
    {
        return LevelManager.GetMissions(GetPlayedLevel());
    }

    IEnumerator ShowLevelCompletedSuccess(float playTime)
	{
		Debug.Log("LevelCompleted");

		// Polls real time each frame rather than using WaitForSeconds, so this point is reached
		// 1.5 real seconds later even when timeScale is 0.
		while (Time.realtimeSinceStartup < playTime)
		{
		    yield return null;
		}

		if (!missionCompleteSoundAlreadyPlayed)
		{
            missionCompleteSoundAlreadyPlayed = true;
            PlayLevelCompleteSound();
		}
		transform.FindChild("LevelCompleted").gameObject.SetActive(true);

		// WaitForSeconds counts scaled time, so multiplying by timeScale keeps the message up for
		// about 1.5 real seconds: at timeScale 2 it waits 3 scaled seconds.
		yield return new WaitForSeconds(1.5f*Time.timeScale);

		transform.FindChild("LevelCompleted").gameObject.SetActive(false);

	}


    private void PlayLevelCompleteSound()
	{
	    // No sound plays in the tutorial; outside it, a null audioSource makes the next calls
	    // throw, and that is only logged.
	    if (!gameController.isTutorial)
	    {
            try
		    {
				audioSource.volume = 1;
                audioSource.PlayOneShot(audioSource.gameObject.GetComponent<LevelManager>().levelCompleteSound);

                //Create a temp-GameObject to set volume to default after 2 seconds
                GameObject go = new GameObject("GameObjectToSetDefaultAudioVolume");
		        // The coroutines run on a separate temporary object rather than this component;
		        // the host is destroyed at 5 seconds, after the volume reset at 2 seconds has
		        // already run.
		        go.AddComponent<MyMonoBehaviour>();
		        go.GetComponent<MyMonoBehaviour>().StartCoroutine(SetDefaultVolume(0.2f, (Time.realtimeSinceStartup + 2)));
		        go.GetComponent<MyMonoBehaviour>().StartCoroutine(DestroyTempObject(go, (Time.realtimeSinceStartup + 5)));
            }
		    catch (NullReferenceException)
		    {
		        Debug.Log("No AudioSource found. (Maybe because you started the Tutorial directly and not by main menu (for debugging))");
		    }
	    }
	}

    /// <summary>
    /// Holds the volume at 1 every frame until the real-time deadline, overriding any change made
    /// meanwhile, then sets the given volume (0.2 from PlayLevelCompleteSound).
    /// </summary>
    private IEnumerator SetDefaultVolume(float volume, float time)
    {
		while (Time.realtimeSinceStartup < time)
	    {
			if(audioSource.volume != 1)
			{
				audioSource.volume = 1;
			}
			yield return null;
		}

		audioSource.volume = volume;
	}

	private IEnumerator DestroyTempObject(GameObject objectToDestroy, float time)
	{
		while (Time.realtimeSinceStartup < time)
		{
		    yield return null;
		}

		// The null check skips an object Unity has already destroyed, such as on a scene change.
		if (objectToDestroy != null)
		{
		    Destroy(objectToDestroy);
		}
	}
	
}
