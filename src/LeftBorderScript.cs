using UnityEngine;
using System;

/// <summary>
/// Recycles a set of three ground or background tiles: whenever one reaches the left border, the
/// next one moves to the spawn point.
/// </summary>
public class LeftBorderScript : MonoBehaviour
{

	
	
	public GameObject ebene; 	
	public Transform ebeneSpawnPoint;
	
	public GameObject background;
                                   
	public Transform backgroundSpawnPoint;
	
	

	GameObject oldObject; 		//Old ebene or background.

	UnityEngine.Object newObjectTmp; //Temp Object to save new ebene or background

	Transform newObject; 		//New Ebene or background.
    
	
	private float xLength; 		//Sprite x Length.

	private float posX;   		//x Position where Sprite has to scroll to.

	
	private float distanceFactor;
	private int counter;

	// Use this for initialization
	void Start ()
	{

		posX = transform.position.x;
		
		//Mesh renderer unsichtbar machen
		gameObject.GetComponent<MeshRenderer>().enabled = false;
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.CompareTag("Ebene"))
		{
			int tmp;
			// Names must carry the index after the prefix, e.g. "Ebene1" gives 1; if parsing fails
			// tmp is 0.
			Int32.TryParse(col.name.Substring(5), out tmp);
			// Index (tmp+1)%3 wraps around, e.g. tile 2 moves tile 0, so the parent must have
			// exactly three children in that order.
			col.transform.parent.GetChild((tmp+1)%3).position = ebeneSpawnPoint.position;
		}
		else if (col.CompareTag("Background"))
		{
			int tmp;
			Int32.TryParse(col.name.Substring(10), out tmp);
			col.transform.parent.GetChild((tmp+1)%3).position = backgroundSpawnPoint.position;
		}


	}
}
