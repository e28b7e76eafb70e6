using UnityEngine;

public class SetHealthForObstacleTutorial : MonoBehaviour {
	private GameControllerScript gameController;
	private int valueToSet = 25;

	//instantiationCounter is needed so the static DescriptionText is changed after first use instead of constant change
	public static int instantionCounter;


	// Use this for initialization
	void Start () {
		gameController = GameObject.Find ("GameController").GetComponent<GameControllerScript>();
		// Energy is reset to 25 every time this part spawns, including retries.
		gameController.health = valueToSet;

		//Set different DescriptionText, "try again" for example
		if (instantionCounter != 0)
		{
			gameObject.transform.FindChild("DescriptionTrigger").gameObject.GetComponent<TutorialDescription>().descriptionText = "Jump OVER the Obstacle           (TRY AGAIN)";
		}
		// The counter is static, so it counts across instances until TutorialSpawner.Awake sets it
		// back to 0.
		instantionCounter++;
	}
}
