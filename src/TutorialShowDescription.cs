using UnityEngine;
using System.Collections;

/// <summary>
/// Description trigger: on the first player contact it shows the part's text and then enables the
/// DoneTrigger.
/// </summary>
public class TutorialShowDescription : MonoBehaviour {
	private bool alreadyTriggered;
	private TutorialTextScript tutorialPopUp;

	// Use this for initialization
	void Start () {
		tutorialPopUp = GameObject.Find ("Canvas").GetComponentInChildren<TutorialTextScript> ();
	}

	//if being triggered: show description, enable popUp, start things for movement or destroy movement
	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.tag.Equals ("Player"))
		{
			if (!alreadyTriggered)
			{
				alreadyTriggered = true;
				// MissionCompleteTutorial gets no text and no DoneTrigger. Only its mover is
				// removed.
				if (!gameObject.transform.parent.gameObject.name.Contains("MissionCompleteTutorial"))
				{
					try{
						tutorialPopUp.SetExplanationText(gameObject.GetComponent<TutorialDescription>().descriptionText);
					}catch (System.NullReferenceException){Debug.Log("This Tutorial has no TutorialDescription Component");}
					StartCoroutine(EnableMission());
				}
				// Removing the parent's ObjectMover stops the part from moving.
				Destroy (gameObject.transform.parent.gameObject.GetComponent<ObjectMover>());
			}

		}
	}

	//Coroutine so mission is only enabled after popUp was enabled
	private IEnumerator EnableMission()
	{
		WaitForSeconds myWait = new WaitForSeconds (.1f);
		// Polls every 0.1 s until the fade-in has finished.
		while (!tutorialPopUp.popUpCompletelyEnabled)
		{
			yield return myWait;
		}
		yield return new WaitForSeconds (.7f);
		gameObject.transform.parent.FindChild("DoneTrigger").gameObject.SetActive (true);
		// Destroying this object also ends this coroutine, so this step must stay last.
		Destroy (gameObject);
	}

}
