/*
 * Marks a tutorial part complete when the player enters its trigger. The pop-up fades out and,
 * unless the sibling Bush obstacle reports a hit, the optional rising text shows. The next part is
 * then spawned through the TutorialSpawner two levels up, and this part's parent is destroyed.
 * Until the trigger fires, a hint animation replays every second after an initial two-second wait.
 * TutorialSuccessControl reads spawnNextWasStarted to decide whether to respawn the part.
 */
using UnityEngine;
using System.Collections;

public class TutorialPartDone : MonoBehaviour {
	[HideInInspector]
	public bool alreadyTriggered;
	public bool spawnNextWasStarted;
	private Animation hintAnimation;
	private GameObject risingText;
	private TutorialTextScript tutorialPopUp;
	private ColliderControllerForObstacleTutorial hitByObstacleTester;
	private bool hitByObstacle;
	// Use this for initialization
	void Start () {
		tutorialPopUp = GameObject.Find ("Canvas").GetComponentInChildren<TutorialTextScript> ();
		// Each optional object is looked up in turn; if it is missing, the NullReferenceException
		// is swallowed and the field stays null, which later code checks for.
		try{risingText = transform.FindChild("RisingText").gameObject;}catch (System.NullReferenceException){}
		try{hintAnimation = transform.parent.FindChild("HintAnimation").gameObject.GetComponent<Animation>();}catch (System.NullReferenceException){}
		try{hitByObstacleTester = transform.parent.FindChild("Bush").GetComponent<ColliderControllerForObstacleTutorial>();}catch (System.NullReferenceException){}

		StartCoroutine(ShowExtraHint());
	}

	//if being triggered: spawn next tutorialpart and disable this popUp
	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.tag.Equals ("Player"))
		{
			if (!alreadyTriggered)
			{
				alreadyTriggered = true;
				StartCoroutine(tutorialPopUp.DisablePopUp());
				if (hitByObstacleTester != null)
				{
					hitByObstacle = hitByObstacleTester.alreadyHitByThisObstacle;
				}
				// A hit obstacle leaves the part unfinished: nothing spawns and
				// spawnNextWasStarted stays false, so TutorialSuccessControl respawns this same
				// part.
				if (!hitByObstacle)
				{
					if (risingText != null)
					{
						risingText.SetActive(true);
					}
					StartCoroutine (SpawnNext ());
					spawnNextWasStarted = true;
				}
			}


		}


	}

	//timer between triggering and spawning, next prefab is instantiated and this prefab is destroyed
	private IEnumerator SpawnNext()
	{
		// The delay before spawning depends on the parent's name (for example, a FlyTutorial part
		// waits 3.2 s); names that match none of the checks wait 0.5 s.
		if (gameObject.transform.parent.gameObject.name.Contains("CollectBoostTutorial"))
		{
			yield return new WaitForSeconds (1.7f);
		}
		else if (gameObject.transform.parent.gameObject.name.Contains("FlyTutorial"))
		{
			yield return new WaitForSeconds (3.2f);
		}
		else if (gameObject.transform.parent.gameObject.name.Contains("MissionCompleteTutorial"))
		{
			yield return new WaitForSeconds (5f);
		}
		else
		{
			yield return new WaitForSeconds (0.5f);
		}
		gameObject.transform.parent.parent.gameObject.GetComponent<TutorialSpawner>().InstantiateNext();
		yield return new WaitForSeconds (2);
		Destroy (gameObject.transform.parent.gameObject);

	}

	//hints are enabled after a certain time for long, convoluted which have to be done
	private IEnumerator ShowExtraHint()
	{
		yield return new WaitForSeconds (2);
		while (!alreadyTriggered) 
		{
			if (hintAnimation != null)
			{
				hintAnimation.Play ();
			}
			yield return new WaitForSeconds (1);

		}
	}

}
