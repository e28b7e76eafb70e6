using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controls the player's sheep: jumping, speed and ramp boosts, and the distance it has run.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SheepControl : MonoBehaviour
{
    public float originPosX;
    public int meterCounter;
    public float jumpPower = 60;
    public float speedBoostSpeed = 10f;
    public AudioClip rampSound;
    public bool isTutorial;

    private Rigidbody2D rb;
    private GameControllerScript gameController;
    private float distance;
    private bool speedBoost;
    private bool flying;

    /// <summary>
    /// Everything the sheep currently touches; it counts as grounded while this is not empty.
    /// </summary>
    private List<GameObject> contacts = new List<GameObject>();

    void Start()
    {
        originPosX = transform.position.x;
        rb = GetComponent<Rigidbody2D>();
        gameController = GameObject.Find("GameController").GetComponent<GameControllerScript>();
    }

    void Update()
    {
        // The world scrolls left at gameSpeed; ten units of scrolling count as one metre.
        distance += gameController.gameSpeed * Time.deltaTime;
        meterCounter = (int)(distance / 10);
    }

    void FixedUpdate()
    {
        // Boosted, the sheep runs ahead; afterwards it runs back to its start x without passing it.
        if (speedBoost)
        {
            rb.position = new Vector2(rb.position.x + speedBoostSpeed * Time.fixedDeltaTime, rb.position.y);
        }
        else if (rb.position.x > originPosX)
        {
            rb.position = new Vector2(Mathf.MoveTowards(rb.position.x, originPosX, speedBoostSpeed * Time.fixedDeltaTime), rb.position.y);
        }
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        contacts.Add(other.gameObject);

        // The first touch after a ramp launch ends the flight, and the sheep runs back.
        if (flying)
        {
            flying = false;
            SpeedBoost(false);
        }
    }

    void OnCollisionExit2D(Collision2D other)
    {
        contacts.Remove(other.gameObject);
    }

    /// <summary>
    /// Called by the invisible jump button.
    /// </summary>
    public void Jump()
    {
        if (isGrounded())
        {
            rb.velocity = new Vector2(rb.velocity.x, jumpPower);
        }
    }

    public bool isGrounded()
    {
        // Objects destroyed while touched never send an exit, so they are dropped here.
        contacts.RemoveAll(c => c == null);
        return contacts.Count > 0;
    }

    public void SpeedBoost(bool boost)
    {
        speedBoost = boost;
    }

    public void Fly(float power)
    {
        rb.velocity = new Vector2(rb.velocity.x, power);
        flying = true;
        contacts.Clear();
    }

    public void playRampSound()
    {
        GetComponent<AudioSource>().PlayOneShot(rampSound);
    }

    public void OnStartMusic(object source, EventArgs e)
    {
        // The sheep's own sound starts together with the in-game music.
        GetComponent<AudioSource>().Play();
    }
}
