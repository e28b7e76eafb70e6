/*
 * Checks that a freshly loaded game scene starts paused with the pause overlay shown. PauseToggle
 * should then resume it at time scale 1 with the click sound, and a second call should pause it
 * again with the back sound.
 */
using UnityEngine;
using Xunit;
using static Scenes;

public class GameRunTests
{
    [Fact]
    public void G1_NewGameStartsPausedAndPauseToggleContinuesAndPausesAgain()
    {
        StartGame();
        Application.LoadLevel("GameScene");
        Host.Run(0.04f);
        GameControllerScript controller = C<GameControllerScript>("GameController");
        Assert.Equal(0, Time.timeScale);
        Assert.True(N("PauseMenu/PauseMenuCanvasOverlay").activeSelf);

        controller.PauseToggle(false);
        Assert.Equal(1, Time.timeScale);
        Assert.False(N("PauseMenu/PauseMenuCanvasOverlay").activeSelf);
        Assert.Equal("click", C<AudioSource>("SoundEffectsController").clip.name);

        Host.Run(0.2f);
        controller.PauseToggle(false);
        Assert.Equal(0, Time.timeScale);
        Assert.True(N("PauseMenu/PauseMenuCanvasOverlay").activeSelf);
        Assert.Equal("back", C<AudioSource>("SoundEffectsController").clip.name);
        NoErrors();
    }
}
