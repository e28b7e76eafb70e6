/*
 * Builds the tutorial's game-over screen each time its object becomes active. On activation it
 * sets the back-button state to GameOver, hides the pause overlay and any clue texts, and plays
 * the camera animation in real time. It also records a highscore, awards coins for a completed
 * level and fills the summary texts. Two coroutines delay a sound and the main-menu music by real
 * time. The buttons call GoToMainMenu or GoToNextLevel, and the shared results live in static
 * fields of LevelManager, HighscoreManager and CoinSystem.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameOverMenuForTutorial : MonoBehaviour
{
	
	public GameObject gameObjectToStartNextLevel;
	public AudioClip levelCompletedSound;
	private CurrentLevel currentLevel;
	private SheepControl sheepControl;

	/// <summary>
	/// Runs on every activation, so the coin award and highscore check below happen again each time
	/// the object is enabled.
	/// </summary>
	void OnEnable ()
	{
		BackButtonStateMachine.currentGameState = BackButtonStateMachine.GameStateInStateMachine.GameOver;
		
		sheepControl = GameObject.FindGameObjectWithTag ("Player").GetComponent<SheepControl> ();
		
		// The summary texts are reached by a fixed child path, and renaming any child on that path
		// makes OnEnable throw a NullReferenceException.
		Transform summary = transform.FindChild ("GameOverCamera").FindChild ("GameOverCanvas").FindChild ("Summary");
		Transform sumOfWonCoins = summary.FindChild ("SumOfWonCoinsDisplay");
		Text tmpLevelCompleted = sumOfWonCoins.FindChild ("LevelCompleted").FindChild ("Value").gameObject.GetComponent<Text> ();
		Text tmpSum = sumOfWonCoins.FindChild ("Sum").FindChild ("Value").gameObject.GetComponent<Text> ();
		Text yourCoinsText = summary.FindChild ("CoinDisplayInGameOverMenu").FindChild ("CoinText").gameObject.GetComponent<Text> ();
	
		// Coins earned on this screen; it starts at 0 and only the level-completed branch adds to
		// it.
		int tmpWonCoins = 0;
	
		
		
		// GameObject.Find only returns active objects, so an already hidden overlay yields null,
		// the activeSelf access throws, and the empty catch swallows it.
		try {
            if (GameObject.Find("PauseMenuCanvasOverlay").activeSelf) {
                GameObject.Find("PauseMenuCanvasOverlay").SetActive(false);
            }
		} catch (System.NullReferenceException) {
		}

		try {
			GameObject[] cluesInLevel = GameObject.FindGameObjectsWithTag ("ClueText");
			foreach (GameObject go in cluesInLevel) {
				if (go.activeSelf) {
					go.SetActive (false);
				}
			}
		} catch (System.NullReferenceException) {
		}

		// Passing useTimeScale false makes the clip advance by real time, so it animates even when
		// Time.timeScale is 0.
		StartCoroutine (AsynchronousAnimationPlayer.Play (transform.FindChild ("GameOverCamera").gameObject.GetComponent<Animation> (), "GameOverAnimationForTutorial", false, false));

		GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<AudioSource> ().enabled = false;
	
		//Get Sheep and get meters done
		try {
			GameObject sheep = GameObject.FindGameObjectWithTag ("Player");
			int meterDone = sheep.GetComponent<SheepControl> ().meterCounter;
			string description = string.Empty;
			// Only a strictly greater distance counts as a highscore; for example, with a
			// highscore of 120, a run of 150 stores 150, while a run of 120 keeps it and hides the
			// NewHighscore value.
			if (HighscoreManager.highScore < meterDone) {
				//SET NEW HIGHSCORE
				description = "NEW HIGHSCORE!";
				HighscoreManager.SetNewHighScore (meterDone);
			} else {
				description = "Highscore: " + HighscoreManager.highScore + " m";
				sumOfWonCoins.FindChild ("NewHighscore").FindChild ("Value").gameObject.GetComponent<CanvasRenderer> ().SetAlpha (0.0f);
			}
		} catch (System.NullReferenceException) {
			Debug.Log ("Cannot use Highscores, because you started GameScence directly and not by clicking on start in the main menu, where the LevelManager (which contains the HighScores) is.");
		}
	
	
		// The flag is cleared after use, so a later activation shows "Play Again" and awards no
		// coins unless the flag is set again.
		if (LevelManager.goToNextLevel) {
			transform.FindChild ("GameOverCamera").FindChild ("GameOverCanvas").FindChild ("Panel").FindChild ("PlayAgainOrGotoNextLevelButton").FindChild ("Text").gameObject.GetComponent<Text> ().text = "Next Level";
			LevelManager.goToNextLevel = false;
			tmpWonCoins += 10;
			tmpLevelCompleted.text = "+10";
			StartCoroutine (PlayLevelCompletedSound ());
		} else {
			transform.FindChild ("GameOverCamera").FindChild ("GameOverCanvas").FindChild ("Panel").FindChild ("PlayAgainOrGotoNextLevelButton").FindChild ("Text").gameObject.GetComponent<Text> ().text = "Play Again";	
			sumOfWonCoins.FindChild ("LevelCompleted").FindChild ("Description").gameObject.GetComponent<CanvasRenderer> ().SetAlpha (0.0f);
			sumOfWonCoins.FindChild ("LevelCompleted").FindChild ("Value").gameObject.GetComponent<CanvasRenderer> ().SetAlpha (0.0f);
		}
		// For example, with 40 coins a completed level gives 50 and shows "+10"; otherwise coins
		// stay at 40 and "+0" is shown.
		CoinSystem.coins += tmpWonCoins;
		tmpSum.text = "+" + tmpWonCoins;
		yourCoinsText.text = "Your Coins: " + CoinSystem.coins;
	
		StartCoroutine (PlayMainMenuMusic ());

		// Only a game over flagged as coming from the bottom in the tutorial changes the heading;
		// every other case keeps the prefab's text.
		if (GameObject.Find ("GameController").GetComponent<GameControllerScript> ().gameOverTriggeredByBottomInTutorial) {
			transform.FindChild ("GameOverCamera").FindChild ("GameOverCanvas").FindChild ("Panel").FindChild ("GameOverText").GetComponent<Text> ().text = "Tutorial failed";
		}
	}
	
	/// <summary>
	/// Sets the back-button state before loading the scene; a missing sound controller is only
	/// logged and does not stop the load.
	/// </summary>
	public void GoToMainMenu ()
	{
		BackButtonStateMachine.currentGameState = BackButtonStateMachine.GameStateInStateMachine.MainMenu;
		try {
			SoundEffectsControllerScript.PlaySoundEffect (SoundEffectsControllerScript.SoundEffect.BACK);
		} catch (System.NullReferenceException) {
			Debug.Log ("No SoundEffectsController found, maybe because you started the TutorialScene directly (maybe for Debugging)");
		}
		Application.LoadLevel ("MainMenu");
	}
	
	public void GoToNextLevel ()
	{
		try {
			SoundEffectsControllerScript.PlaySoundEffect (SoundEffectsControllerScript.SoundEffect.CLICK);
		} catch (System.NullReferenceException) {
			Debug.Log ("No SoundEffectsController found, maybe because you started the TutorialScene directly (maybe for Debugging)");
		}
		
		AfterGameOverScript.StartNewGame ();
	}
	
	/// <summary>
	/// Polls realtimeSinceStartup every frame rather than using WaitForSeconds, which follows
	/// timeScale, so the 0.5 s delay also passes while the game is time-scaled to zero.
	/// </summary>
	IEnumerator PlayLevelCompletedSound ()
	{
		float playTime = Time.realtimeSinceStartup + 0.5f;
		while (Time.realtimeSinceStartup < playTime) {
			yield return null;
		}
		GetComponent<AudioSource> ().PlayOneShot (levelCompletedSound);
	}
	
	/// <summary>
	/// Waits 1.0 s of real time in the same way, then looks up the music object under LevelManager,
	/// which throws if LevelManager is absent.
	/// </summary>
	IEnumerator PlayMainMenuMusic ()
	{
		float playTime = Time.realtimeSinceStartup + 1.0f;
		while (Time.realtimeSinceStartup < playTime) {
			yield return null;
		}
		GameObject.Find ("LevelManager").transform.FindChild ("MainMenuMusic").gameObject.GetComponent<MusicMainMenuManager> ().PlayMainMenuMusic ();
	}
}
