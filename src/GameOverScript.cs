/*
 * Ends a run when the player's collider enters this trigger by showing the game-over menu, hiding
 * the game UI and freezing time.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverScript : MonoBehaviour {

	private GameObject sheep;
	private Camera myCamera;
	public GameObject gameOverMenu;

	[Tooltip("Set this ONLY to TRUE for the GameOverBottom trigger in the Tutorial!")]
	public bool isBottomTriggerInTutorial = false;

	// Use this for initialization
	void Start () {
		this.gameObject.GetComponent<MeshRenderer>().enabled = false;
	}

	void OnTriggerEnter2D(Collider2D col){
		if (col.CompareTag ("Player")) {
			if (isBottomTriggerInTutorial){
				GameObject.Find ("GameController").GetComponent<GameControllerScript>().gameOverTriggeredByBottomInTutorial = true;
			}
			PlayGameOverAnimation();
		}
	}
	
	/// <summary>
	/// Setting timeScale to zero also stalls scaled timers, which is why GameOverMenu's coroutines
	/// wait on realtimeSinceStartup instead.
	/// </summary>
	public void PlayGameOverAnimation () {
		// Activate the Game Over Menu
		gameOverMenu.SetActive(true);
		
		// Disable the Game UI
		GameObject.Find("Canvas").SetActive(false);

		// Stop the game
		Time.timeScale = 0.0f;
	}
}
