/*
 * Hides its own mesh and turns off the main camera's SmoothFollow2D at Start. When a collider
 * whose name contains Sheep enters, a trigger named rise turns following on and one named fall
 * turns it off.
 */
using UnityEngine;

public class UpperBorderScript : MonoBehaviour {

	private Camera myMainCamera;

	// Use this for initialization
	void Start () {
		gameObject.GetComponent <MeshRenderer>().enabled = false;
		myMainCamera = Camera.main;
		myMainCamera.gameObject.GetComponent <SmoothFollow2D>().enabled = false;
	}

	void OnTriggerEnter2D(Collider2D col){
		if (gameObject.name.Equals ("rise") && col.gameObject.name.Contains ("Sheep")) {
			myMainCamera.gameObject.GetComponent <SmoothFollow2D>().enabled = true;
		}

		if (gameObject.name.Equals ("fall") && col.gameObject.name.Contains ("Sheep")) {
			myMainCamera.gameObject.GetComponent <SmoothFollow2D>().enabled = false;
		}
	}
}
