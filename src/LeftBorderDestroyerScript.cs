using UnityEngine;

public class LeftBorderDestroyerScript : MonoBehaviour {


	//Objekt, dass außlerhalb links verschwindet, soll gelöscht werden
	void OnTriggerExit2D(Collider2D col)
	{
	    // Ground and background tiles are recycled by LeftBorderScript, so only other objects are
	    // destroyed when they leave.
	    if (!col.CompareTag("Ebene") && !col.CompareTag("Background"))
		{
			Destroy(col.gameObject);
		}
	}
}
