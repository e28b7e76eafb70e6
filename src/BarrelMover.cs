/*
 * Moves a barrel left each physics step at 1.7 times the controller's game speed, while spinning
 * its child mesh about the vertical axis.
 */
using UnityEngine;

public class BarrelMover : MonoBehaviour
{

    private GameObject mesh;
    private GameControllerScript gameController;

    private Rigidbody2D rb;
    private Vector2 speed;
    // Use this for initialization
    void Start()
    {
        mesh = transform.FindChild("Mesh").gameObject;
        gameController = GameObject.Find("GameController").GetComponent<GameControllerScript>();
        rb = GetComponent<Rigidbody2D>();
        speed = new Vector2(gameController.gameSpeed * 2, 0);
    }

    void FixedUpdate()
    {
        // Game speed is read again every step, so speed changes apply at once. The value set in
        // Start is replaced before it is ever used.
        speed.x = gameController.gameSpeed * 1.7f;
        rb.MovePosition(rb.position - speed * Time.fixedDeltaTime);

        mesh.transform.Rotate(0f, 50.0f * Time.fixedDeltaTime, 0f);
    }
}
