using UnityEngine;

/// <summary>
/// Water that deals 10000 damage on contact with the player; this appears intended to be enough to
/// end the run.
/// </summary>
public class WaterScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            // Unlike obstacles, this has no once-only flag, so each new entry into the water deals
            // damage again.
            GameObject.Find("GameController").GetComponent<GameControllerScript>().ApplyDamage(10000);
        }
    }
}
