/*
 * Drives a run by holding health and the hunger bar, raising Time.timeScale over time, watching
 * for piled-up background objects and toggling the pause menu. Health drops by one every
 * constantHungerTime seconds and through ApplyDamage, and it rises through FillHealth. Each change
 * hands a from/to pair to the bar, which FixedUpdate animates. The difficulty coroutine starts
 * only after the first unpause.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

public class GameControllerScript : MonoBehaviour
{
    public int gameSpeed = 20;

    public GameObject pauseMenu;

    public float difficult = 184.25f;
    [Tooltip("lower values are harder")]
    public float maxDifficult = 120f;
    private float enhanceDifficultyStep = 3f;
    public float timeIncreaseStep = 0.02f;
    public int health = 10;
    public int maxHealth;
    public float constantHungerTime = 5f;
    public int powerValueForGrassFressen = 5;
    public Image hasBoostImage;
    [HideInInspector]
    public bool isTutorial;
    [HideInInspector]
    public bool isTutorialForHunger;
    public bool hasBoost;
    public bool possibiltyForBoost;
    bool gameIsPaused;
    bool enhanceDifficultyAlreadyStarted;
    public bool gameOverTriggeredByBottomInTutorial;

    bool setGUI = true;

    float lerpTime;
    float tmpLerpTime;
    float lerpFraction;
    float lerpFrom;
    float lerpTo;
    Image healthGUI;

    void Start()
    {
        // Passing true flips gameIsPaused from false to true, so every run begins paused with the
        // startup menu shown.
        PauseToggle(true);

        // maxHealth is copied from the inspector value of health, so the bar's full scale follows
        // whatever health is set to.
        maxHealth = health;

        if (!isTutorial)
            StartCoroutine(GetConstantHunger());

        lerpTime = 0f;
        lerpFraction = 0f;
        lerpFrom = maxHealth;
        lerpTo = maxHealth - 1;

        healthGUI = GameObject.Find("HungerLevelImage").GetComponent<Image>();
    }

    void Update()
    {
        // The flag keeps later unpauses from starting a second coroutine, and once started the
        // coroutine never stops.
        if (!gameIsPaused && !enhanceDifficultyAlreadyStarted)
        {
            enhanceDifficultyAlreadyStarted = true;
            StartCoroutine(EnhanceDifficulty());
        }

        CheckIfTooMuchElements();

        hasBoostImage.enabled = hasBoost;
    }

    void FixedUpdate()
    {
        if (!isTutorialForHunger)
            UpdateHealthGUI();
    }

    IEnumerator EnhanceDifficulty()
    {
        while (true)
        {
            // WaitForSeconds counts scaled time, so multiplying by timeScale keeps each step near
            // enhanceDifficultyStep real seconds. If timeScale starts at 1.0, it reaches 1.3 after
            // about 15 steps of 0.02, roughly 45 s, and from then on it rises every second.
            yield return new WaitForSeconds(enhanceDifficultyStep * Time.timeScale);

            if (!isTutorial)
            {
                Time.timeScale += timeIncreaseStep;

                if (Time.timeScale >= 1.3f)
                    enhanceDifficultyStep = 1f;
            }
        }
    }

    public void StartNewConstantHungerCoroutine()
    {
        StartCoroutine(GetConstantHunger());
    }

    public IEnumerator GetConstantHunger()
    {
        while (true)
        {
            GetHunger(1);

            yield return new WaitForSeconds(constantHungerTime);
        }
    }

    void GetHunger(int value)
    {
        ApplyDamageImmediately(value, false);
    }

    public void ApplyDamage(int value)
    {
        ApplyDamageImmediately(value, true);
    }

    void ApplyDamageImmediately(int value, bool immediately)
    {
        // Direct damage sets both ends to the new value, so the bar jumps at once. Hunger passes
        // the old value as the start, so the bar slides down over the next phase.
        if (immediately)
        {
            health = health - value;
            SetHealthGUI(health, health);
        }
        else
        {
            int tmp = health;
            health = health - value;

            SetHealthGUI(tmp, health);
        }

        // Health 0 still counts as alive, and game over starts only at -1 or below.
        if (health <= -1)
        {
            //Schild in Position Verschieben
            GameObject.Find("GameOverLeft").GetComponent<GameOverScript>().PlayGameOverAnimation();
        }
    }

    public void FillHealth(int value)
    {
        health += value;
        if (health > maxHealth)
            health = maxHealth;

        SetHealthGUI(health, health);
    }

    void SetHealthGUI(float from, float to)
    {
        // Any change redraws the bar, also after a phase wrap has stopped it.
        setGUI = true;
        lerpFrom = from;
        lerpTo = to;
    }

    void UpdateHealthGUI()
    {
        tmpLerpTime = lerpTime;
        // Gives a phase in steps of 0.01 that repeats every constantHungerTime seconds. Example
        // with 5: Time.time 12.34 gives 2.34 / 5 = 0.468, rounded to 0.47, and going from 10 to 9
        // with maxHealth 10 fills 9.53 / 10 = 0.953.
        lerpTime = Mathf.Round((Time.time % 10) / (constantHungerTime) % 1 * 100) / 100;

        // When the phase wraps from above 0.9 to below 0.1, animation stops until the next health
        // change sets setGUI again.
        if (tmpLerpTime > 0.9 && lerpTime < 0.1)
        {
            setGUI = false;
            return;
        }

        if (setGUI)
            healthGUI.fillAmount = Mathf.Lerp(lerpFrom, lerpTo, lerpTime) / maxHealth;
    }

    void CheckIfTooMuchElements()
    {
        // Runs every frame. More than seven objects tagged Background or Ebene makes it log their
        // positions and counts and reload the current scene.
        if (GameObject.FindGameObjectsWithTag("Background").Length > 7 || GameObject.FindGameObjectsWithTag("Ebene").Length > 7)
        {
            GameObject[] bgs = GameObject.FindGameObjectsWithTag("Background");
            foreach (var item in bgs)
            {
                Debug.Log("PosX: " + item.transform.position.x);
            }

            Debug.Log("too Much Elements.    Backgrounds: " + GameObject.FindGameObjectsWithTag("Background").Length + "       Ebenen: " + GameObject.FindGameObjectsWithTag("Ebene").Length);
            Application.LoadLevel(Application.loadedLevel);
        }
    }

    public void PauseToggle(bool firstTime)
    {
        gameIsPaused = !gameIsPaused;

        if (!firstTime)
        {
            try
            {
                // Resuming plays CLICK and pausing plays BACK, and a missing sound controller is
                // caught so the menu still toggles.
                if (!gameIsPaused)
                {
                    SoundEffectsControllerScript.PlaySoundEffect(SoundEffectsControllerScript.SoundEffect.CLICK);
                }
                else
                {
                    SoundEffectsControllerScript.PlaySoundEffect(SoundEffectsControllerScript.SoundEffect.BACK);
                }
            }
            catch (NullReferenceException)
            {
                Debug.Log("No SoundEffectsController found, maybe because you started the TutorialScene directly (maybe for Debugging)");
            }

            pauseMenu.GetComponent<PauseMenuScript>().Activate(gameIsPaused);
        }
        else
        {
            pauseMenu.GetComponent<PauseMenuScript>().ShowMenuAtStartup();
        }
    }
}
