/*
 * Checks that in-game music and the sheep's sound wait until the intro camera is switched off and
 * the Main Camera takes over. It also checks that main menu music stops in the game and resumes
 * back in the menu, repeated over two rounds.
 */
using UnityEngine;
using Xunit;
using static Scenes;

public class MusicTests
{
    [Fact]
    public void U1_InGameMusicStartsOnceWhenCameraIsMainAndMenuMusicReturnsInMainMenu()
    {
        Reset();
        Host.AddScene("MainMenu", Scene(MainMenu));
        Host.AddScene("GameScene", Scene(() =>
        {
            // The intro camera holds the MainCamera tag at first, so the game music must not start
            // until it is deactivated.
            N("IntroCamera", typeof(Camera), typeof(SmoothFollow2D)).tag = "MainCamera";
            Game();
            C<AudioSource>("Sheep").clip = Clip("sheep", 60);
        }));
        Application.LoadLevel("MainMenu");
        Host.Frame();
        AudioSource menuMusic = C<AudioSource>("LevelManager/MainMenuMusic");

        for (int round = 0; round < 2; round++)
        {
            Application.LoadLevel("GameScene");
            Host.Run(0.04f);
            AudioSource gameMusic = C<AudioSource>("Main Camera"), sheep = C<AudioSource>("Sheep");
            Assert.False(gameMusic.isPlaying || sheep.isPlaying);
            // On the first round menu music is not yet playing in GameScene. On the second it is
            // still playing from the menu until the game camera takes over.
            Assert.Equal(round > 0, menuMusic.isPlaying);
            Off(N("IntroCamera"));
            Host.Frame();
            Assert.True(gameMusic.isPlaying && sheep.isPlaying);
            Assert.False(menuMusic.isPlaying);
            // Stopping the sheep's sound and waiting shows that it is not restarted, so it starts
            // only once per scene.
            sheep.Stop();
            Host.Run(0.1f);
            Assert.False(sheep.isPlaying);

            Application.LoadLevel("MainMenu");
            Host.Frame();
            Assert.True(menuMusic.isPlaying);
        }
        NoErrors();
    }
}
