using UnityEngine;

/// <summary>
/// Shows and hides the pause menu overlay and stops time while it is shown.
/// </summary>
public class PauseMenuScript : MonoBehaviour
{
    /// <summary>
    /// The time scale the game goes on with when the menu closes; the difficulty raises it during
    /// a game.
    /// </summary>
    private float timeScaleToContinue = 1f;

    /// <summary>
    /// Shows the menu a new game starts with. The scale to continue at stays 1: a new game runs at
    /// normal speed, and the scale left over from a game over is 0.
    /// </summary>
    public void ShowMenuAtStartup()
    {
        Time.timeScale = 0;
        ShowOverlay(true);
    }

    public void Activate(bool paused)
    {
        if (paused)
        {
            timeScaleToContinue = Time.timeScale;
            Time.timeScale = 0;
            ShowOverlay(true);
        }
        else
        {
            ShowOverlay(false);
            Time.timeScale = timeScaleToContinue;
        }
    }

    private void ShowOverlay(bool show)
    {
        // FindChild also finds the overlay while it is inactive, unlike GameObject.Find.
        transform.FindChild("PauseMenuCanvasOverlay").gameObject.SetActive(show);

        // While the game runs there is nothing for the back button to do.
        if (show)
        {
            BackButtonStateMachine.currentGameState = BackButtonStateMachine.GameStateInStateMachine.PauseMenu;
        }
        else
        {
            BackButtonStateMachine.currentGameState = BackButtonStateMachine.GameStateInStateMachine.Undefined;
        }
    }
}
