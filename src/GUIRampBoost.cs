/*
 * Button handler for the ramp boost. The first press flags the boost as active, shows the player's
 * boostParticles and hides the button, and four seconds later the flag and the particles are
 * switched off again.
 */
using UnityEngine;

public class GUIRampBoost : MonoBehaviour
{

    bool scriptWasTriggered = false;
    public bool boostWasActivated = false;

    GameObject myParticleSystem;

    void Start()
    {
        myParticleSystem = GameObject.FindGameObjectWithTag("Player").transform.FindChild("boostParticles").gameObject;
    }

    public void Boost()
    {
        if (!scriptWasTriggered)
        {
            scriptWasTriggered = true;
            boostWasActivated = true;
            myParticleSystem.SetActive(true);
            gameObject.SetActive(false);

            Invoke("DeaktivateBoost", 4f);
        }
    }

    void DeaktivateBoost()
    {
        boostWasActivated = false;
        myParticleSystem.SetActive(false);
    }
}
