using UnityEngine;

/// <summary>
/// Holds the best distance in metres.
/// </summary>
public static class HighscoreManager
{
    public static int highScore;

    public static void SetNewHighScore(int value)
    {
        highScore = value;
        PlayerPrefsController.StoreAllPlayerPrefs();
    }
}
