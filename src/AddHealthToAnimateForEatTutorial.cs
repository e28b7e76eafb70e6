using UnityEngine;

public class AddHealthToAnimateForEatTutorial : MonoBehaviour
{
	public bool enableHealthSetting = false;
	private GameControllerScript gameController;
	int valueToSet = 30;

	// Use this for initialization
	void Start ()
	{
		gameController = GameObject.Find ("GameController").GetComponent<GameControllerScript> ();
		// Stays disabled until something enables it; then it holds health at 30 every frame while
		// enableHealthSetting is true.
		this.enabled = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (enableHealthSetting) {
			gameController.health = valueToSet;
		}
	}
}
