/*
 * Builds the tutorial scene from small hand-made parts and checks how the tutorial spawner runs
 * them. Parts spawn one after another, and triggers show descriptions and hints. Finishing or
 * failing a part spawns the next part or a retry. Some parts change health, the camera, the GUI or
 * saved progress. LoadTutorial takes the part prefabs from a callback run during the scene build,
 * then unpauses and runs one frame so the first part is already a child of the spawner. The
 * helpers address spawned parts by child index and fake the sheep touching their triggers.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class TutorialTests
{
    const string Popup = "Canvas/TutorialPopUp", Explanations = Popup + "/TutorialExplanations";

    /// <summary>
    /// Each part gets an ObjectMover and a description trigger whose text is the part name. It also
    /// gets a done trigger, switched off at first, with a success control and a 0.5 s arrow
    /// animation. A bush collider takes obstacle hits, and a 0.5 s hint animation completes the
    /// part. The whole tree is registered as a prefab.
    /// </summary>
    internal static GameObject Part(string name, params System.Type[] types)
    {
        N(name, types).AddComponent<ObjectMover>();
        C<TutorialDescription>(name + "/DescriptionTrigger").descriptionText = name;
        N(name + "/DescriptionTrigger", typeof(TutorialShowDescription));
        N(name + "/DoneTrigger", typeof(TutorialPartDone));
        N(name + "/DoneTrigger/SuccessControl", typeof(TutorialSuccessControl));
        Anim(name + "/DoneTrigger/SuccessControl/Arrow", "Arrow", 0.5f);
        Off(N(name + "/DoneTrigger"));
        N(name + "/Bush", typeof(ColliderControllerForObstacleTutorial), typeof(BoxCollider2D));
        Anim(name + "/HintAnimation", "Hint", 0.5f);
        return Host.Prefab(N(name));
    }

    internal static TutorialSpawner LoadTutorial(System.Func<GameObject[]> parts)
    {
        StartGame();
        Load("Tutorial", () =>
        {
            Game();
            Object.DestroyImmediate(C<ItemBoostsController>("GameController")); // the tutorial has no items
            // The normal game-over menu is removed before GameOver installs the tutorial menu and
            // its animation on that object.
            Object.DestroyImmediate(C<GameOverMenu>("GameOverMenu"));
            GameOver(typeof(GameOverMenuForTutorial), "GameOverAnimationForTutorial");
            // The bottom trigger is flagged as the tutorial one and pointed at the game-over menu,
            // which T4 drives.
            N("GameOverBottom", typeof(MeshRenderer)).AddComponent<GameOverScript>().isBottomTriggerInTutorial = true;
            C<GameOverScript>("GameOverBottom").gameOverMenu = N("GameOverMenu");
            N(Popup, typeof(CanvasGroup));
            N(Explanations, typeof(Text), typeof(TutorialTextScript));
            N("Canvas/TutorialMission", typeof(Image));
            // parts() is called inside the build, after the popup, explanation and mission objects
            // exist.
            C<TutorialSpawner>("TutorialSpawner").missionPartPrefabs = parts();
        });
        // Unpausing and running one frame let the spawner place the first part, which Child(0)
        // reads right after.
        Gc().PauseToggle(false);
        Host.Frame();
        return C<TutorialSpawner>("TutorialSpawner");
    }

    static GameControllerScript Gc() { return C<GameControllerScript>("GameController"); }
    static Transform Child(int i) { return N("TutorialSpawner").transform.GetChild(i); }
    /// <summary>
    /// Sends the trigger-enter message with the sheep's collider, as if the sheep had run into the
    /// named child.
    /// </summary>
    static void Touch(Transform t, string child) { t.FindChild(child).SendMessage("OnTriggerEnter2D", C<BoxCollider2D>("Sheep")); }
    /// <summary>
    /// Part sets each description to the part name, so any other text here means the spawner
    /// replaced it.
    /// </summary>
    static string Desc(int i) { return Child(i).FindChild("DescriptionTrigger").GetComponent<TutorialDescription>().descriptionText; }

    [Fact]
    public void T1_PartsSpawnInOrderShowTextsReplayHintsAndRetryAfterAHit()
    {
        TutorialSpawner spawner = LoadTutorial(() => new[] { Part("JumpTutorial"), Part("DuckTutorial") });
        Transform first = Child(0);
        Transform done = first.FindChild("DoneTrigger");
        Assert.Equal("JumpTutorial(Clone)", first.name);
        CanvasGroup popUp = C<CanvasGroup>(Popup);
        Assert.Equal(0, popUp.alpha);

        Touch(first, "DescriptionTrigger");
        Assert.Equal("JumpTutorial", Text(Explanations));
        // Timing from the touch: the popup is mid-fade at 0.2 s and opaque at 0.5 s. The done
        // trigger turns on between 0.5 and 1.3 s, and the popup is transparent again by 2.8 s.
        Host.Run(0.2f);
        Assert.InRange(popUp.alpha, 0.1f, 0.9f);
        Host.Run(0.3f);
        Assert.Equal(1, popUp.alpha);
        Assert.False(done.gameObject.activeSelf);
        Host.Run(0.8f);
        Assert.True(done.gameObject.activeSelf);
        Host.Run(1.5f);
        Assert.Equal(0, popUp.alpha);

        // The hint first plays between 2.8 and 3.6 s after the touch and ends within 0.4 s. It is
        // playing again 0.5 s later, so it repeats while the part is unfinished.
        Animation hint = first.FindChild("HintAnimation").GetComponent<Animation>();
        Assert.False(hint.isPlaying);
        Host.Run(0.8f);
        Assert.True(hint.isPlaying);
        Host.Run(0.4f);
        Assert.False(hint.isPlaying);
        Host.Run(0.5f);
        Assert.True(hint.isPlaying);

        // Touching the done trigger and then its success control starts the arrow animation. After
        // 0.52 s the next part is a second child, and the finished part is destroyed within 2.1 s
        // more.
        Touch(first, "DoneTrigger");
        Touch(done, "SuccessControl");
        Assert.True(done.GetComponentInChildren<Animation>().isPlaying);
        Host.Run(0.52f);
        Assert.Equal("DuckTutorial(Clone)", Child(1).name);
        Host.Run(2.1f);
        // A destroyed Unity object compares equal to null, so this checks that the first part is
        // gone.
        Assert.True(first == null);

        Transform second = Child(0);
        Host.Frame();
        // A bush hit marks the second part as failed. Finishing it afterwards spawns DuckTutorial
        // again, and currentIndex stays at 1.
        second.FindChild("Bush").SendMessage("OnCollisionEnter2D", new Collision2D(N("Sheep")));
        Touch(second, "DescriptionTrigger");
        Host.Run(1.3f);
        Touch(second, "DoneTrigger");
        Touch(second.FindChild("DoneTrigger"), "SuccessControl");
        Host.Run(0.52f);
        Assert.Equal("DuckTutorial(Clone)", Child(1).name);
        Assert.Equal(1, spawner.currentIndex);
        Host.Run(2.1f);
        Assert.True(second == null);
        NoErrors();
    }

    [Fact]
    public void T2_ObstacleAndEatPartsSetHealthAndTryAgainTextsFlyPartResetsCamera()
    {
        TutorialSpawner spawner = LoadTutorial(() =>
        {
            N("FlyTutorial/CameraReset", typeof(ResetCameraForFlyTutorial));
            return new[] { Part("ObstacleTutorial", typeof(SetHealthForObstacleTutorial)), Part("EatTutorial", typeof(SetHealthForEatTutorial)), Part("FlyTutorial") };
        });
        // The obstacle part sets health to 25 when it spawns.
        Assert.Equal(25, Gc().health);
        Assert.Equal("ObstacleTutorial", Desc(0));
        Gc().health = 3;
        // InstantiateWithIndex spawns a retry: health goes back to 25 and the copy gets the
        // try-again text. InstantiateNext keeps a part's own text, as Desc(2) shows.
        spawner.InstantiateWithIndex(0);
        Host.Frame();
        Assert.Equal(25, Gc().health);
        Assert.Equal("Jump OVER the Obstacle           (TRY AGAIN)", Desc(1));
        spawner.InstantiateNext();
        Host.Frame();
        Assert.Equal(15, Gc().health);
        Assert.Equal("EatTutorial", Desc(2));
        spawner.InstantiateWithIndex(1);
        Host.Frame();
        Assert.Equal("EAT GRASS BALL            (TRY AGAIN)", Desc(3));

        // InstantiateNext moves on to the fly part, the fifth child. Touching its CameraReset puts
        // the main camera at a fixed position.
        spawner.InstantiateNext();
        Host.Frame();
        Transform camera = N("Main Camera").transform;
        Touch(Child(4), "CameraReset");
        Assert.Equal(new Vector3(0f, 30.35315f, -23.68182f), camera.position);

        // After the scene reloads, the first part shows its own text again, so the try-again text
        // did not carry over.
        Application.LoadLevel("Tutorial");
        Host.Run(0.04f);
        Assert.Equal("ObstacleTutorial", Desc(0));
        NoErrors();
    }

    [Fact]
    public void T2_HungerPartPlaysItsTextsStartsTheDrainAndAnimatesTheGui()
    {
        // This part is built without Part, so it has no description or done trigger scripts, and
        // the texts below appear without any touch. The hint object holds three 5 s clips.
        string hint = "HungerTutorial/HintAnimationButOtherNameForNotTriggeredByTutorialPartDoneScript";
        LoadTutorial(() =>
        {
            foreach (string clip in new[] { "TutorialHungerAnimation", "TutorialHungerAnimationConstantHunger", "TutorialHungerAnimationHitObstacle" })
                Anim(hint, clip, 5f);
            N(hint, typeof(GUIEnablerForAnimations), typeof(AddHealthToAnimateForEatTutorial));
            N("HungerTutorial/DoneTrigger/Bush");
            return new[] { Host.Prefab(N("HungerTutorial", typeof(ObjectMover), typeof(HungerDescriptionTutorialScript))) };
        });
        Transform part = Child(0);
        Animation animation = part.GetComponentInChildren<Animation>();
        Host.Frame();
        Assert.Equal("That's Your ENERGY Level.", Text(Explanations));
        // On the first frame the part shows the energy text and loses its ObjectMover, so it
        // stands still while the texts play.
        Assert.Null(part.GetComponent<ObjectMover>());
        Host.Run(4f);
        // At 4 s health is 49, the hunger flag is off and the first clip plays. At 7 s the second
        // text shows. At 12.5 s the third shows, the mover is back, the hit-obstacle clip runs and
        // health is 48.
        Assert.Equal(49, Gc().health);
        Assert.False(Gc().isTutorialForHunger);
        Assert.True(animation.IsPlaying("TutorialHungerAnimation"));
        Host.Run(3f);
        Assert.Equal("It reduces CONSTANTLY...", Text(Explanations));
        Host.Run(5.5f);
        Assert.Equal("... and by HITTING OBSTACLES.", Text(Explanations));
        Assert.NotNull(part.GetComponent<ObjectMover>());
        Assert.True(animation.IsPlaying("TutorialHungerAnimationHitObstacle"));
        Assert.Equal(48, Gc().health);

        Assert.False(C<Image>("Canvas/HungerLevelContainer").enabled);
        GUIEnablerForAnimations gui = animation.GetComponent<GUIEnablerForAnimations>();
        // The helper flags are set by hand. With images on and button and bush off, one frame
        // shows both hunger images, hides the jump button and the bush, and sets health to 30.
        gui.enableImages = true;
        gui.enableButton = gui.enableBushObstacle = false;
        gui.enabled = true;
        AddHealthToAnimateForEatTutorial holder = animation.GetComponent<AddHealthToAnimateForEatTutorial>();
        holder.enableHealthSetting = holder.enabled = true;
        Host.Frame();
        Assert.True(C<Image>("Canvas/HungerLevelContainer").enabled && C<Image>("Canvas/HungerLevelImage").enabled);
        Assert.False(N("Canvas/invisibleJumpButton").activeSelf);
        Assert.False(part.FindChild("DoneTrigger").FindChild("Bush").gameObject.activeSelf);
        Assert.Equal(30, Gc().health);
        NoErrors();
    }

    [Fact]
    public void T3_MissionCompletePartShowsIconAndMessagePlaysYippieOnceSavesFlag()
    {
        LoadTutorial(() =>
        {
            // The mission image starts disabled so that the later assert shows the part turned it
            // on. The yippie clip lasts 1 s.
            C<Image>("Canvas/TutorialMission").enabled = false;
            C<AudioSource>("MissionCompleteTutorial").clip = Clip("yippie", 1);
            return new[] { Part("MissionCompleteTutorial", typeof(GUIControllerAndSetHealthForMissionCompleteTutorial)) };
        });
        Transform part = Child(0);
        Touch(part, "DescriptionTrigger");
        Host.Run(1.5f);
        // 1.5 s after the touch the text is empty, the done trigger is still off and the mover is
        // gone, while the mission image is on.
        Assert.Equal("", Text(Explanations));
        Assert.False(part.FindChild("DoneTrigger").gameObject.activeSelf);
        Assert.Null(part.GetComponent<ObjectMover>());
        Assert.True(C<Image>("Canvas/TutorialMission").enabled);

        var gui = part.GetComponent<GUIControllerAndSetHealthForMissionCompleteTutorial>();
        // With all three flags set, one frame shows the level-completed message and sets health to
        // 3. It also starts the yippie sound and saves TutorialAlreadyPlayed as 1.
        gui.enableLevelComplete = gui.enableHealthSetting = gui.playYippieSound = true;
        Host.Frame();
        Assert.True(N("Canvas/CompletedMessages/LevelCompleted").activeInHierarchy);
        Assert.Equal(3, Gc().health);
        AudioSource yippie = part.GetComponent<AudioSource>();
        Assert.True(yippie.isPlaying);
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialAlreadyPlayed"));
        Assert.True(LevelManager.tutorialAlreadyPlayed);
        // Once stopped, the sound does not start again on the next frame, even though
        // playYippieSound is still true.
        yippie.Stop();
        Host.Frame();
        Assert.False(yippie.isPlaying);
        Assert.Equal(1, LevelManager.currentLevel);
        NoErrors();
    }

    [Fact]
    public void T4_TutorialGameOverMenuShowsFailureAndLeadsToMenuOrGame()
    {
        LoadTutorial(() => new[] { Part("JumpTutorial") });
        string panel = "GameOverMenu/GameOverCamera/GameOverCanvas/Panel/";
        // Falling onto the bottom trigger stops time and shows the failure text, a Next Level
        // button and the 10 coins.
        N("GameOverBottom").SendMessage("OnTriggerEnter2D", C<BoxCollider2D>("Sheep"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("Tutorial failed", Text(panel + "GameOverText"));
        Assert.Equal("Next Level", Text(panel + "PlayAgainOrGotoNextLevelButton/Text"));
        Assert.Equal("Your Coins: 10", Text("GameOverMenu/GameOverCamera/GameOverCanvas/Summary/CoinDisplayInGameOverMenu/CoinText"));
        Host.Run(1.1f);
        Assert.True(GameObject.Find("MainMenuMusic").GetComponent<AudioSource>().isPlaying);
        // GoToNextLevel loads GameScene, where missions for the current level exist.
        C<GameOverMenuForTutorial>("GameOverMenu").GoToNextLevel();
        Host.Frame();
        Assert.Equal("GameScene", Application.loadedLevelName);
        Assert.NotNull(LevelManager.GetMissions(LevelManager.currentLevel));

        Application.LoadLevel("Tutorial");
        Host.Frame();
        // Dying from damage rather than from the bottom trigger leaves the game-over text empty.
        Gc().ApplyDamage(100);
        Assert.Equal("", Text(panel + "GameOverText"));
        C<GameOverMenuForTutorial>("GameOverMenu").GoToMainMenu();
        Host.Frame();
        Assert.Equal("MainMenu", Application.loadedLevelName);
        NoErrors();
    }
}
