/*
 * On the player's first collision with this obstacle, plays a hit sound, flashes the camera's
 * point light red for 0.1 seconds and applies 10 damage through the game controller.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class ObstacleColliderScript : MonoBehaviour
{

    private AudioSource hitSound;

    private Light pointLight;
    private Color originalColor;

    private int damageValue = 10;
    /// <summary>
    /// Limits each obstacle to one hit, so repeated contacts with the player deal damage only once.
    /// </summary>
    private bool alreadyHitByThisObstacle;

    // Use this for initialization
    void Start()
    {
        hitSound = GetComponent<AudioSource>();
        GameObject cameraObject = GameObject.FindGameObjectWithTag("MainCamera");
        pointLight = cameraObject.transform.FindChild("Point Light 1").GetComponent<Light>();
        // The restore color is read once from the camera's settings, so the light always returns
        // to that color whatever it shows when the flash ends.
        originalColor = cameraObject.GetComponent<Settings>().originalPointLightColor;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.CompareTag("Player") && !alreadyHitByThisObstacle)
        {
            alreadyHitByThisObstacle = true;
            hitSound.Play();
            StartCoroutine(ChangeCameraColor());
            GameObject.Find("GameController").GetComponent<GameControllerScript>().ApplyDamage(damageValue);
        }
    }

    IEnumerator ChangeCameraColor()
    {
        pointLight.color = Color.red;

        yield return new WaitForSeconds(0.1f);

        pointLight.color = originalColor;
    }
}
