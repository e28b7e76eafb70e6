using UnityEngine;

/// <summary>
/// Holds the player's coins.
/// </summary>
public static class CoinSystem
{
    public static int coins;

    public static void SetCoins(int value)
    {
        coins = value;
        PlayerPrefsController.StoreAllPlayerPrefs();
    }

    /// <summary>
    /// Returns the pop-up key MainMenuScript.OpenPopUpMenu shows the result with.
    /// </summary>
    public static string EvaluatePromocode(string promocode)
    {
        // No valid code ships, so every code is answered invalid.
        return "promocodeevaluation_invalid";
    }
}
