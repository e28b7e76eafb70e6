/*
 * When enabled, reads the won-coin sum shown under the sibling Summary display and switches on the
 * DoubleRewardsButton child only if a rewarded video is ready and the sum is above zero.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class ActivateDoubleRewardsButton : MonoBehaviour
{
    private void OnEnable()
    {
        int wonCoins;

        wonCoins = System.Int32.Parse(transform
                                            .parent
                                            .FindChild("Summary")
                                            .FindChild("SumOfWonCoinsDisplay")
                                            .FindChild("Sum")
                                            .FindChild("Value")
                                            .gameObject.GetComponent<UnityEngine.UI.Text>()
                                            .text);

        // The button is only ever switched on here, so a sum of 0 or no ready video leaves it in
        // whatever state it already had.
        if(Advertisement.IsReady("rewardedVideo") && wonCoins > 0)
            transform.FindChild("DoubleRewardsButton").gameObject.SetActive(true);
    }
}
