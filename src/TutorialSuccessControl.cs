using UnityEngine;
using System.Collections;

/// <summary>
/// Success check: its parent holds TutorialPartDone. If that part triggered and started the next
/// spawn, only the arrow plays; otherwise the same part is spawned again.
/// </summary>
public class TutorialSuccessControl : MonoBehaviour {

	private bool alreadyTriggered;
	private Animation arrowAnimation;

	// Use this for initialization
	void Start () {
		try {
			arrowAnimation = gameObject.transform.FindChild ("Arrow").gameObject.GetComponent<Animation> ();
		}catch (System.NullReferenceException){
		}
	}

	//don't spawn success if spawnNext was already called
	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.tag.Equals ("Player"))
		{
			if (!alreadyTriggered)
			{
				alreadyTriggered = true;
				if (!(transform.parent.gameObject.GetComponent<TutorialPartDone>().alreadyTriggered && transform.parent.gameObject.GetComponent<TutorialPartDone>().spawnNextWasStarted))
				{
					StartCoroutine (SpawnThisTutorialPartAgain());
				}
				else
				{
					if (arrowAnimation != null)
					{

						arrowAnimation.Play ();
					}
				}
			}

		}
	}

	//timer for a few seconds, so CameraSpeedTutorial and third description can show, destroy and spawn the same tutorialprefab
	private IEnumerator SpawnThisTutorialPartAgain()
	{
		yield return new WaitForSeconds (.5f);
		// The spawner is three levels up and the part root two levels up. The same index is
		// respawned, and the old copy is destroyed 2 s later.
		TutorialSpawner ts = gameObject.transform.parent.parent.parent.gameObject.GetComponent<TutorialSpawner>();
		ts.InstantiateWithIndex(ts.currentIndex);
		yield return new WaitForSeconds (2);
		Destroy (gameObject.transform.parent.parent.gameObject);
	}

}
