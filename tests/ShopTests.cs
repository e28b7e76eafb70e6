/*
 * Checks the in-game shop: sliding in and out while paused, buying or getting the not-enough-coins
 * pop-up, wearing items and their boosts, the items hint, and saving progress across starts.
 * OpenShop starts at the main menu, begins a new game, opens the shop and waits 2.5 for it to
 * slide in, then returns the shop script. Tests assert positions, active flags, back-button
 * states, coins and PlayerPrefs after each step.
 */
using UnityEngine;
using Xunit;
using static Scenes;

public class ShopTests
{
    /// <summary>
    /// Path of the items hint, which S4 expects to appear only on the third game without a visit to
    /// the shop.
    /// </summary>
    const string Hint = "PauseMenu/PauseMenuCanvasOverlay/ItemsButton/DescriptionHint";

    internal static ShopSystemScript OpenShop()
    {
        StartGame();
        // StartNewGame followed by 0.04 of host time leaves GameScene loaded from the menu.
        AfterGameOverScript.StartNewGame();
        Host.Run(0.04f);
        C<ShopSystemAnimations>("ShopSystemCanvas").StartShopSystem();
        Host.Run(2.5f);
        return C<ShopSystemScript>("ShopSystemCanvas");
    }

    [Fact]
    public void S1_ShopSlidesInWhilePausedAndBuysOrShowsNotEnoughCoins()
    {
        ShopSystemScript shop = OpenShop();
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("showMenuFast", C<AudioSource>("SoundEffectsController").clip.name);
        Assert.Equal(150, N("PauseMenu/PauseMenuCanvasOverlay/LevelText").transform.position.y);
        Assert.Equal(-500, N("ShopSystemCanvas/ItemList").transform.position.y);
        Assert.False(N("PauseMenu/PauseMenuCanvasOverlay/ContinueButton").activeSelf);
        Assert.False(N("Canvas").activeSelf);
        Assert.Equal(BackButtonStateMachine.GameStateInStateMachine.Shop, BackButtonStateMachine.currentGameState);

        ShopSystemAnimations animations = C<ShopSystemAnimations>("ShopSystemCanvas");
        // With Mafia Hat marked and 0 coins, ending the shop does not close it. It opens
        // NotEnoughCoinsPopUp instead and plays a click.
        shop.MarkItem("Mafia Hat");
        animations.EndShopSystem();
        Assert.True(N("ShopSystemCanvas/NotEnoughCoinsPopUp").activeSelf);
        Assert.Equal(BackButtonStateMachine.GameStateInStateMachine.NotEnoughCoinsPopUp, BackButtonStateMachine.currentGameState);
        Assert.Equal("click", C<AudioSource>("SoundEffectsController").clip.name);

        // With 60 coins, ending the shop charges 50 for the hat (60 to 10) and slides back over
        // 2.5, restoring the canvas, the continue button and the positions.
        CoinSystem.coins = 60;
        animations.EndShopSystem();
        Host.Run(2.5f);
        Assert.Equal(10, CoinSystem.coins);
        Assert.False(N("ShopSystemCanvas").activeSelf);
        Assert.True(N("Canvas").activeSelf && N("PauseMenu/PauseMenuCanvasOverlay/ContinueButton").activeSelf);
        Assert.Equal(0, N("PauseMenu/PauseMenuCanvasOverlay/LevelText").transform.position.y);
        Assert.Equal(0, N("ShopSystemCanvas/ItemList").transform.position.y);
        Assert.Equal(BackButtonStateMachine.GameStateInStateMachine.PauseMenu, BackButtonStateMachine.currentGameState);

        // The tutorial's shop has no item boosts: leaving it unmarked slides back all the same
        TutorialTests.LoadTutorial(() => new[] { TutorialTests.Part("JumpTutorial") });
        C<GameControllerScript>("GameController").PauseToggle(false);
        animations = C<ShopSystemAnimations>("ShopSystemCanvas");
        animations.StartShopSystem();
        Host.Run(2.5f);
        animations.EndShopSystem();
        Host.Run(2.5f);
        Assert.False(N("ShopSystemCanvas").activeSelf);
        NoErrors();
    }

    [Fact]
    public void S2_MarkedItemIsWornAndSetsItsBoostsUntilNoItemResetsThem()
    {
        ShopSystemScript shop = OpenShop();
        SheepControl sheep = C<SheepControl>("Sheep");
        GameControllerScript game = C<GameControllerScript>("GameController");
        SpawnerController spawner = C<SpawnerController>("Spawner");
        // Each row holds the shop name, the model prefab name (null for none), and the expected
        // jump power, time step, grass value, dog avoidance and boost text. Baseball Cap Red
        // reuses the BaseballCap model.
        var items = new (string, string, float, float, int, bool, string)[]
        {
            ("Mafia Hat", "MafiaHat", 66, 0.02f, 5, false, "+10% Jump Power"),
            ("Hair Ribbon", "HairRibbon", 60, 0.01f, 5, false, "Slow Down Speed"),
            ("Hair Ribbon With Dotted Pattern", "HairRibbonWithDottedPattern", 60, 0.04f, 5, false, "Sheep Runs Faster"),
            ("Glasses", "Glasses", 60, 0.02f, 6, false, "+20% Energy by Grass"),
            ("Baseball Cap", "BaseballCap", 66, 0.01f, 5, false, "+10% Jump Power\nSlow Down Speed"),
            ("Afro", "Afro", 60, 0.02f, 5, true, "Avoid Dogs"),
            ("Baseball Cap Red", "BaseballCap", 72, 0.02f, 6, false, "+20% Jump Power\n+20% Energy by Grass"),
            ("Pipe", "Pipe", 60, 0.02f, 5, false, "Complete the Level"),
            ("No Item", null, 60, 0.02f, 5, false, null),
        };
        // Marking replaces the worn item and every stat, so No Item at the end returns all of them
        // to the base 60, 0.02, 5 and false.
        foreach (var (name, model, jump, step, grass, noDogs, boosts) in items)
        {
            shop.MarkItem(name);
            Transform container = N("Sheep/ItemContainer").transform;
            Assert.Equal(model == null ? 0 : 1, container.childCount);
            if (model != null) Assert.Equal(model + "(Clone)", container.GetChild(0).name);
            Assert.Equal(jump, sheep.jumpPower, 3);
            Assert.Equal(step, game.timeIncreaseStep, 4);
            Assert.Equal(grass, game.powerValueForGrassFressen);
            Assert.Equal(noDogs, spawner.avoidDogsByItemSkillBooster);
            Assert.Equal("Item-Boost: \n" + (boosts == null ? "" : boosts + "\n"), Text("ShopSystemCanvas/ItemBoostDescription"));
        }
        // Closing the shop and playing on shows that the Pipe's Complete the Level boost left
        // levelCompleted false once No Item replaced it.
        C<ShopSystemAnimations>("ShopSystemCanvas").EndShopSystem();
        Host.Run(2.5f);
        game.PauseToggle(false);
        Host.Run(2.5f);
        Assert.False(C<CurrentLevel>("Canvas/CompletedMessages").levelCompleted);
        NoErrors();
    }

    [Fact]
    public void S3_BuyItemChargesThePriceOnceAndFailsShortOfCoins()
    {
        ShopSystemScript shop = OpenShop();
        CoinSystem.coins = 120;
        shop.MarkItem("Hair Ribbon");
        // Hair Ribbon costs 100: coins go from 120 to 20, saved and shown. Buying it again returns
        // true without charging, and Glasses fail at 20 coins.
        Assert.True(shop.BuyItem());
        Assert.Equal(20, CoinSystem.coins);
        Assert.Equal(20, PlayerPrefs.GetInt("Coins"));
        Assert.Equal("Your Coins: 20", Text("ShopSystemCanvas/CoinDisplay/CoinText"));
        Assert.True(C<AudioSource>("ShopSystemCanvas").isPlaying);
        Assert.True(shop.BuyItem());
        Assert.Equal(20, CoinSystem.coins);
        shop.MarkItem("Glasses");
        Assert.False(shop.BuyItem());
        Assert.Equal(20, CoinSystem.coins);
    }

    [Fact]
    public void S4_ItemsHintShowsAfterThreeGamesWithoutTheShop()
    {
        StartGame();
        // The hint shows only on the third new game. Opening the shop hides it, and the fourth
        // game still does not show it.
        for (int game = 1; game <= 3; game++)
        {
            AfterGameOverScript.StartNewGame();
            Host.Run(0.04f);
            Assert.Equal(game == 3, N(Hint).activeSelf);
        }
        C<ShopSystemAnimations>("ShopSystemCanvas").StartShopSystem();
        Assert.False(N(Hint).activeSelf);
        AfterGameOverScript.StartNewGame();
        Host.Run(0.04f);
        Assert.False(N(Hint).activeSelf);
    }

    [Fact]
    public void S5_ProgressIsStoredAndReadBackAtTheNextStart()
    {
        StartGame();
        CoinSystem.coins = 123;
        LevelManager.currentLevel = 4;
        HighscoreManager.highScore = 321;
        LevelManager.tutorialAlreadyPlayed = true;
        AfterGameOverScript.StartNewGame();
        Host.Run(0.04f);
        // Coins earned in game survive the return to the menu while LevelManager lives: 123 + 5 =
        // 128.
        CoinSystem.coins += 5;
        Application.LoadLevel("MainMenu");
        Host.Frame();
        Assert.Equal(128, CoinSystem.coins);

        // Destroying LevelManager and zeroing the statics makes the next menu load read back what
        // StartNewGame saved: 123 coins rather than 128, level 4, highscore 321 and the tutorial
        // flag.
        UnityEngine.Object.DestroyImmediate(GameObject.Find("LevelManager"));
        CoinSystem.coins = HighscoreManager.highScore = 0;
        LevelManager.currentLevel = 1;
        LevelManager.tutorialAlreadyPlayed = false;
        Application.LoadLevel("MainMenu");
        Host.Frame();
        Assert.Equal(123, CoinSystem.coins);
        Assert.Equal(4, LevelManager.currentLevel);
        Assert.Equal(321, HighscoreManager.highScore);
        Assert.True(LevelManager.tutorialAlreadyPlayed);
    }
}
