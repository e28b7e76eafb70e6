/*
 * Moves a dog left each physics step at twice the controller's game speed, using its Rigidbody2D.
 */
using UnityEngine;

public class DogMover : MonoBehaviour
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
        // With a game speed of 5, the dog moves 10 units per second, which is 0.2 per 0.02-second
        // step.
        speed.x = gameController.gameSpeed * 2;
        rb.MovePosition(rb.position - speed * Time.fixedDeltaTime);
    }
}
