using UnityEngine;

public class SpeedBoost : MonoBehaviour
{
    GameObject jumpButton;

    bool wasTriggered = false;
    public bool wasSpeeded = false;

    void Start()
    {
        jumpButton = GameObject.Find("invisibleJumpButton");
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!wasTriggered && other.name.Contains("Sheep"))
        {
            SheepControl sheepScript = other.GetComponent<SheepControl>();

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
                wasTriggered = true;
                sheepScript.SpeedBoost(true);
                wasSpeeded = true;

#if !(UNITY_EDITOR || UNITY_STANDALONE)
                Handheld.Vibrate();
#endif
            }
            else
            {
                jumpButton.SetActive(true);
            }
        }
    }
}
