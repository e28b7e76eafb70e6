/*
 * Raises the GameController's possibiltyForBoost flag while this object exists, setting it in
 * Start and clearing it on destruction.
 */
using UnityEngine;

public class PossibilityForBoostScript : MonoBehaviour
{

    GameControllerScript gamecontroller;

    void Start()
    {
        gamecontroller = GameObject.Find("GameController").GetComponent<GameControllerScript>();
        gamecontroller.possibiltyForBoost = true;
    }

    void OnDestroy()
    {
        gamecontroller.possibiltyForBoost = false;
    }
}
