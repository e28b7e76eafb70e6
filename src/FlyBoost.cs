/*
 * Launches the sheep off a ramp. When an object whose name contains "Sheep" enters this trigger,
 * the sibling SpeedBoost must already have fired and the sign's boost button must still report an
 * active boost. If both hold, the sheep flies with boostPower and the boost is used up.
 */
using UnityEngine;

public class FlyBoost : MonoBehaviour
{

    GameObject jumpButton;

    void Start()
    {
        jumpButton = GameObject.Find("invisibleJumpButton");
    }

    public float boostPower = 100f;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name.Contains("Sheep"))
        {
            SheepControl sheepScript = other.GetComponent<SheepControl>();

            // The search starts at the parent, so it returns the first SpeedBoost under the same
            // ramp object.
            if (transform.parent.GetComponentInChildren<SpeedBoost>().wasSpeeded)
            {
                if (gameObject
                            .transform
                            .parent
                            .FindChild("Schild")
                            .transform
                            .FindChild("SchildCanvas")
                            .transform
                            .FindChild("BoostButton")
                            .GetComponent<GUIRampBoost>()
                            .boostWasActivated)
                {
                    sheepScript.Fly(boostPower);
                    sheepScript.playRampSound();
                    // Clearing this flag and GameController.hasBoost and showing the jump button
                    // again makes the launch happen only once and brings back normal jumping.
                    gameObject
                                .transform
                                .parent
                                .FindChild("Schild")
                                .transform
                                .FindChild("SchildCanvas")
                                .transform
                                .FindChild("BoostButton")
                                .GetComponent<GUIRampBoost>()
                                .boostWasActivated = false;

                    GameObject.Find("GameController").GetComponent<GameControllerScript>().hasBoost = false;
                    jumpButton.SetActive(true);

                }
            }

        }
    }
}
