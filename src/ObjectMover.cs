/*
 * Slides this object left each frame by its speed times the frame time.
 */
using UnityEngine;

public class ObjectMover : MonoBehaviour
{
    private Vector3 pos;
    public float speed;

    private GameControllerScript gameController;

    void Start()
    {
        gameController = GameObject.Find("GameController").GetComponent<GameControllerScript>();
    }

    void Update()
    {
        // Objects tagged Background keep their inspector-set speed; all others take the game speed
        // each frame.
        if (!gameObject.tag.Equals("Background"))
        {
            speed = gameController.gameSpeed;
        }

        pos = transform.position;
        pos.x -= speed * Time.deltaTime;
        transform.position = pos;
    }
}
