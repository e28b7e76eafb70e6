/*
 * Moves a shepherd left each physics step at 1.2 times the controller's game speed.
 */
using UnityEngine;

public class ShepherdMover : MonoBehaviour
{

    private GameControllerScript gameController;

    private Rigidbody2D rb;
    private Vector2 speed;
    // Use this for initialization
    void Start()
    {
        gameController = GameObject.Find("GameController").GetComponent<GameControllerScript>();
        rb = GetComponent<Rigidbody2D>();
        speed = new Vector2(gameController.gameSpeed * 2, 0);
    }

    void FixedUpdate()
    {
        // The 1.2 factor is below the 1.7 used for barrels and the 2 used for dogs, so shepherds
        // move more slowly than both. The Start value is replaced before use.
        speed.x = gameController.gameSpeed * 1.2f;
        rb.MovePosition(rb.position - speed * Time.fixedDeltaTime);
    }
}
