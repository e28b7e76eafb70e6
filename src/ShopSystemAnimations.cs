/*
 * Animates the switch between the pause menu and the shop in two phases of 50 steps, driven by
 * real time rather than timeScale. StartShopSystem or EndShopSystem sets the flags, and Update
 * forwards to StartAnimation or EndAnimation while movePauseMenu is true. In the first phase
 * (fadeOut) the outgoing panel slides away. fadeOutComplete then makes Update clear fadeOut and
 * restart movement, so stepCount counts back down to 0 while the incoming panel slides in. At the
 * end, fadeInComplete makes Update disable this component until the next call.
 */
using UnityEngine;

public class ShopSystemAnimations : MonoBehaviour
{
	//booleans
	private bool movePauseMenu = false;
	/// <summary>
	/// Set by an animation step when the first phase ends and consumed by Update on the same frame,
	/// which switches to the second phase.
	/// </summary>
	private bool fadeOutComplete = false;
	/// <summary>
	/// Set when the second phase ends; Update then disables the component so no more steps run.
	/// </summary>
	private bool fadeInComplete = false;
	private bool startAnimationBool = false;
	private bool endAnimationBool = false;
	
	//objects to move
	private Transform levelText = null;
	private Transform pauseMissions = null;
	private GameObject backToMainMenuButton = null;
	private GameObject continueButton = null;
	private GameObject continueButtonBackground = null;
	private GameObject itemsButton = null;
	private Transform shopText = null;
	private Transform coinDisplay = null;
	private Transform itemList = null;
	private Transform notEnoughCoinsPopUp = null;
	private Transform useItemButton = null;
	private Transform itemBoostDescription = null;
	
	private bool fadeOut = true;
	
	//animation
	private Vector3 moveText;
	private Vector3 moveCoinDisplay;
	private Vector3 moveItemsList;
	private Vector3 moveNotEnoughCoinsPopUp;
	private Vector3 moveUseItemButton;
	private Vector3 moveItemBoostDescription;
	/// <summary>
	/// Counts steps of the current phase: it rises 0→50 while fading out and falls 50→0 while
	/// fading in, so it is 0 between animations and neither start method resets it.
	/// </summary>
	private int stepCount = 0;
	
	//own fixed update
	private bool myFixedUpdateIsRunning = false;
	private float startOfFixedUpdate = 0f;
	/// <summary>
	/// Real time of the last step; steps run at most once per frame and only when more than 0.01 s
	/// has passed since this time.
	/// </summary>
	private float tmpTime;
	
	private GameObject inGameGUICanvas = null;
	
	/// <summary>
	/// Runs when StartShopSystem activates the object, so the references and step vectors are ready
	/// before the first step.
	/// </summary>
	void OnEnable ()
	{
		levelText = GameObject.Find ("PauseMenuCanvasOverlay").transform.FindChild ("LevelText");
		pauseMissions = GameObject.Find ("PauseMenuCanvasOverlay").transform.FindChild ("PauseMissions");
		backToMainMenuButton = GameObject.Find ("PauseMenuCanvasOverlay").transform.FindChild ("BackToMainMenuButton").gameObject;
		continueButton = GameObject.Find ("PauseMenuCanvasOverlay").transform.FindChild ("ContinueButton").gameObject;
		continueButtonBackground = GameObject.Find ("PauseMenuCanvasOverlay").transform.FindChild ("GreenBackgroundForBottom").gameObject;
		itemsButton = GameObject.Find ("PauseMenuCanvasOverlay").transform.FindChild ("ItemsButton").gameObject;
		
		shopText = transform.FindChild ("ShopText");
		coinDisplay = transform.FindChild ("CoinDisplay");
		itemList = transform.FindChild ("ItemList");
		notEnoughCoinsPopUp = transform.FindChild ("NotEnoughCoinsPopUp");
		useItemButton = transform.FindChild ("UseItemButton");
		itemBoostDescription = transform.FindChild ("ItemBoostDescription");
		
		moveText = new Vector3 (0f, 3.0f, 0f);
		moveCoinDisplay = new Vector3 (0f, 3.0f, 0f);
		// The item list and its neighbours travel 10 units per step, so 50 steps move them 500
		// units, while the texts move 3 × 50 = 150 units.
		moveItemsList = new Vector3 (0f, 10f, 0f);
		moveNotEnoughCoinsPopUp = new Vector3 (0f, 10f, 0f);
		moveUseItemButton = new Vector3 (0f, 10f, 0f);
		moveItemBoostDescription = new Vector3 (0f, 10f, 0f);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The step runs before the flag checks below, so a phase that ends in this call is handled
		// in the same Update.
		if (movePauseMenu == true) {
			MyFixedUpdate ();
		}
		
		if (fadeOutComplete == true) {
			fadeOutComplete = false;
			fadeOut = false;
			movePauseMenu = true;
		}
		
		if (fadeInComplete == true) {
			fadeInComplete = false;
			this.enabled = false;
		}
	}
	
	void MyFixedUpdate ()
	{
		if (startAnimationBool) {
			StartAnimation ();
		} else if (endAnimationBool) {
			EndAnimation ();
		}
	}
	
	void StartAnimation ()
	{
		// At 60 fps each step takes about one frame (16.7 ms), so each 50-step phase lasts about
		// 0.83 s.
		if (Time.realtimeSinceStartup > tmpTime + 0.01f) {
			tmpTime = Time.realtimeSinceStartup;
		
			if (fadeOut) {
				// The pause elements are shifted by +move for 50 steps, and EndAnimation shifts
				// them by −move the same number of times, which returns them to their start.
				if (stepCount < 50) {
					levelText.Translate (moveText);
					pauseMissions.Translate (moveItemsList);
					backToMainMenuButton.SetActive (false);
					continueButton.SetActive (false);
					continueButtonBackground.SetActive (false);
					itemsButton.SetActive (false);
					stepCount++;
				} else {
					movePauseMenu = false;
					fadeOutComplete = true;
				}
			} else if (stepCount > 0) {
				shopText.Translate (-moveText);
				coinDisplay.Translate (-moveCoinDisplay);
				itemList.Translate (-moveItemsList);
				notEnoughCoinsPopUp.Translate (-moveNotEnoughCoinsPopUp);
				useItemButton.Translate (-moveUseItemButton);
				itemBoostDescription.Translate (-moveItemBoostDescription);
				stepCount--;
			} else {
				movePauseMenu = false;
				fadeInComplete = true;
			
				startAnimationBool = false;
			
				// inGameGUICanvas is only assigned here, so EndAnimation relies on a completed
				// start animation before it can re-enable the canvas.
				inGameGUICanvas = GameObject.Find ("Canvas");
				inGameGUICanvas.SetActive (false);
			
				BackButtonStateMachine.currentGameState = BackButtonStateMachine.GameStateInStateMachine.Shop;
			}
		}
	}
	
	void EndAnimation ()
	{
		if (Time.realtimeSinceStartup > tmpTime + 0.01f) {
			tmpTime = Time.realtimeSinceStartup;
		
			if (fadeOut) {
				if (stepCount < 50) {
					shopText.Translate (moveText);
					coinDisplay.Translate (moveCoinDisplay);
					itemList.Translate (moveItemsList);
					notEnoughCoinsPopUp.Translate (moveNotEnoughCoinsPopUp);
					useItemButton.Translate (moveUseItemButton);
					itemBoostDescription.Translate (moveItemBoostDescription);
				
					stepCount++;
				} else {
					movePauseMenu = false;
					fadeOutComplete = true;
				}
			} else if (stepCount > 0) {
				levelText.Translate (-moveText);
				pauseMissions.Translate (-moveItemsList);
				stepCount--;
			} else {
				movePauseMenu = false;
				fadeInComplete = true;
			
				endAnimationBool = false;
			
				// Deactivating the object does not stop the current call, so the canvas, the
				// buttons and the state are still restored below.
				gameObject.SetActive (false);
				inGameGUICanvas.SetActive (true);
			
				backToMainMenuButton.SetActive (true);
				continueButton.SetActive (true);
				continueButtonBackground.SetActive (true);
				itemsButton.SetActive (true);
			
				BackButtonStateMachine.currentGameState = BackButtonStateMachine.GameStateInStateMachine.PauseMenu;
			}
		}
	}
	
	/// <summary>
	/// Activates the object first, so OnEnable caches the references before any step runs. The
	/// back-button state is Undefined while the shop slides in and becomes Shop only when the
	/// animation ends.
	/// </summary>
	public void StartShopSystem ()
	{
		gameObject.SetActive (true);
	
		BackButtonStateMachine.currentGameState = BackButtonStateMachine.GameStateInStateMachine.Undefined;
		
		try {
			SoundEffectsControllerScript.PlaySoundEffect (SoundEffectsControllerScript.SoundEffect.SHOW_MENU_FAST);
		} catch (System.NullReferenceException) {
			Debug.Log ("No SoundEffectsController found, maybe because you started the GameScene directly (maybe for Debugging)");
		}
	
		this.enabled = true;
	
		movePauseMenu = true;
		fadeOut = true;
		tmpTime = Time.realtimeSinceStartup;
		startAnimationBool = true;
		try {
			ItemReminder.ResetItemReminderCounter ();
		} catch (System.NullReferenceException) {
			Debug.Log ("There is no ItemReminder, maybe because you started the GameScene directly (maybe for Debugging)");
		}
		try {
			GameObject.Find ("PauseMenuCanvasOverlay").transform.FindChild ("ItemsButton").FindChild ("DescriptionHint").gameObject.SetActive (false);
		} catch {
			Debug.Log ("Description is not visible, so you don't have to disable it");
		}
	}
	
	public void EndShopSystem ()
	{
		// A failed purchase shows the pop-up, sets its back-button state and returns without
		// starting the closing animation.
		if (!gameObject.GetComponent<ShopSystemScript> ().BuyItem ()) {
			notEnoughCoinsPopUp.gameObject.SetActive (true);
			BackButtonStateMachine.currentGameState = BackButtonStateMachine.GameStateInStateMachine.NotEnoughCoinsPopUp;
			try {
				SoundEffectsControllerScript.PlaySoundEffect (SoundEffectsControllerScript.SoundEffect.CLICK);
			} catch (System.NullReferenceException) {
				Debug.Log ("No SoundEffectsController found, maybe because you started the GameScene directly (maybe for Debugging)");
			}
			return;
		}
	
		// From here on it mirrors StartShopSystem, with endAnimationBool selecting EndAnimation.
		BackButtonStateMachine.currentGameState = BackButtonStateMachine.GameStateInStateMachine.Undefined;
		
		try {
			SoundEffectsControllerScript.PlaySoundEffect (SoundEffectsControllerScript.SoundEffect.SHOW_MENU_FAST);
		} catch (System.NullReferenceException) {
			Debug.Log ("No SoundEffectsController found, maybe because you started the GameScene directly (maybe for Debugging)");
		}
	
		this.enabled = true;
	
		movePauseMenu = true;
		fadeOut = true;
		tmpTime = Time.realtimeSinceStartup;
		endAnimationBool = true;
	}
}
