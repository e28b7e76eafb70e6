using UnityEngine;

/// <summary>
/// Saves and loads the player's progress: coins, level, highscore and whether the tutorial was
/// played.
/// </summary>
public static class PlayerPrefsController
{
    public static void StoreAllPlayerPrefs()
    {
        PlayerPrefs.SetInt("Coins", CoinSystem.coins);
        PlayerPrefs.SetInt("CurrentLevel", LevelManager.currentLevel);
        PlayerPrefs.SetInt("HighScore", HighscoreManager.highScore);
        PlayerPrefs.SetInt("TutorialAlreadyPlayed", LevelManager.tutorialAlreadyPlayed ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static void LoadAllPlayerPrefs()
    {
        CoinSystem.coins = PlayerPrefs.GetInt("Coins", 0);
        LevelManager.currentLevel = PlayerPrefs.GetInt("CurrentLevel", 1);
        HighscoreManager.highScore = PlayerPrefs.GetInt("HighScore", 0);
        LevelManager.tutorialAlreadyPlayed = PlayerPrefs.GetInt("TutorialAlreadyPlayed", 0) == 1;
    }
}
