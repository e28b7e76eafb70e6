using UnityEngine;
using System.Collections;

/// <summary>
/// Records the player's first hit on this obstacle. TutorialPartDone reads alreadyHitByThisObstacle
/// to hold back the next part.
/// </summary>
public class ColliderControllerForObstacleTutorial : MonoBehaviour {
	public bool alreadyHitByThisObstacle;
	private BoxCollider2D myBoxCollider;
	// Use this for initialization
	void Start () {
		myBoxCollider = GetComponent<BoxCollider2D>();
	}

	//if being hit by player, set bool so spawned health decreasement can be set to infinite
	private void OnCollisionEnter2D(Collision2D other) {
		if (other.gameObject.CompareTag("Player") && !alreadyHitByThisObstacle)
		{
			alreadyHitByThisObstacle = true;
			StartCoroutine(DisableCollider());
		}

	}

	//collider is disabled so jump over doesn't trigger by accident
	private IEnumerator DisableCollider()
	{
		// The collider stays on for 0.3 s after the hit before it is disabled.
		yield return new WaitForSeconds (0.3f);
		myBoxCollider.enabled = false;
	}
}
