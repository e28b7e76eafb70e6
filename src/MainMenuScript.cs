using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Represents the main menu of the game and
/// provides functions for all Buttons in it.
/// </summary>
public class MainMenuScript : MonoBehaviour {
	
	/// <summary>
	/// The GameObject for the loadingScreen.
	/// </summary>
	private GameObject loadingScreen;

	/// <summary>
	/// Represents the loading screen container with its camera etc.
	/// </summary>
	private GameObject loadingScreenContainer;

	/// <summary>
	/// The GameObject for the loadingProgressBar.
	/// </summary>
	private Image loadingProgressBar;

	/// <summary>
	/// The Canvas GameObject.
	/// </summary>
	private GameObject canvas;

	/// <summary>
	/// The Canvas animation drives the options menu both ways. SetNewState waits on its isPlaying.
	/// </summary>
	private Animation optionsMenuAnimation;

	private OptionsMenuOption selectedOptionsMenuOption;

	private GameObject popUpMenu;

	/// <summary>
	/// Represents the select options in the popup menu
	/// </summary>
	public enum OptionsMenuOption{
		/// <summary>
		/// PROMOCODEEVALUATED covers all three evaluation results, and OK does nothing for it.
		/// </summary>
		TUTORIAL, RATE, EULA, QUIT, PROMOCODE, PROMOCODEEVALUATED
	};

	// Use this for initialization
	void Start () {
		// Let the game run at normal speed
		Time.timeScale = 1;

		//find some game objects in the scene and store them in private variables
		loadingScreen = GameObject.FindGameObjectWithTag("LoadingScreen");
		// Find must run while the container is still active, because Find skips inactive objects;
		// it is deactivated below.
		loadingScreenContainer = GameObject.Find("LoadingScreenActive");
		// The loading screen is reparented under the container so that turning the container on
		// shows it.
		loadingScreen.transform.SetParent (loadingScreenContainer.transform);
		loadingProgressBar = loadingScreen.transform.FindChild ("LoadingProgressBar").GetComponent<Image>();
		loadingProgressBar.fillAmount = 0.0f;
		canvas = GameObject.Find ("Canvas");
		
		//call necessary functions
		loadingScreenContainer.SetActive (false);
		// optionsMenuAnimation and canvas come from the same "Canvas" lookup.
		optionsMenuAnimation = GameObject.Find ("Canvas").GetComponent<Animation> ();
		
		popUpMenu = canvas.transform.FindChild ("PopUp").gameObject;

		//set the sound Onn or off
		canvas.transform.FindChild("OptionsMenu").FindChild("SoundButton").FindChild("DisabledImage").gameObject.SetActive(SoundEffectsControllerScript.Instance.soundDisabled);
	}

	/// <summary>
	/// Starts the level and plays a button click sound
	/// </summary>
	/// <param name="levelName">Level name.</param>
	public void StartLevelAndPlayClick(string levelName){
		// Always plays the click.
		StartLevel (levelName, true);
	}

	/// <summary>
	/// Starts the level and determines if a button click sound should be played
	/// </summary>
	/// <param name="levelName">Level name.</param>
	/// <param name="playClick">If set to <c>true</c> it plays a click sound.</param>
	public void StartLevel(string levelName, bool playClick){
		if (playClick) {
			SoundEffectsControllerScript.PlaySoundEffect(SoundEffectsControllerScript.SoundEffect.CLICK);
			}

		//disable all buttons and menus in the main menu
		GameObject.Find ("PlayButton").SetActive(false);
		// Find only reaches active objects, so this throws if the options menu or another button
		// is already inactive.
		GameObject.Find ("OptionsButton").SetActive(false);
		GameObject.Find ("OptionsMenu").SetActive (false);
		GameObject.Find ("PromocodeButton").SetActive(false);
		canvas.transform.FindChild("PopUp").gameObject.SetActive(false);

		Debug.Log ("LevelName: " + levelName + "   tutPlayed: " + LevelManager.tutorialAlreadyPlayed);
		//set the right levelName and store the playerprefs
		if (levelName.Equals ("GameScene") && !LevelManager.tutorialAlreadyPlayed) {
			// GameScene is redirected to the tutorial until it has been played once. Prefs are not
			// stored in that case.
			levelName = "Tutorial";
		} else {
			Debug.Log("Current Level: "+LevelManager.currentLevel);
			// Prefs are stored before the missions are created.
			PlayerPrefsController.StoreAllPlayerPrefs();
			LevelManager.CreateMissions();
		}
		
		// The load runs as a coroutine, so this object has to stay alive through the scene switch.
		StartCoroutine(LoadLevel (levelName));
	}

	/// <summary>
	/// Exits the game.
	/// </summary>
	public void ExitGame(){
		SoundEffectsControllerScript.PlaySoundEffect(SoundEffectsControllerScript.SoundEffect.BACK);
		Application.Quit ();
	}

	/// <summary>
	/// Opens the options menu.
	/// </summary>
	public void OpenOptionsMenu(){
		// Speed 1 from time 0 plays the fade forward.
		optionsMenuAnimation ["OptionsMenuFadeIn"].speed = 1.0f;
		optionsMenuAnimation ["OptionsMenuFadeIn"].time = 0.0f;
		optionsMenuAnimation.Play ();
		SoundEffectsControllerScript.PlaySoundEffect (SoundEffectsControllerScript.SoundEffect.SHOW_MENU_SLOW);

		//state machine
		BackButtonStateMachine.currentGameState = BackButtonStateMachine.GameStateInStateMachine.Undefined;
		// Undefined blocks back-button handling until the animation ends.
		StartCoroutine (SetNewState (BackButtonStateMachine.GameStateInStateMachine.OptionsMenu));
	}

	/// <summary>
	/// Closes the options menu.
	/// </summary>
	public void CloseOptionsMenu(){
		// Negative speed started at the clip's length plays the fade backward, closing the menu.
		optionsMenuAnimation ["OptionsMenuFadeIn"].speed = -1.0f;
		optionsMenuAnimation ["OptionsMenuFadeIn"].time = optionsMenuAnimation ["OptionsMenuFadeIn"].length;
		optionsMenuAnimation.Play ();
		SoundEffectsControllerScript.PlaySoundEffect (SoundEffectsControllerScript.SoundEffect.SHOW_MENU_SLOW);

		//state machine
		BackButtonStateMachine.currentGameState = BackButtonStateMachine.GameStateInStateMachine.Undefined;
		StartCoroutine (SetNewState (BackButtonStateMachine.GameStateInStateMachine.MainMenu));
	}

	/// <summary>
	/// Sets a new BackButtonStateMachine.GameStateInStateMachine state.
	/// </summary>
	/// <returns>The new state.</returns>
	/// <param name="newState">New state.</param>
	private IEnumerator SetNewState(BackButtonStateMachine.GameStateInStateMachine newState){
		// Waits out the fade so the back button can't act mid-animation.
		while (optionsMenuAnimation.isPlaying) {
			yield return null;
		}

		BackButtonStateMachine.currentGameState = newState;
	}
	
	/// <summary>
	/// Loads the level 
	/// and displays the loading progress.
	/// </summary>
	/// <returns>The level.</returns>
	private IEnumerator LoadLevel(string levelName){
		//activate the menus
		loadingScreenContainer.SetActive (true);

		// Only this component is passed; Destroy below removes the game object once loading is
		// done.
		Object.DontDestroyOnLoad(this);//keep this object alive while loading
		AsyncOperation asyncLoad = Application.LoadLevelAsync (levelName);
		
		//make the buttons temporarly a little transparent
		foreach (Image img in canvas.GetComponentsInChildren<Image>()) {
			// The loading elements stay fully opaque while the other images are set to 20% alpha.
			if (!img.gameObject.name.Equals("LoadingText") && !img.gameObject.name.Equals("LoadingProgressBar")) {
				img.color = new Color(1f, 1f, 1f, 0.2f);
			}
		}
		
		while(!asyncLoad.isDone){
			// AsyncOperation.progress can stop short of 1 before isDone becomes true, so the bar
			// may never reach full.
			loadingProgressBar.fillAmount = asyncLoad.progress;
			
			Color tmpColorFadeIn = new Color(1, 1, 1, asyncLoad.progress);
			loadingScreen.GetComponent<Image>().color = tmpColorFadeIn;
			
			yield return null;
		}
		
		//pause the game
		Time.timeScale = 0.0f;

		//reset application framerate
		Application.targetFrameRate = -1;
		
		//check device graphics level
		if (QualitySettings.GetQualityLevel() > 0) {
			// The quality level is only ever lowered to 0, never raised.
			QualitySettings.SetQualityLevel(0);
		}
		
		//object cleanup
		Destroy(this.gameObject);

		// The object is still destroyed when an earlier step throws. Sounds here throw when the
		// controller is missing, which the later methods catch.
		yield return null;
	}

	/// <summary>
	/// Opens the pop up menu.
	/// </summary>
	/// <param name="selectedOption">Selected option.</param>
	public void OpenPopUpMenu(string selectedOption){
		BackButtonStateMachine.currentGameState = BackButtonStateMachine.GameStateInStateMachine.MainMenuPopUp;

		Text descriptionText = popUpMenu.transform.FindChild ("DescriptionText").gameObject.GetComponent<Text> ();
		// The description, promocode text and input field are reset first so a reused pop-up
		// doesn't show leftovers.
		descriptionText.gameObject.SetActive (true);

		Text okButtonText = popUpMenu.transform.FindChild ("OKButton").FindChild ("Text").gameObject.GetComponent<Text> ();
		Text cancelButtonText = popUpMenu.transform.FindChild ("CancelButton").FindChild ("Text").gameObject.GetComponent<Text> ();


		//promocode stuff
		Text promocodeText = popUpMenu.transform.FindChild ("PromocodeText").gameObject.GetComponent<Text> ();
		promocodeText.gameObject.SetActive (false);
		
		InputField promocodeInput = popUpMenu.transform.FindChild ("PromocodeInputField").gameObject.GetComponent<InputField> ();
		promocodeInput.gameObject.SetActive (false);


		// An unknown option changes no texts and leaves the previous selection in place, but the
		// pop-up still opens.
		switch (selectedOption) {
		case "tutorial":
			selectedOptionsMenuOption = OptionsMenuOption.TUTORIAL;

			descriptionText.text = "Do you want to play the Tutorial?";

			okButtonText.text = "Yes";
			cancelButtonText.text = "No";
			break;
		case "rate":
			selectedOptionsMenuOption = OptionsMenuOption.RATE;

			descriptionText.text = "If you like \"My Sheep\", please rate it in the PlayStore. Thanks!";

			okButtonText.text = "Rate It Now";
			cancelButtonText.text = "Maybe Later";
			break;
		case "eula":
			selectedOptionsMenuOption = OptionsMenuOption.EULA;

			descriptionText.text = "Do you want to read the End-User License Agreement and the Privacy Policy?";

			okButtonText.text = "Yes";
			cancelButtonText.text = "No";
			break;
		case "quit":
			selectedOptionsMenuOption = OptionsMenuOption.QUIT;

			descriptionText.text = "Do you really want to quit?";

			okButtonText.text = "Yes";
			cancelButtonText.text = "No";
			break;
		case "promocode":
			selectedOptionsMenuOption = OptionsMenuOption.PROMOCODE;

			// The promocode view replaces the description with the input field.
			descriptionText.gameObject.SetActive(false);
			promocodeText.gameObject.SetActive(true);
			promocodeInput.gameObject.SetActive(true);

			okButtonText.text = "Get Coins";
			cancelButtonText.text = "Cancel";

			break;
		case "promocodeevaluation_positive":
			selectedOptionsMenuOption = OptionsMenuOption.PROMOCODEEVALUATED;

			// The amount in the text is fixed; the balance shown is the one read after evaluation.
			descriptionText.text = "Congratulations, you've got\n1.000 coins!\nNew Value on Your Account:\n" + CoinSystem.coins + " coins\n";
			
			okButtonText.text = "OK";
			cancelButtonText.text = "Cancel";
			break;
		case "promocodeevaluation_cheat":
			selectedOptionsMenuOption = OptionsMenuOption.PROMOCODEEVALUATED;
			
			descriptionText.text = "Sorry, Your Code was already used!";
			
			okButtonText.text = "OK";
			cancelButtonText.text = "Cancel";
			break;
		case "promocodeevaluation_invalid":
			selectedOptionsMenuOption = OptionsMenuOption.PROMOCODEEVALUATED;

			descriptionText.text = "Sorry, Your Code is invalid!";
			
			okButtonText.text = "OK";
			cancelButtonText.text = "Cancel";
			break;
		default:
			break;
		}

		popUpMenu.SetActive (true);
		PlaySoundEffect (true);
	}

	/// <summary>
	/// Determines what to do, after the ok button is pressed in the pop up menu
	/// </summary>
	public void PopUpMenuOK(){
		// The state is set to MainMenu even when OK opens the pop-up again, which then sets
		// MainMenuPopUp.
		BackButtonStateMachine.currentGameState = BackButtonStateMachine.GameStateInStateMachine.MainMenu;
		popUpMenu.SetActive (false);

		switch (selectedOptionsMenuOption) {
		case OptionsMenuOption.TUTORIAL:
			StartLevel ("Tutorial", true);
			break;
		case OptionsMenuOption.RATE:
			Application.OpenURL ("http://play.google.com/store/apps/details?id=example.app.mysheep");
			break;
		case OptionsMenuOption.EULA:
			Application.OpenURL ("http://www.studio.example/eula.php");
			break;
		case OptionsMenuOption.QUIT:
			Application.Quit ();
			break;
		case OptionsMenuOption.PROMOCODE:
			// Reads the input's displayed Text child, not InputField.text.
			string promocode = popUpMenu.transform.FindChild("PromocodeInputField").FindChild("Text").gameObject.GetComponent<Text>().text;
			
			// The evaluation result key reopens the same pop-up with a result message.
			OpenPopUpMenu(CoinSystem.EvaluatePromocode(promocode));
			break;
		case OptionsMenuOption.PROMOCODEEVALUATED:
			break;
		default:
			break;
		}

		// For PROMOCODE this click follows the one OpenPopUpMenu already played.
		PlaySoundEffect (true);
	}

	/// <summary>
	/// Closes te pop up menu and goes back to the options menu, if the user clicked no.
	/// </summary>
	public void PopUpMenuCancel(){
		// Cancel returns to the options menu, except for quit, which is opened from the main menu.
		BackButtonStateMachine.currentGameState = BackButtonStateMachine.GameStateInStateMachine.OptionsMenu;
		if (selectedOptionsMenuOption == OptionsMenuOption.QUIT) {
			BackButtonStateMachine.currentGameState = BackButtonStateMachine.GameStateInStateMachine.MainMenu;
		}
		popUpMenu.SetActive (false);
		PlaySoundEffect (false);
	}

	/// <summary>
	/// Refreshes the disabled icon from the controller's state after the change.
	/// </summary>
	public void DisableAllSounds(){
		SoundEffectsControllerScript.Instance.DisableSound();

		//set the sound Onn or off
		canvas.transform.FindChild("OptionsMenu").FindChild("SoundButton").FindChild("DisabledImage").gameObject.SetActive(SoundEffectsControllerScript.Instance.soundDisabled);
	}

	/// <summary>
	/// plays a sound effect, dependend on whether the user pressed ok or cancel
	/// </summary>
	/// <param name="positive">If set to <c>true</c> play a positive sound; otherwise play a negative sound.</param>
	private void PlaySoundEffect(bool positive){
		if (positive) {
			try{
				SoundEffectsControllerScript.PlaySoundEffect(SoundEffectsControllerScript.SoundEffect.CLICK);
			}catch(System.NullReferenceException){
				Debug.Log("No SoundEffectsController found");
			}
		} else {
			try{
				SoundEffectsControllerScript.PlaySoundEffect(SoundEffectsControllerScript.SoundEffect.BACK);
			}catch(System.NullReferenceException){
				Debug.Log("No SoundEffectsController found");
			}
		}
	}
}
