using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Plays the GameOverAnimation and updates the score on the Canvas
/// </summary>
public class GameOverMenu : MonoBehaviour
{
	/// <summary>
	/// Not read anywhere in this class; its role lies outside what OnEnable does here.
	/// </summary>
	public GameObject gameObjectToStartNextLevel;

	/// <summary>
	/// This AudioClip is played, when a level is completed
	/// </summary>
	public AudioClip levelCompletedSound;
	
	/// <summary>
	/// Represents the CurrentLevel of the CompletedMessages
	/// </summary>
	private CurrentLevel currentLevel;
	
	/// <summary>
	/// Represents the SheepControl
	/// </summary>
	private SheepControl sheepControl;

	/// <summary>
	/// Runs each time the game over menu is activated, so every reward below is added again on each
	/// activation. The coin total is the sum of up to three parts: level completion, distance and a
	/// new highscore.
	/// </summary>
	void OnEnable ()
	{
		//State Machine
		BackButtonStateMachine.currentGameState = BackButtonStateMachine.GameStateInStateMachine.GameOver;

		// Both lookups throw if the named object or tag is absent, so the whole summary needs the
		// game scene's objects present.
		currentLevel = GameObject.Find("CompletedMessages").GetComponent<CurrentLevel>();
		sheepControl = GameObject.FindGameObjectWithTag("Player").GetComponent<SheepControl>();

		Transform gameOverSummary = transform.FindChild("GameOverCamera").FindChild ("GameOverCanvas").FindChild("Summary");

		//summary
		Transform sumOfCoins = gameOverSummary.FindChild ("SumOfWonCoinsDisplay");
		Text levelCompletedCoinsText = sumOfCoins.FindChild ("LevelCompleted").FindChild ("Value").gameObject.GetComponent<Text> ();
		Text metersReachedText = sumOfCoins.FindChild("Meters").FindChild("Description").gameObject.GetComponent<Text>();
		Text highscoreText = sumOfCoins.FindChild("NewHighscore").FindChild("Description").gameObject.GetComponent<Text>();
		Text highscoreValueText = sumOfCoins.FindChild("NewHighscore").FindChild("Value").gameObject.GetComponent<Text>();
		Text metersReachedCoinsText = sumOfCoins.FindChild("Meters").FindChild("Value").gameObject.GetComponent<Text>();
		Text sumOfWonCoinsGameOverText = sumOfCoins.FindChild("Sum").FindChild("Value").gameObject.GetComponent<Text>();
		//coin overview
		Text coinTextInGameOverMenu = gameOverSummary.FindChild ("CoinDisplayInGameOverMenu").FindChild ("CoinText").gameObject.GetComponent<Text> ();
		
		// Running total for this run. Example: a completed level at 320 m with a new highscore
		// gives 10 + 6 + 25 = 41.
		int coinsInThisGame = 0;
		
		// The completion bonus follows CurrentLevel.levelCompleted, while whether the completion
		// row is shown follows LevelManager.goToNextLevel further down.
		if (currentLevel.levelCompleted){
			coinsInThisGame += 10;
			levelCompletedCoinsText.text = "+10";
		}else{
			levelCompletedCoinsText.text = "0";
		}
		
		//CALCULATION: 50 meters -> +1 Coin
		int metersReachedCoins = sheepControl.meterCounter/50;
		
		// Integer division drops the remainder, so 49 m gives 0 coins and 120 m gives 2.
		coinsInThisGame += metersReachedCoins;
		
		metersReachedText.text = sheepControl.meterCounter + " m :";
		metersReachedCoinsText.text = "+" + metersReachedCoins;

		
		// Disable the PAUSE MENU, if it is still active
		try{
			// Find returns null for an inactive or absent overlay, and the catch turns that into a
			// no-op.
			if (GameObject.Find ("PauseMenuCanvasOverlay").activeSelf) {
				GameObject.Find ("PauseMenuCanvasOverlay").SetActive (false);
			}
		}catch(NullReferenceException){}
		
		
		//Disable the Clue Text
		try{
			// Find by tag only returns active objects, so the activeSelf check never skips
			// anything here.
			GameObject[] clues = GameObject.FindGameObjectsWithTag("ClueText");
			
			foreach (GameObject clue in clues){
				if (clue.activeSelf){
					clue.SetActive(false);
				}
			}
		}catch(NullReferenceException){}

		//Play the game over animation
		StartCoroutine (AsynchronousAnimationPlayer.Play (transform.FindChild ("GameOverCamera").gameObject.GetComponent<Animation> (), "GameOverAnimation", false, false));

		//mute the main camera's audio
		GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<AudioSource> ().enabled = false;
		
		// Starts this object's own audio right after the main camera's audio is turned off.
		this.GetComponent<AudioSource>().Play();
		
		//update highscore
		try{
			// Everything in this block is skipped when HighscoreManager is unavailable. Coins
			// already counted before the failure still get paid.
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			
			int newReachedMeters = player.GetComponent<SheepControl>().meterCounter; 
			
			string newHighscoreText = string.Empty;
			
			// Strictly greater, so equalling the old best gives no bonus and no new record.
			if (HighscoreManager.highScore < newReachedMeters){
				newHighscoreText = "NEW HIGHSCORE!";
				
				// The highscore is stored before the bonus is added. A later failure in this block
				// would keep the record but lose the 25 coins.
				HighscoreManager.SetNewHighScore(newReachedMeters);
				
				coinsInThisGame += 25;
				
				highscoreValueText.text = "+25";
			}else{
				newHighscoreText = "Highscore: " + HighscoreManager.highScore + " m";
				// Fades the value text to invisible instead of deactivating it, so the layout
				// keeps its slot.
				highscoreValueText.gameObject.GetComponent<CanvasRenderer>().SetAlpha(0.0f);
			}
			
			highscoreText.text = newHighscoreText;
		}catch(NullReferenceException){
			// Swallows the missing-manager case so the rest of the summary still shows.
			Debug.Log("Cannot use Highscores, because you started GameScence directly and not by clicking on start in the main menu, where the LevelManager (which contains the HighScores) is.");
		}
		
		//calculate and save the amount of coins
		CoinSystem.coins += coinsInThisGame;

		// Shown only after the coins have been added, so the two texts agree.
		sumOfWonCoinsGameOverText.text = "+" + coinsInThisGame;
		coinTextInGameOverMenu.text = "Your Coins: " + CoinSystem.coins;
		
		
		//Check if a button on the GameOverMenu should be named 
		//"Play Again" or is should have the label "Next Level"
		if (LevelManager.goToNextLevel) {
			transform.FindChild("GameOverCamera").FindChild("GameOverCanvas").FindChild("Panel").FindChild("PlayAgainOrGotoNextLevelButton").FindChild("Text").GetComponent<Text>().text = "Next Level";
			// The flag is reset once it has been used, so a later game over shows "Play Again"
			// unless it is set again.
			LevelManager.goToNextLevel = false;

			// Both coroutines wait on realtimeSinceStartup because Time.timeScale is 0 while this
			// menu is shown, and scaled waits would never finish.
			StartCoroutine(PlayLevelCompletedSound());
		} else {
			transform.FindChild("GameOverCamera").FindChild("GameOverCanvas").FindChild("Panel").FindChild("PlayAgainOrGotoNextLevelButton").FindChild("Text").GetComponent<Text>().text = "Play Again";
			// Without a level change the completion row is hidden by alpha. Its value text was
			// still set above.
			sumOfCoins.FindChild("LevelCompleted").FindChild("Description").gameObject.GetComponent<CanvasRenderer>().SetAlpha(0.0f);
			sumOfCoins.FindChild("LevelCompleted").FindChild("Value").gameObject.GetComponent<CanvasRenderer>().SetAlpha(0.0f);
		}

		StartCoroutine(PlayMainMenuMusic());
	}
	
	/// <summary>
	/// Switches to the main menu.
	/// </summary>
	public void GoToMainMenu ()
	{
		// The state is set before the scene load so the back button is handled as in the main
		// menu.
		BackButtonStateMachine.currentGameState = BackButtonStateMachine.GameStateInStateMachine.MainMenu;

		try{
			SoundEffectsControllerScript.PlaySoundEffect(SoundEffectsControllerScript.SoundEffect.BACK);
		}catch(NullReferenceException){
			Debug.Log("No SoundEffectsController found, maybe because you started the GameScene directly (maybe for Debugging)");
		}
		
		// The catch above only covers the sound, so a missing controller never blocks this load.
		Application.LoadLevel ("MainMenu");
	}
	
	/// <summary>
	/// Plays the next level.
	/// </summary>
	public void GoToNextLevel(){
		Debug.Log ("Next Level");
		
		try{
			SoundEffectsControllerScript.PlaySoundEffect(SoundEffectsControllerScript.SoundEffect.CLICK);
		}catch(NullReferenceException){
			Debug.Log("No SoundEffectsController found, maybe because you started the GameScene directly (maybe for Debugging)");
		}
		
		try{
			// The ad counter goes up before the new game starts, so each next-level press counts
			// toward ads.
			AdsControllerScript.IncrementAdsCounter();
		}catch(NullReferenceException){
			Debug.Log("There is no AdsController, maybe because you started the GameScene directly (maybe for Debugging)");
		}
		
		AfterGameOverScript.StartNewGame ();
	}

	/// <summary>
	/// Doubles your coins.
	/// </summary>
	public void DoubleYourCoins(){
		try{
			SoundEffectsControllerScript.PlaySoundEffect(SoundEffectsControllerScript.SoundEffect.CLICK);
		}catch(NullReferenceException){
			Debug.Log("No SoundEffectsController found, maybe because you started the GameScene directly (maybe for Debugging)");
		}

		try{
			// The reward is given elsewhere; nothing here changes the coin total.
			AdsControllerScript.ShowRewardedAd();
		}catch(NullReferenceException){
			Debug.Log("There is no AdsController, maybe because you started the GameScene directly (maybe for Debugging)");
		}
	}

	/// <summary>
	/// Plays the sound of a completed level.
	/// It has to wait a little bit, to allow the
	/// animation and the canon shoots to play.
	/// </summary>
	/// <returns>The level completed sound.</returns>
	private IEnumerator PlayLevelCompletedSound(){
		// Waits 3.65 s of real time, matching the animation before the sound plays.
		float playTime = Time.realtimeSinceStartup + 3.65f;
		
		while (Time.realtimeSinceStartup < playTime) {
			yield return null;
		}

		GetComponent<AudioSource>().PlayOneShot (levelCompletedSound);
	}

	/// <summary>
	/// Plays the main menu music.
	/// </summary>
	/// <returns>The main menu music.</returns>
	private IEnumerator PlayMainMenuMusic(){
		// Waits 6 s of real time before the menu music starts. This throws if no LevelManager
		// exists in the scene.
		float playTime = Time.realtimeSinceStartup + 6f;
		
		while (Time.realtimeSinceStartup < playTime) {
			yield return null;
		}

		GameObject.Find ("LevelManager").transform.FindChild ("MainMenuMusic").gameObject.GetComponent<MusicMainMenuManager> ().PlayMainMenuMusic ();
	}
}
