/*
 * Mirrors public flags onto the mission icon, the completion messages and the game controller's
 * health, once per frame. Because Update runs every frame, health stays pinned at 3 for as long as
 * enableHealthSetting is true. On the first frame that playYippieSound is true, the sound plays
 * once and the tutorial is recorded as played in both PlayerPrefs and LevelManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIControllerAndSetHealthForMissionCompleteTutorial : MonoBehaviour {
	private Image tutorialMissionIcon;
	private GameObject completedMessages, levelComplete;
	private AudioSource yippieSound;
	private GameControllerScript gameController;

	/// <summary>
	/// These flags are only read here, and Update applies them every frame, so a change shows on
	/// the next frame.
	/// </summary>
	public bool enableTutorialIcon = true, enableLevelComplete, playYippieSound, enableHealthSetting;
	private int healthValueToSet = 3;
	private bool yippieSoundAlreadyPlaying;

	void Start () {
		tutorialMissionIcon = GameObject.Find("TutorialMission").GetComponent<Image>();
		gameController = GameObject.Find("GameController").GetComponent<GameControllerScript>();
		Transform canvas = GameObject.Find("Canvas").transform;
		completedMessages = canvas.FindChild("CompletedMessages").gameObject;
		levelComplete = completedMessages.transform.FindChild("LevelCompleted").gameObject;
		yippieSound = gameObject.GetComponent<AudioSource>();
		enableTutorialIcon = true;
	}

	void Update () {
		tutorialMissionIcon.enabled = enableTutorialIcon;
		if (enableHealthSetting)
		{
			gameController.health = healthValueToSet;
		}
		completedMessages.SetActive(enableLevelComplete);
		levelComplete.SetActive(enableLevelComplete);
		// The yippieSoundAlreadyPlaying latch keeps the sound and the saved flag to a single run,
		// even while playYippieSound stays true.
		if (playYippieSound && !yippieSoundAlreadyPlaying)
		{
			yippieSoundAlreadyPlaying = true;
			yippieSound.Play();
			Debug.Log ("Set TutorialPlayed flag");
			PlayerPrefs.SetInt("TutorialAlreadyPlayed", 1);
			LevelManager.tutorialAlreadyPlayed = true;
			// Levels 2 and below are stepped back by one (for example, 2 becomes 1); higher levels
			// are left unchanged.
			if (LevelManager.currentLevel <= 2)
			{
				LevelManager.currentLevel -= 1;
			}
		}
	}
}
