/*
 * On the player's first entry into this 2D trigger, moves the main camera back to a fixed position
 * set in Start. Later entries do nothing because alreadyTriggered stays true for the object's
 * lifetime.
 */
using UnityEngine;

public class ResetCameraForFlyTutorial : MonoBehaviour
{
	
	private bool alreadyTriggered = false;
	private Transform cameraPosition;
	private Vector3 originalPosition;

	// Use this for initialization
	void Start ()
	{
		cameraPosition = GameObject.FindGameObjectWithTag("MainCamera").transform;
		originalPosition = new Vector3(0f, 30.35315f, -23.68182f);
	}
	
	void OnTriggerEnter2D (Collider2D col)
	{
		if (col.gameObject.CompareTag ("Player") && !alreadyTriggered) {
			alreadyTriggered = true;
			cameraPosition.position = originalPosition;
		}
	}
}
