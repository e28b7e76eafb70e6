/*
 * Runs a timed three-text explanation of the energy level through the shared TutorialTextScript
 * pop-up. The object's ObjectMover is removed so it stays put during the first texts, then
 * re-added before the third. Each step waits for its pop-up to fade out, plus two seconds, before
 * the next step starts.
 */
using UnityEngine;
using System.Collections;

public class HungerDescriptionTutorialScript : MonoBehaviour {
	private TutorialTextScript popUp;
	private Animation hintAnimations;
	private GameControllerScript gameController;

	private string[] allDescriptionTexts = new string[] {"That's Your ENERGY Level.", "It reduces CONSTANTLY...", "... and by HITTING OBSTACLES."};

	// Use this for initialization
	void Start () {
		//set things
		Destroy (GetComponent<ObjectMover>());
		popUp = GameObject.Find ("Canvas").transform.FindChild ("TutorialPopUp").FindChild ("TutorialExplanations").gameObject.GetComponent<TutorialTextScript> ();
		gameController = GameObject.Find ("GameController").GetComponent<GameControllerScript> ();
		hintAnimations = transform.FindChild ("HintAnimationButOtherNameForNotTriggeredByTutorialPartDoneScript").gameObject.GetComponent <Animation> ();

		//starts Description
		StartCoroutine (ShowDescriptionSequence ());
	}

	//Coroutine for whole description, starts the single animation and things depending on it (for spawning obstacle etc.)
	IEnumerator ShowDescriptionSequence()
	{
		for (int i = 0; i < allDescriptionTexts.Length; i++)
		{
			// Before the third text, the mover is restored and the obstacle-hit hint plays
			// alongside it.
			if (i == 2)
			{
				gameObject.AddComponent<ObjectMover>();
				hintAnimations.Play ("TutorialHungerAnimationHitObstacle");
			}
			
			// Each text is held fully visible for 3 seconds, on top of the pop-up's fade in and
			// fade out.
			yield return StartCoroutine (ShowDescriptionText (i, 3));
			
			// Once the first text closes, health is set to 50 and constant energy loss starts,
			// which matches what the second text describes.
			if (i == 0)
			{
				gameController.health = 50;
				gameController.StartNewConstantHungerCoroutine ();
				gameController.isTutorialForHunger = false;
				hintAnimations.Play ("TutorialHungerAnimation");
				hintAnimations.PlayQueued ("TutorialHungerAnimationConstantHunger");
			}
			
			yield return new WaitForSeconds (2);
		}
	}
	
	//shows the speech bubble and each explanationText with given duration
	IEnumerator ShowDescriptionText(int number, float duration)
	{
		yield return StartCoroutine (popUp.SetExplanationTextSynchronously (allDescriptionTexts [number], duration));
		yield return null;
	}
}
