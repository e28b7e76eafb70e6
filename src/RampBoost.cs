/*
 * Offers the boost at a ramp. When the player stands grounded in this trigger while
 * GameController.hasBoost is set, it hides the jump button and shows the sign's boost button with
 * a blinking clue text. The button and the clue text are looked up under the sibling Schild canvas
 * in Start.
 */
using UnityEngine;
using System.Collections;

public class RampBoost : MonoBehaviour
{
    [HideInInspector]
    public GameObject boostButton;
    GameObject clueText;
    bool triggerEntered;
    GameObject jumpButton;

    void Start()
    {
        boostButton = gameObject
                                .transform
                                .parent
                                .FindChild("Schild")
                                .transform
                                .FindChild("SchildCanvas")
                                .transform
                                .FindChild("BoostButton")
                                .gameObject;

        clueText = gameObject
                                .transform
                                .parent
                                .FindChild("Schild")
                                .transform
                                .FindChild("SchildCanvas")
                                .transform
                                .FindChild("ClueText")
                                .gameObject;

        jumpButton = GameObject.Find("invisibleJumpButton");
    }

    /// <summary>
    /// Using the stay callback rather than enter lets a sheep that lands inside the trigger still
    /// qualify, and triggerEntered then limits the offer to once per ramp.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        if (!triggerEntered && other.CompareTag("Player"))
        {
            SheepControl script = other.GetComponent<SheepControl>();
            if (script.isGrounded())
            {
                if (GameObject.Find("GameController").GetComponent<GameControllerScript>().hasBoost)
                {
                    triggerEntered = true;
                    StartCoroutine(ShowSign());
                    jumpButton.SetActive(false);
                }
            }
        }
    }

    IEnumerator ShowSign()
    {
        WaitForSeconds myWaitOn = new WaitForSeconds(0.3f);
        WaitForSeconds myWaitOff = new WaitForSeconds(0.15f);

        // The clue text blinks three times, 0.3 s on and 0.15 s off, 1.2 s in all, while the boost
        // button stays visible until GUIRampBoost hides it on a press.
        boostButton.SetActive(true);
        clueText.SetActive(true);
        yield return myWaitOn;
        clueText.SetActive(false);
        yield return myWaitOff;
        clueText.SetActive(true);
        yield return myWaitOn;
        clueText.SetActive(false);
        yield return myWaitOff;
        clueText.SetActive(true);
        yield return myWaitOn;
        clueText.SetActive(false);
    }
}
