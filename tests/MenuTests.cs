/*
 * Checks the main menu against a scene built by Scenes: starting a level, the options fade, pop-up
 * menus, the promocode, the sound toggle, sound effects, the background fade and quitting. Each
 * test calls Menu, which resets state through StartGame, registers a Tutorial scene and returns
 * the menu's MainMenuScript. Assertions read the sound controller's current clip, the back-button
 * state, PlayerPrefs and host records such as opened URLs and the quit count. Tests step the
 * engine with Host.Frame and Host.Run, so each assertion depends on the order and amount of those
 * steps.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;
using static SoundEffectsControllerScript;
using State = BackButtonStateMachine.GameStateInStateMachine;

public class MenuTests
{
    /// <summary>
    /// Adds a Tutorial scene with one root object, so the first Play has a scene to load while
    /// tutorialAlreadyPlayed is still false from Reset.
    /// </summary>
    static MainMenuScript Menu()
    {
        StartGame();
        Host.AddScene("Tutorial", Scene(() => N("TutorialRoot")));
        return C<MainMenuScript>("MainMenu");
    }

    /// <summary>
    /// Name of the clip last set on the sound effects controller's AudioSource, which tells the
    /// tests which effect played.
    /// </summary>
    static string Sound() { return C<AudioSource>("SoundEffectsController").clip.name; }

    [Fact]
    public void M1_PlayLoadsTutorialFirstThenGameWithMissionsAndLoadingBar()
    {
        // On the first start Reset has left tutorialAlreadyPlayed false, so the test expects the
        // Tutorial scene rather than GameScene, a paused time scale and no Coins key saved yet.
        Menu().StartLevelAndPlayClick("GameScene");
        Assert.Equal("click", Sound());
        Assert.False(N("Canvas/PlayButton").activeSelf);
        Host.Run(0.2f);
        Assert.Equal("Tutorial", Application.loadedLevelName);
        Assert.Equal(0, Time.timeScale);
        Assert.False(PlayerPrefs.HasKey("Coins"));

        // On the second start the flags set below make the menu go to GameScene, save coins and
        // the tutorial flag to PlayerPrefs, and build fresh missions for level 7.
        Application.LoadLevel("MainMenu");
        Host.Frame();
        LevelManager.tutorialAlreadyPlayed = true;
        LevelManager.currentLevel = 7;
        CoinSystem.coins = 55;
        Mission[] before = LevelManager.GetMissions(7);
        MainMenuScript menu = C<MainMenuScript>("MainMenu");
        Image bar = C<Image>("LoadingScreen/LoadingProgressBar");
        menu.StartLevelAndPlayClick("GameScene");
        Assert.Equal(55, PlayerPrefs.GetInt("Coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialAlreadyPlayed"));
        Assert.NotNull(LevelManager.GetMissions(7));
        // NotSame means the missions for level 7 were replaced by a new array when the level was
        // started, not reused from the earlier GetMissions call.
        Assert.NotSame(before, LevelManager.GetMissions(7));
        List<float> fills = new List<float>();
        // Samples the loading bar over four frames, and each fill must exceed the one before, so
        // the bar advances on every frame while loading.
        for (int i = 0; i < 4; i++)
        {
            Host.Frame();
            fills.Add(bar.fillAmount);
        }
        Assert.True(fills[1] > fills[0] && fills[2] > fills[1] && fills[3] > fills[2]);
        Host.Run(0.04f);
        Assert.Equal("GameScene", Application.loadedLevelName);
        Assert.Equal(0, Time.timeScale);
        // Unity's overloaded == reports a destroyed object as null, so this shows the menu object
        // was torn down by the scene change.
        Assert.True(menu == null);
        Assert.Null(GameObject.Find("MainMenu"));
        NoErrors();
    }

    [Fact]
    public void M2_OptionsMenuFadesAndSetsBackButtonState()
    {
        MainMenuScript menu = Menu();
        // Holds the fade clip's AnimationState so its speed and time can be read; Scenes.MainMenu
        // gives this clip a length of 0.5.
        AnimationState fade = C<Animation>("Canvas")["OptionsMenuFadeIn"];
        menu.OpenOptionsMenu();
        Assert.Equal("showMenuSlow", Sound());
        Assert.True(fade.enabled && fade.speed == 1 && fade.time == 0);
        // The state is still Undefined at 0.3 and becomes OptionsMenu by 0.6, so it is set only
        // after the 0.5 fade has run.
        Host.Run(0.3f);
        Assert.Equal(State.Undefined, BackButtonStateMachine.currentGameState);
        Host.Run(0.3f);
        Assert.Equal(State.OptionsMenu, BackButtonStateMachine.currentGameState);

        menu.CloseOptionsMenu();
        // Closing plays the same clip backwards from its end: speed -1 and time 0.5, the clip's
        // length.
        Assert.True(fade.enabled && fade.speed == -1 && fade.time == 0.5f);
        Assert.Equal(State.Undefined, BackButtonStateMachine.currentGameState);
        Host.Run(0.3f);
        Assert.True(fade.time < 0.5f);
        Assert.Equal(State.Undefined, BackButtonStateMachine.currentGameState);
        Host.Run(0.3f);
        Assert.Equal(State.MainMenu, BackButtonStateMachine.currentGameState);
    }

    [Fact]
    public void M3_PopUpsOpenPagesQuitOrTutorialAndCancelBack()
    {
        MainMenuScript menu = Menu();
        GameObject popUp = N("Canvas/PopUp");
        menu.OpenPopUpMenu("rate");
        Assert.True(popUp.activeSelf);
        Assert.Equal(State.MainMenuPopUp, BackButtonStateMachine.currentGameState);
        menu.PopUpMenuOK();
        Assert.False(popUp.activeSelf);
        menu.OpenPopUpMenu("eula");
        menu.PopUpMenuOK();
        // The OK presses on the rate and eula pop-ups each opened one URL, in that order.
        Assert.Equal(2, Host.OpenedUrls.Count);
        Assert.Contains("play.google.com", Host.OpenedUrls[0]);
        Assert.Contains("eula", Host.OpenedUrls[1]);

        menu.OpenPopUpMenu("quit");
        Assert.Equal("Do you really want to quit?", Text("Canvas/PopUp/DescriptionText"));
        // The test expects Cancel to set a different back-button state depending on the pop-up:
        // MainMenu after quit, OptionsMenu after rate.
        menu.PopUpMenuCancel();
        Assert.Equal(State.MainMenu, BackButtonStateMachine.currentGameState);
        menu.OpenPopUpMenu("rate");
        menu.PopUpMenuCancel();
        Assert.Equal(State.OptionsMenu, BackButtonStateMachine.currentGameState);
        Assert.False(popUp.activeSelf);
        menu.OpenPopUpMenu("quit");
        menu.PopUpMenuOK();
        Assert.Equal(1, Host.QuitCount);

        // OK on the tutorial pop-up loads the Tutorial scene, which is current after 0.2 of host
        // time.
        menu.OpenPopUpMenu("tutorial");
        menu.PopUpMenuOK();
        Host.Run(0.2f);
        Assert.Equal("Tutorial", Application.loadedLevelName);
    }

    [Fact]
    public void M4_PromocodeIsEvaluatedAndPopUpReopensWithResult()
    {
        MainMenuScript menu = Menu();
        menu.OpenPopUpMenu("promocode");
        Assert.True(N("Canvas/PopUp/PromocodeInputField").activeSelf);
        Assert.False(N("Canvas/PopUp/DescriptionText").activeSelf);
        // Writes the code straight into the input field's Text child, which is the text the OK
        // press evaluates.
        C<Text>("Canvas/PopUp/PromocodeInputField/Text").text = "ABC123";
        // An invalid code reopens the same pop-up as a message: description shown, input field
        // hidden, state MainMenuPopUp and no coins granted. A second OK then closes it.
        menu.PopUpMenuOK();
        Assert.True(N("Canvas/PopUp").activeSelf);
        Assert.True(N("Canvas/PopUp/DescriptionText").activeSelf);
        Assert.False(N("Canvas/PopUp/PromocodeInputField").activeSelf);
        Assert.Equal("Sorry, Your Code is invalid!", Text("Canvas/PopUp/DescriptionText"));
        Assert.Equal(State.MainMenuPopUp, BackButtonStateMachine.currentGameState);
        Assert.Equal(0, CoinSystem.coins);
        menu.PopUpMenuOK();
        Assert.False(N("Canvas/PopUp").activeSelf);
    }

    [Fact]
    public void M5_DisableAllSoundsTogglesSavesAndIsReadBackAtNextStart()
    {
        MainMenuScript menu = Menu();
        GameObject disabledImage = N("Canvas/OptionsMenu/SoundButton/DisabledImage");
        Assert.False(disabledImage.activeSelf);
        menu.DisableAllSounds();
        Assert.Equal(1, PlayerPrefs.GetInt("SoundDisabled"));
        Assert.Equal(0, AudioListener.volume);
        Assert.True(disabledImage.activeSelf);

        // Destroying the sound controller and restoring the volume imitates a fresh start, so
        // after the reload both must be rebuilt from the saved SoundDisabled key.
        Object.DestroyImmediate(Instance.gameObject);
        AudioListener.volume = 1;
        Application.LoadLevel("MainMenu");
        Host.Frame();
        disabledImage = N("Canvas/OptionsMenu/SoundButton/DisabledImage");
        Assert.True(Instance.soundDisabled);
        Assert.Equal(0, AudioListener.volume);
        Assert.True(disabledImage.activeSelf);

        // Calling DisableAllSounds again toggles back: key 0, volume 1 and the crossed-out image
        // hidden.
        C<MainMenuScript>("MainMenu").DisableAllSounds();
        Assert.Equal(0, PlayerPrefs.GetInt("SoundDisabled"));
        Assert.Equal(1, AudioListener.volume);
        Assert.False(disabledImage.activeSelf);
    }

    [Fact]
    public void M6_SoundEffectPlaysItsClipAndDropsRequestsWhilePlaying()
    {
        Menu();
        AudioSource source = C<AudioSource>("SoundEffectsController");
        string[] clips = { "click", "back", "showMenuSlow", "showMenuFast" };
        // Waits 0.12 before each request so that the previous clip, 0.1 long by the Clip default
        // in Scenes, has ended. Each cast index picks the clip in audioClips order.
        for (int i = 0; i < 4; i++)
        {
            Host.Run(0.12f);
            PlaySoundEffect((SoundEffect)i);
            Assert.Equal(clips[i], source.clip.name);
            Assert.True(source.isPlaying);
        }
        // Issued while showMenuFast is still playing, so the click is dropped and the clip is
        // unchanged.
        PlaySoundEffect(SoundEffect.CLICK);
        Assert.Equal("showMenuFast", source.clip.name);
    }

    [Fact]
    public void M7_MenuBackgroundFadesInAndOutForever()
    {
        Menu();
        Image background = C<Image>("Canvas/Background");
        // After 4.9 the background is fully opaque. The 800 frames that follow check one cycle
        // between roughly 0.85 and below 0.06.
        Host.Run(4.9f);
        Assert.Equal(1, background.color.a);
        List<float> alphas = new List<float>();
        for (int i = 0; i < 800; i++)
        {
            Host.Frame();
            alphas.Add(background.color.a);
        }
        // The sampled indices describe the cycle: a rise to a peak near 0.8–0.85 by frame 60, a
        // low below 0.06 around frames 150 to 300, and a second peak by frame 420.
        Assert.True(alphas.Skip(5).All(a => a <= 0.85f));
        Assert.True(alphas[5] < alphas[20] && alphas[20] < alphas[40]);
        Assert.InRange(alphas[60], 0.8f, 0.85f);
        Assert.True(alphas[150] < 0.06f && alphas[300] < 0.06f);
        Assert.InRange(alphas[420], 0.8f, 0.85f);
    }

    [Fact]
    public void M8_ExitGamePlaysBackAndQuits()
    {
        // Exit plays the back effect and quits once without going through the quit pop-up.
        Menu().ExitGame();
        Assert.Equal("back", Sound());
        Assert.Equal(1, Host.QuitCount);
    }
}
