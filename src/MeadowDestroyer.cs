/*
 * Destroys this meadow object once the player's meter counter passes 1, checking once per second
 * in a coroutine started in Start.
 */
using UnityEngine;
using System.Collections;

public class MeadowDestroyer : MonoBehaviour
{
    private SheepControl sheepControl;
    // Use this for initialization
    void Start()
    {
        sheepControl = GameObject.FindGameObjectWithTag("Player").GetComponent<SheepControl>();
        StartCoroutine(DestroyMeadowAfterOneMeter());
    }

    IEnumerator DestroyMeadowAfterOneMeter()
    {
        WaitForSeconds myWait = new WaitForSeconds(1f);

        while (true)
        {
            // The check runs once a second, so destruction can lag the counter by up to a second.
            if (sheepControl.meterCounter > 1)
            {
                Destroy(gameObject);
            }

            yield return myWait;
        }
    }
}
