/*
 * Tests missions and level progress across whole games. Play starts a new game and runs it
 * briefly, and Trigger builds an object carrying the Mission<step>PartCompletedScript type found
 * by name in Mission's assembly. Report sends OnTriggerEnter2D with a named object's
 * BoxCollider2D, and GameOver reports the sheep to GameOverLeft. LevelManager.currentLevel,
 * CoinSystem.coins and PlayerPrefs are static, so values set in one game carry into the next game
 * of the same test.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Xunit;
using static Scenes;

public class LevelTests
{
    const string Over = "PauseMenu/PauseMenuCanvasOverlay/", Sum = "GameOverMenu/GameOverCamera/GameOverCanvas/Summary/";

    static void Play()
    {
        AfterGameOverScript.StartNewGame();
        Host.Run(0.04f);
    }

    static GameObject Trigger(string step)
    {
        GameObject go = new GameObject(step);
        // GetType gives null when no class has the built name, so each step string must match a
        // class.
        go.AddComponent(typeof(Mission).Assembly.GetType("Mission" + step + "PartCompletedScript"));
        Host.Frame();
        return go;
    }

    static void Report(GameObject trigger, string collider = "Sheep")
    {
        trigger.SendMessage("OnTriggerEnter2D", C<BoxCollider2D>(collider));
    }

    static void GameOver()
    {
        Report(N("GameOverLeft"));
    }

    [Fact]
    public void L1_EachMissionTriggerReportsItsStepOnceToMatchingMissions()
    {
        StartGame();
        string[] steps = "ObstacleJump BushJump FenceJump StrawJump MushroomJump StoneJump DogJump ShepherdJump Fly CrossRiver FressenCollected".Split();
        for (int k = 0; k < 11; k++)
        {
            // level * 7 % 11 == k: the level's first mission asks for this step.
            int level = LevelManager.currentLevel = k == 0 ? 11 : 8 * k % 11;
            Play();
            GameObject a = Trigger(steps[k]), b = Trigger(steps[k]);
            // Worked count: trigger a reports the sheep twice but should count once, b's Ground
            // report should not count, and b's sheep report adds one. Progress is therefore 2,
            // unless the mission needs fewer.
            Report(a);
            Report(a);
            Report(b, "Ground");
            Report(b);
            Host.Frame();
            Mission[] missions = LevelManager.GetMissions(level);
            Assert.Equal(Math.Min(2, missions[0].missionValue), missions[0].currentProgress);
            Assert.All(missions.Skip(1), m => Assert.Equal(0, m.currentProgress));
        }
    }

    [Fact]
    public void L2_CompletedMissionsShowInMenuAndIconsAndCompleteTheLevel()
    {
        StartGame();
        LevelManager.currentLevel = 3;
        AfterGameOverScript.StartNewGame();
        Host.Run(0.04f);
        // Level 3 is expected to list two missions, eating 2 grass balls and jumping 2 fences,
        // with a single space in the third slot.
        Assert.Equal("L e v e l  3 ", Text(Over + "LevelText"));
        Assert.Equal("Mission 1: \nEat 2 grass balls", Text(Over + "PauseMissions/Mission1"));
        Assert.Equal("(0/2)", Text(Over + "PauseMissions/Mission2/Progress/ProgressText"));
        Assert.Equal(" ", Text(Over + "PauseMissions/Mission3"));
        GameControllerScript game = C<GameControllerScript>("GameController");
        game.PauseToggle(false);
        Host.Frame();
        Report(Trigger("FressenCollected"));
        Report(Trigger("FressenCollected"));
        Host.Frame();
        // The first mission's icon turns transparent once two grass balls are reported, while the
        // second icon stays opaque.
        Assert.Equal(0, C<Image>("Canvas/MissionIcons/Icon1").color.a);
        Assert.Equal(1, C<Image>("Canvas/MissionIcons/Icon2").color.a);

        game.PauseToggle(false);
        Host.Frame();
        Transform mission1 = N(Over + "PauseMissions/Mission1").transform;
        Assert.True(N(Over + "PauseMissions/Mission1/Progress/Checkmark").activeSelf);
        Assert.Equal("", Text(Over + "PauseMissions/Mission1/Progress/ProgressText"));
        Assert.Equal("CollectFressen", mission1.FindChild("MissionIcon").GetComponent<Image>().sprite.name);
        Assert.False(N(Over + "PauseMissions/Mission2/Progress/Checkmark").activeSelf);

        game.PauseToggle(false);
        Report(Trigger("FenceJump"));
        Report(Trigger("FenceJump"));
        Host.Frame();
        // Finishing the last mission advances currentLevel to 4 at once. The pause menu still
        // shows level 3 with both checkmarks, and the completed message appears only after 1.6 s.
        Assert.True(LevelManager.goToNextLevel);
        Assert.Equal(4, LevelManager.currentLevel);
        Assert.Equal(0, C<Image>("Canvas/MissionIcons/Icon2").color.a);
        Host.Run(1.6f);
        Assert.True(N("Canvas/CompletedMessages/LevelCompleted").activeSelf);
        Assert.Equal("levelComplete", C<AudioSource>("LevelManager").lastOneShot.name);

        game.PauseToggle(false);
        Host.Frame();
        Assert.Equal("L e v e l  3 ", Text(Over + "LevelText"));
        Assert.Equal("Mission 2: \nJump over 2 fences", Text(Over + "PauseMissions/Mission2"));
        Assert.True(N(Over + "PauseMissions/Mission1/Progress/Checkmark").activeSelf);
        Assert.True(N(Over + "PauseMissions/Mission2/Progress/Checkmark").activeSelf);
        NoErrors();
    }

    [Fact]
    public void L3_PipeItemCompletesTheLevelAfterTwoSecondsOfGameTime()
    {
        StartGame();
        Play();
        CoinSystem.coins = 1000;
        ShopSystemAnimations shop = C<ShopSystemAnimations>("ShopSystemCanvas");
        shop.StartShopSystem();
        Host.Run(2.5f);
        C<ShopSystemScript>("ShopSystemCanvas").MarkItem("Pipe");
        shop.EndShopSystem();
        Host.Run(3);
        CurrentLevel level = C<CurrentLevel>("Canvas/CompletedMessages");
        // The game is still paused after the shop closes, so the Pipe's two seconds are expected
        // to count only once PauseToggle resumes it. The level is not done at 1.9 s but is done by
        // 2.1 s, with level 1's first mission set to full.
        Assert.False(level.levelCompleted);
        C<GameControllerScript>("GameController").PauseToggle(false);
        Host.Run(1.9f);
        Assert.False(level.levelCompleted);
        Host.Run(0.2f);
        Assert.True(level.levelCompletedByItemBoost && level.levelCompleted && LevelManager.goToNextLevel);
        Assert.Equal(2, LevelManager.currentLevel);
        Mission mission = LevelManager.GetMissions(1)[0];
        Assert.Equal(mission.missionValue, mission.currentProgress);
    }

    [Fact]
    public void L4_GameOverMenuPaysCoinsAndLeadsToNextLevelOrMainMenu()
    {
        StartGame();
        Play();
        Report(Trigger("ShepherdJump"));
        // gameSpeed 500 lets the sheep pass 100 m within 2.5 s. Coins follow 35 + meters / 50 with
        // integer division, so 130 m gives 35 + 2 = 37.
        C<GameControllerScript>("GameController").gameSpeed = 500;
        C<GameControllerScript>("GameController").PauseToggle(false);
        Host.Run(2.5f);
        int meters = C<SheepControl>("Sheep").meterCounter;
        Assert.True(meters >= 100);
        GameOver();
        Assert.Equal(35 + meters / 50, CoinSystem.coins);
        Assert.Equal("+" + (35 + meters / 50), Text(Sum + "SumOfWonCoinsDisplay/Sum/Value"));
        Assert.Equal("Your Coins: " + CoinSystem.coins, Text(Sum + "CoinDisplayInGameOverMenu/CoinText"));
        Assert.Equal("NEW HIGHSCORE!", Text(Sum + "SumOfWonCoinsDisplay/NewHighscore/Description"));
        Assert.Equal(meters, PlayerPrefs.GetInt("HighScore"));
        Assert.Equal("Next Level", Text("GameOverMenu/GameOverCamera/GameOverCanvas/Panel/PlayAgainOrGotoNextLevelButton/Text"));
        AudioSource music = C<AudioSource>("LevelManager/MainMenuMusic");
        // The menu music is expected to start between 5.9 s and 6.1 s after game over.
        Host.Run(5.9f);
        Assert.False(music.isPlaying);
        Host.Run(0.2f);
        Assert.True(music.isPlaying);

        C<GameOverMenu>("GameOverMenu").GoToNextLevel();
        Host.Run(0.04f);
        Assert.Equal(1, admob.Admob.Instance().interstitialsShown);
        Assert.Equal("GameScene", Application.loadedLevelName);
        Assert.NotNull(LevelManager.GetMissions(2));
        int coins = CoinSystem.coins;
        // The second game is never unpaused, so its game over should pay nothing and show the
        // earlier high score with Play Again.
        GameOver();
        Assert.Equal(coins, CoinSystem.coins);
        Assert.Equal("Highscore: " + meters + " m", Text(Sum + "SumOfWonCoinsDisplay/NewHighscore/Description"));
        Assert.Equal("Play Again", Text("GameOverMenu/GameOverCamera/GameOverCanvas/Panel/PlayAgainOrGotoNextLevelButton/Text"));
        C<GameOverMenu>("GameOverMenu").GoToMainMenu();
        Host.Frame();
        Assert.Equal("MainMenu", Application.loadedLevelName);
        NoErrors();
    }

    [Fact]
    public void L5_DoubleRewardsButtonDoublesTheWonCoins()
    {
        const string button = "GameOverMenu/GameOverCamera/GameOverCanvas/DoubleRewards/DoubleRewardsButton";
        StartGame();
        for (int game = 1; game <= 3; game++)
        {
            Play();
            // Game 1 wins no coins; game 3 wins coins but finds no rewarded ad ready.
            Advertisement.ready = game != 3;
            // Game 1 is left paused, while games 2 and 3 are unpaused before running for 2 and 3
            // s.
            if (game > 1) C<GameControllerScript>("GameController").PauseToggle(false);
            Host.Run(game);
            GameOver();
            Assert.Equal(game == 2, N(button).activeSelf);
            if (game != 2) continue;
            // Doubling should turn game 2's 25 coins into 50 in both CoinSystem and PlayerPrefs,
            // show the sum as 25 x 2 and hide the button.
            C<GameOverMenu>("GameOverMenu").DoubleYourCoins();
            Assert.Contains("rewardedVideo", Advertisement.shown);
            Assert.Equal(50, CoinSystem.coins);
            Assert.Equal(50, PlayerPrefs.GetInt("Coins"));
            Assert.Equal("25 x 2  = +50", Text(Sum + "SumOfWonCoinsDisplay/Sum/Value"));
            Assert.Equal("Your Coins: 50", Text(Sum + "CoinDisplayInGameOverMenu/CoinText"));
            Assert.False(N(button).activeSelf);
        }
    }
}
