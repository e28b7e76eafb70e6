/*
 * Destroys its parent object when the player enters this trigger at least two units right of the
 * sheep's originPosX.
 */
using UnityEngine;

public class RampTestSheepPositionScript : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.tag.Equals("Player"))
		{


			SheepControl sheep = col.GetComponent<SheepControl>();
			
			if (sheep.transform.position.x >= sheep.originPosX + 2)
			{
				Debug.Log("Zu nah");
				Destroy(gameObject.transform.parent.gameObject);
			}
		}
	}
}
