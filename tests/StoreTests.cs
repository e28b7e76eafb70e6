/*
 * Exercises the coin store in four areas. It checks that the billing object fills its three coin
 * packs and that purchases credit coins only once the inventory reports payment. It checks
 * localized price labels and the buy-coins list and popup with their sounds. It also checks which
 * ad follows each game over across six rounds. Each test starts from a started game or an open
 * shop built by the scene helpers.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Soomla.Store;
using Xunit;
using static Scenes;

public class StoreTests
{
    /// <summary>
    /// Opens the shop through the shop tests and returns the buy-coins script on its
    /// not-enough-coins popup.
    /// </summary>
    static BuyCoinsScript Shop()
    {
        ShopTests.OpenShop();
        return C<BuyCoinsScript>("ShopSystemCanvas/NotEnoughCoinsPopUp");
    }

    [Fact]
    public void B1_StoreStartFillsThePacksAndOnlyPaidPurchasesAddCoins()
    {
        BuyCoinsScript buy = Shop();
        N("SheepBilling", typeof(SheepBilling));
        // One frame lets the new billing object start before its static packs are read.
        Host.Frame();
        Assert.Equal("managed_coins_100", SheepBilling.purchasableVirtualItem_100_COINS.ItemId);
        Assert.Equal("managed_coins_500", SheepBilling.purchasableVirtualItem_500_COINS.ItemId);
        Assert.Equal("managed_coins_1000", SheepBilling.purchasableVirtualItem_1000_COINS.ItemId);
        buy.Buy100Coins();
        // StoreInventory.paid is still false here, so this first purchase must leave the balance
        // at zero.
        Assert.Equal(0, CoinSystem.coins);
        StoreInventory.paid = true;
        buy.Buy100Coins();
        buy.Buy500Coins();
        buy.Buy1000Coins();
        // 100 + 500 + 1000 = 1600, and the coin text shows the same sum.
        Assert.Equal(1600, CoinSystem.coins);
        Assert.Equal("Your Coins: 1600", Text("ShopSystemCanvas/CoinDisplay/CoinText"));
    }

    [Fact]
    public void B2_LocalizedPriceShowsTheMarketPriceOnceTheStoreIsUp()
    {
        StartGame();
        N("Early/Price", typeof(UnityEngine.UI.Text));
        C<ShowLocalizedPrice>("Early").itemName = "100 coins";
        Host.Frame();
        N("SheepBilling", typeof(SheepBilling));
        Host.Frame();
        N("Pack/Price", typeof(UnityEngine.UI.Text));
        C<ShowLocalizedPrice>("Pack").itemName = "100 coins";
        Host.Frame();
        // The early label was built before SheepBilling existed and stays empty. Only the label
        // created after the store is up gets the market price.
        Assert.Equal("", Text("Early/Price"));
        Assert.Equal("$0.79", Text("Pack/Price"));
    }

    [Fact]
    public void B3_CoinListAndPopUpOpenAndCloseWithSounds()
    {
        BuyCoinsScript buy = Shop();
        C<ShopSystemScript>("ShopSystemCanvas").MarkItem("Pipe");
        C<ShopSystemAnimations>("ShopSystemCanvas").EndShopSystem();
        AudioSource sound = C<AudioSource>("SoundEffectsController");
        // Time runs 0.2 s before each click, and after each click the sound source holds that
        // click's clip.
        Host.Run(0.2f);
        buy.OpenList();
        Assert.True(N("ShopSystemCanvas/NotEnoughCoinsPopUp/BuyCoinsEmpty").activeSelf);
        Assert.Equal("click", sound.clip.name);
        Host.Run(0.2f);
        buy.CloseList();
        Assert.False(N("ShopSystemCanvas/NotEnoughCoinsPopUp/BuyCoinsEmpty").activeSelf);
        Assert.Equal("back", sound.clip.name);
        Host.Run(0.2f);
        buy.ClosePopUp();
        Assert.False(N("ShopSystemCanvas/NotEnoughCoinsPopUp").activeSelf);
        // Closing the popup plays "back" as well and leaves the back-button state at Shop.
        Assert.True(sound.isPlaying && sound.clip.name == "back");
        Assert.Equal(BackButtonStateMachine.GameStateInStateMachine.Shop, BackButtonStateMachine.currentGameState);
    }

    [Fact]
    public void B4_AdRoundsShowTwoInterstitialsThenAVideoAndSkipOneAfterARewardedAd()
    {
        StartGame();
        admob.Admob ads = admob.Admob.Instance();
        string rounds = "";
        for (int round = 1; round <= 6; round++)
        {
            AfterGameOverScript.StartNewGame();
            Host.Run(0.04f);
            if (round == 4)
            {
                C<GameControllerScript>("GameController").PauseToggle(false);
                Host.Run(1);
            }
            // Entering the left game-over trigger ends the round. In round 4 the game is first
            // unpaused and run for a second, and the coins are then doubled through a rewarded ad.
            N("GameOverLeft").SendMessage("OnTriggerEnter2D", C<BoxCollider2D>("Sheep"));
            if (round == 4) C<GameOverMenu>("GameOverMenu").DoubleYourCoins();
            // Both counters are read just before GoToNextLevel, so each letter records only what
            // that call showed. If both counters rise, the round counts as an interstitial.
            int interstitials = ads.interstitialsShown, videos = Advertisement.shown.Count;
            C<GameOverMenu>("GameOverMenu").GoToNextLevel();
            rounds += ads.interstitialsShown > interstitials ? "I" : Advertisement.shown.Count > videos ? "V" : "-";
        }
        // Rounds 1 and 2 show interstitials and round 3 a video. Round 4, after the rewarded ad,
        // shows nothing. Rounds 5 and 6 then bring an interstitial and a video again.
        Assert.Equal("IIV-IV", rounds);
        NoErrors();
    }
}
