using UnityEngine;

/// <summary>
/// Starts a new game from a game over menu.
/// </summary>
public class AfterGameOverScript : MonoBehaviour
{
    /// <summary>
    /// Same as the main menu's Play: stores the progress, makes the missions of the current level
    /// and loads the game scene.
    /// </summary>
    public static void StartNewGame()
    {
        PlayerPrefsController.StoreAllPlayerPrefs();
        LevelManager.CreateMissions();
        Application.LoadLevel("GameScene");
    }
}
