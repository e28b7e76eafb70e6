/*
 * When the player enters while GameController.hasBoost is already set, logs that and destroys this
 * object's parent together with everything under it.
 */
using UnityEngine;

public class TestSheepForBoostScript : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag.Equals("Player"))
        {
            if (GameObject.Find("GameController").GetComponent<GameControllerScript>().hasBoost)
            {
                Debug.Log("bereits Boost");
                Destroy(gameObject.transform.parent.gameObject);
            }
        }
    }
}
