/*
 * Sets the GameController's health to 15 whenever an instance starts. From the second instance on
 * it also changes the description trigger to a retry text, because the static counter is never
 * reset here and so counts starts across scene reloads.
 */
using UnityEngine;

public class SetHealthForEatTutorial : MonoBehaviour
{
	private GameControllerScript gameController;
	int valueToSet = 15;
	public static int instantionCounter = 0;

	// Use this for initialization
	void Start ()
	{
		gameController = GameObject.Find ("GameController").GetComponent<GameControllerScript> ();
		gameController.health = valueToSet;
		if (instantionCounter != 0) {
			transform.FindChild ("DescriptionTrigger").gameObject.GetComponent<TutorialDescription> ().descriptionText = "EAT GRASS BALL            (TRY AGAIN)";
		}
		instantionCounter++;
	}
}
