/*
 * Builds in code the objects each scene holds, and resets the static game state between tests.
 * Scene wraps a build so that, while it runs, N makes each root path afresh instead of finding
 * objects kept from the previous scene. Load registers, loads and steps one frame, and StartGame
 * resets and registers MainMenu and GameScene. N walks a slash path, reusing a root from this
 * build or, outside a build, any live object of that name, and creates whatever is missing. C,
 * Text, Anim and Off are shortcuts on top of N. The assembly attribute turns off test parallelism
 * because all of this state is static and shared.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds in code what the game's scenes hold, with the names and components the scripts look up.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Roots made by the current or last build, keyed by name. They are cleared at each scene build
    /// so names kept from the previous scene are not reused.
    /// </summary>
    static readonly Dictionary<string, GameObject> roots = new Dictionary<string, GameObject>();
    /// <summary>
    /// True while a build runs. During that time N skips GameObject.Find, so paths make new objects
    /// instead of finding ones carried over.
    /// </summary>
    static bool building;

    /// <summary>Empty engine and game state; the main menu's statics as a fresh start has them.</summary>
    public static void Reset()
    {
        Host.Reset();
        CoinSystem.coins = 0;
        HighscoreManager.highScore = 0;
        LevelManager.currentLevel = 1;
        LevelManager.tutorialAlreadyPlayed = false;
        LevelManager.goToNextLevel = false;
        // missions is private and static, so it is replaced through reflection with an empty
        // dictionary.
        typeof(LevelManager).GetField("missions", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
            .SetValue(null, new Dictionary<int, Mission[]>());
        BackButtonStateMachine.currentGameState = BackButtonStateMachine.GameStateInStateMachine.MainMenu;
        ItemReminder.ResetItemReminderCounter();
        AdsControllerScript.ResetAdsCounter();
    }

    /// <summary>A scene's build: paths name its own objects, not those kept from the last scene.</summary>
    public static Action Scene(Action build)
    {
        return () =>
        {
            roots.Clear();
            building = true;
            build();
            building = false;
        };
    }

    /// <summary>Registers the scene and loads it; its objects have started after this.</summary>
    public static void Load(string name, Action build)
    {
        Host.AddScene(name, Scene(build));
        Application.LoadLevel(name);
        Host.Frame();
    }

    /// <summary>The object at a path such as "Canvas/PopUp/OKButton", made where missing.</summary>
    public static GameObject N(string path, params Type[] components)
    {
        GameObject go = null;
        foreach (string part in path.Split('/'))
        {
            // At the root, a live entry in the roots map wins, then, outside a build only, a
            // scene-wide Find. Below the root, each part is looked up among the current object's
            // children.
            Transform child = go == null ? null : go.transform.FindChild(part);
            // roots[part] != null uses Unity's null check for destroyed objects, so a destroyed
            // root is made again.
            if (go == null && roots.ContainsKey(part) && roots[part] != null) child = roots[part].transform;
            else if (go == null && !building && GameObject.Find(part) != null) child = GameObject.Find(part).transform;
            if (child == null)
            {
                GameObject made = new GameObject(part);
                // New roots are recorded so later paths in the same build find them even though
                // Find is skipped.
                if (go == null) roots[part] = made;
                else made.transform.SetParent(go.transform);
                child = made.transform;
            }
            go = child.gameObject;
        }
        foreach (Type type in components)
            if (go.GetComponent(type) == null) go.AddComponent(type);
        return go;
    }

    public static T C<T>(string path) where T : Component
    {
        return N(path, typeof(T)).GetComponent<T>();
    }

    public static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    public static AudioClip Clip(string name, float seconds = 0.1f)
    {
        // Length in samples at 1000 Hz: the 0.1 default gives 100 samples, and 60 gives 60000.
        return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
    }

    public static Animation Anim(string path, string clip, float length)
    {
        Animation animation = C<Animation>(path);
        // An empty clip with only a length, enough for tests that read a state's time and speed.
        animation.AddClip(new AnimationClip { length = length }, clip);
        return animation;
    }

    /// <summary>No script threw: the engine logs what they throw.</summary>
    public static void NoErrors()
    {
        Xunit.Assert.DoesNotContain(Host.Logs, l => l.Contains("Exception"));
    }

    public static string Text(string path)
    {
        return N(path).GetComponent<Text>().text;
    }

    /// <summary>The persistent objects the main menu brings: level manager, sounds, ads.</summary>
    public static void Persistent()
    {
        // Creates LevelManager with its level complete sound and AudioSource, plus a child holding
        // the menu music and its manager.
        C<LevelManager>("LevelManager").levelCompleteSound = Clip("levelComplete");
        C<AudioSource>("LevelManager");
        C<AudioSource>("LevelManager/MainMenuMusic").clip = Clip("menuMusic", 60);
        N("LevelManager/MainMenuMusic", typeof(MusicMainMenuManager));
        // The clip order matches the SoundEffect values 0 to 3 cast in MenuTests M6: click, back,
        // showMenuSlow, showMenuFast.
        C<SoundEffectsControllerScript>("SoundEffectsController").audioClips =
            new[] { Clip("click"), Clip("back"), Clip("showMenuSlow"), Clip("showMenuFast") };
        N("AdsController", typeof(AdsControllerScript));
        // The spawner the items reach; it spawns nothing here (W1 gives one its prefabs).
        C<SpawnerController>("Spawner").enabled = false;
    }

    public static void MainMenu()
    {
        Persistent();
        N("MenuCamera", typeof(Camera), typeof(AudioListenerDisabler), typeof(BackButtonStateMachine));
        Anim("Canvas", "OptionsMenuFadeIn", 0.5f);
        N("Canvas/Background", typeof(Image), typeof(ChangeMenuBackground));
        // DisabledImage on the sound button is created active; MenuTests M5 expects it inactive
        // once the menu has started with sound on.
        foreach (string button in new[] { "PlayButton", "OptionsButton", "PromocodeButton", "OptionsMenu/SoundButton/DisabledImage" })
            N("Canvas/" + button, typeof(Image));
        foreach (string text in new[] { "DescriptionText", "OKButton/Text", "CancelButton/Text", "PromocodeText", "PromocodeInputField/Text" })
            N("Canvas/PopUp/" + text, typeof(Text));
        N("Canvas/PopUp/PromocodeInputField", typeof(InputField));
        // The pop-up is built in full and then switched off, so it starts closed before any
        // OpenPopUpMenu call.
        Off(N("Canvas/PopUp"));
        N("LoadingScreenActive");
        N("LoadingScreen/LoadingProgressBar", typeof(Image));
        // Tagged LoadingScreen; its child bar is the Image whose fillAmount MenuTests M1 samples.
        N("LoadingScreen", typeof(Image)).tag = "LoadingScreen";
        N("MainMenu", typeof(MainMenuScript));
    }

    public static void Game()
    {
        // Builds the game controller, a pause menu with five mission rows, the hidden shop, a
        // camera with music and three lights, the sheep, ground and borders, and the game-over
        // menu. Each parent is switched off after its children are made.
        GameControllerScript controller = C<GameControllerScript>("GameController");
        N("GameController", typeof(ItemBoostsController));
        controller.pauseMenu = N("PauseMenu", typeof(PauseMenuScript));
        controller.hasBoostImage = C<Image>("Canvas/BoostImage");
        N("Canvas/HungerLevelContainer", typeof(Image));
        N("Canvas/HungerLevelImage", typeof(Image));
        N("Canvas/invisibleJumpButton");
        CurrentLevel level = C<CurrentLevel>("Canvas/CompletedMessages");
        Off(N("Canvas/CompletedMessages/LevelCompleted"));
        level.levelText = N("PauseMenu/PauseMenuCanvasOverlay/LevelText", typeof(Text));
        level.missionTextsContainer = N("PauseMenu/PauseMenuCanvasOverlay/PauseMissions");
        level.missionIconsContainerInGame = N("Canvas/MissionIcons");
        // Five mission slots, each with text, progress and a checkmark in the pause menu and an
        // icon in game.
        for (int i = 1; i <= 5; i++)
        {
            N("PauseMenu/PauseMenuCanvasOverlay/PauseMissions/Mission" + i, typeof(Text));
            N("PauseMenu/PauseMenuCanvasOverlay/PauseMissions/Mission" + i + "/Progress/ProgressText", typeof(Text));
            N("PauseMenu/PauseMenuCanvasOverlay/PauseMissions/Mission" + i + "/Progress/Checkmark");
            N("Canvas/MissionIcons/Icon" + i, typeof(Image));
        }
        foreach (string button in new[] { "BackToMainMenuButton", "ContinueButton", "GreenBackgroundForBottom" })
            N("PauseMenu/PauseMenuCanvasOverlay/" + button);
        N("PauseMenu/PauseMenuCanvasOverlay/ItemsButton", typeof(ItemReminder));
        Off(N("PauseMenu/PauseMenuCanvasOverlay/ItemsButton/DescriptionHint"));
        Off(N("PauseMenu/PauseMenuCanvasOverlay"));

        // Bought items go under Sheep/ItemContainer, whose children ShopTests S2 counts.
        C<ShopSystemScript>("ShopSystemCanvas").itemContainer = N("Sheep/ItemContainer").transform;
        N("ShopSystemCanvas", typeof(ShopSystemAnimations), typeof(AudioSource));
        C<AudioSource>("ShopSystemCanvas").clip = Clip("cashRegister");
        foreach (string part in new[] { "ShopText", "ItemList", "UseItemButton" }) N("ShopSystemCanvas/" + part);
        N("ShopSystemCanvas/CoinDisplay/CoinText", typeof(Text));
        N("ShopSystemCanvas/ItemBoostDescription", typeof(Text));
        N("ShopSystemCanvas/NotEnoughCoinsPopUp", typeof(BuyCoinsScript));
        Off(N("ShopSystemCanvas/NotEnoughCoinsPopUp/BuyCoinsEmpty"));
        Off(N("ShopSystemCanvas/NotEnoughCoinsPopUp"));
        Off(N("ShopSystemCanvas"));

        // Named Main Camera and tagged MainCamera; MusicTests reads the game music from this
        // object's AudioSource.
        GameObject camera = N("Main Camera", typeof(Camera), typeof(AudioSource), typeof(MusicInGameManager), typeof(Settings), typeof(SmoothFollow2D));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 30, -20);
        C<AudioSource>("Main Camera").clip = Clip("gameMusic", 60);
        foreach (string light in new[] { "Point Light 1", "Point Light 2", "Directional light" })
            N("Main Camera/" + light, typeof(Light));
        N("BackButton", typeof(BackButtonStateMachine));
        N("AdsController", typeof(AdsControllerScript));
        // The spawner the items reach; it spawns nothing here (W1 gives one its prefabs).
        C<SpawnerController>("Spawner").enabled = false;

        GameObject sheep = N("Sheep", typeof(SheepControl), typeof(Rigidbody2D), typeof(BoxCollider2D));
        sheep.tag = "Player";
        sheep.transform.position = new Vector3(-10, 10, 0);
        C<SheepControl>("Sheep").rampSound = Clip("ramp");
        Off(N("Sheep/boostParticles"));
        // The ground is tagged Ebene; PickupTests W7 sends the sheep a collision with it before
        // the ramp sign shows its button.
        N("Ground", typeof(BoxCollider2D)).tag = "Ebene";
        foreach (string border in new[] { "rise", "fall" })
            N(border, typeof(UpperBorderScript), typeof(MeshRenderer), typeof(BoxCollider2D));

        // The game-over menu comes from GameOver with the game's menu type, gets the double
        // rewards parts and is switched off, then GameOverLeft is given a reference to it.
        GameOver(typeof(GameOverMenu), "GameOverAnimation");
        N("GameOverMenu/GameOverCamera/GameOverCanvas/DoubleRewards", typeof(ActivateDoubleRewardsButton));
        Off(N("GameOverMenu/GameOverCamera/GameOverCanvas/DoubleRewards/DoubleRewardsButton"));
        Off(N("GameOverMenu"));
        C<GameOverScript>("GameOverLeft").gameOverMenu = N("GameOverMenu");
        N("GameOverLeft", typeof(MeshRenderer), typeof(BoxCollider2D));
    }

    /// <summary>The game over menu with its summary, for the game or the tutorial.</summary>
    public static void GameOver(Type menu, string animation)
    {
        // The menu component and animation name vary with the caller; the game passes GameOverMenu
        // and GameOverAnimation.
        N("GameOverMenu", menu, typeof(AudioSource));
        Anim("GameOverMenu/GameOverCamera", animation, 1f);
        string summary = "GameOverMenu/GameOverCamera/GameOverCanvas/Summary/";
        // Three summary rows, each with a description and a value text, followed by the sum, the
        // coin display and the panel texts.
        foreach (string row in new[] { "LevelCompleted", "Meters", "NewHighscore" })
        {
            N(summary + "SumOfWonCoinsDisplay/" + row + "/Description", typeof(Text));
            N(summary + "SumOfWonCoinsDisplay/" + row + "/Value", typeof(Text));
        }
        N(summary + "SumOfWonCoinsDisplay/Sum/Value", typeof(Text));
        N(summary + "CoinDisplayInGameOverMenu/CoinText", typeof(Text));
        N("GameOverMenu/GameOverCamera/GameOverCanvas/Panel/PlayAgainOrGotoNextLevelButton/Text", typeof(Text));
        N("GameOverMenu/GameOverCamera/GameOverCanvas/Panel/GameOverText", typeof(Text));
    }

    /// <summary>Main menu and game scene registered; the main menu loaded.</summary>
    public static void StartGame()
    {
        // Tutorial is not registered here, so tests that need it, such as MenuTests, add it
        // afterwards.
        Reset();
        Host.AddScene("MainMenu", Scene(MainMenu));
        Host.AddScene("GameScene", Scene(Game));
        Application.LoadLevel("MainMenu");
        Host.Frame();
    }
}
