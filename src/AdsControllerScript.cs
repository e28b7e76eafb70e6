/*
 * Runs the game's ads. A single persistent instance sets up an AdMob interstitial, and static
 * methods count calls, choose between a Unity Ads video and that interstitial, and play rewarded
 * videos. Callers advance the count through IncrementAdsCounter. Every third call shows a Unity
 * Ads video and resets the count, and the other calls show the interstitial unless a rewarded
 * video was just finished. A finished rewarded video doubles the won coins on the game-over labels
 * and credits the extra coins through CoinSystem.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using admob;

public class AdsControllerScript : MonoBehaviour
{
    private string admobBannerID = string.Empty;
    private string admobFullID = string.Empty;
    [HideInInspector]
    public static int counter;
    private static ShowOptions rewardedAdsOptions;
    private static bool lookedRewardedAd;
    private static int threshold = 3;
    private static AdsControllerScript instance;
    public static AdsControllerScript Instance { get { return instance; } }

    void Awake()
    {
        // The first instance survives scene loads and is exposed through Instance, while any later
        // copy destroys its own GameObject.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }

        admobBannerID = "unused";
        admobFullID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

        // The interstitial is requested here so that it can be ready by the time
        // IncrementAdsCounter first asks for it.
        Admob.Instance().initAdmob(admobBannerID, admobFullID);
        Admob.Instance().loadInterstitial();
    }

    // Use this for initialization
    void Start()
    {
        ResetAdsCounter();
        lookedRewardedAd = false;
    }

    public static void ResetAdsCounter()
    {
        counter = 0;
    }

    public static void IncrementAdsCounter()
    {
        counter += 1;
        // With threshold 3, the first and second calls try the AdMob interstitial, and the third
        // call goes through ShowAd, which sets counter back to 0 and shows a Unity Ads video if
        // one is ready.
        if (counter >= threshold)
        {
            ShowAd();
        }
        else
        {
            if (!lookedRewardedAd)
            {
                GameObject.Find("AdsController").GetComponent<AdsControllerScript>().ShowAdmobInterstitial();
            }
        }

        // The flag is cleared after every call, so a finished rewarded video suppresses only the
        // one interstitial that would come next.
        lookedRewardedAd = false;
    }

    public static void ShowAd()
    {
        ResetAdsCounter();
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }

    public static void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            rewardedAdsOptions = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", rewardedAdsOptions);
        }
    }

    private static void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                GameObject.Find("DoubleRewardsButton").SetActive(false);
                // A finished rewarded video also restarts the three-call count.
                ResetAdsCounter();
                lookedRewardedAd = true;

                Text gameoverMenuSumOfWonCoinsText = GameObject.Find("SumOfWonCoinsDisplay").transform
                                                        .FindChild("Sum")
                                                        .FindChild("Value")
                                                        .gameObject.GetComponent<Text>();
                Text gameoverMenuSumOfCoinsText = GameObject.Find("CoinDisplayInGameOverMenu")
                                                    .transform
                                                    .FindChild("CoinText")
                                                    .gameObject.GetComponent<Text>();

                // Example: a label of 15 becomes "15 x 2  = +30" and the balance gains another 15,
                // so the won amount counts twice.
                int wonCoins = Int32.Parse(gameoverMenuSumOfWonCoinsText.text);
                int doubleCoinAmount = wonCoins * 2;
                gameoverMenuSumOfWonCoinsText.text = wonCoins + " x 2  = +" + doubleCoinAmount;

                CoinSystem.coins += wonCoins;
                CoinSystem.SetCoins(CoinSystem.coins);
                gameoverMenuSumOfCoinsText.text = "Your Coins: " + CoinSystem.coins;
                break;

            case ShowResult.Skipped:
                break;

            case ShowResult.Failed:
                break;
        }
    }

    public void ShowAdmobInterstitial()
    {
        if (Admob.Instance().isInterstitialReady())
        {
            Admob.Instance().showInterstitial();
        }
    }

    public void HideAndLoadNewAdmobInterstitial()
    {
        Admob.Instance().loadInterstitial();
    }
}
