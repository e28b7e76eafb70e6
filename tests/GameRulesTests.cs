/*
 * Tests the in-game rules: difficulty, hunger and health, tile limits, the boost icon, jumping and
 * camera follow. Each test starts from Play, which starts the game, optionally waits in the menu,
 * loads GameScene and unpauses it with PauseToggle before handing back the controller. The rules
 * are therefore checked while the game is running.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scenes;

public class GameRulesTests
{
    /// <summary>
    /// inMenu delays the scene load. G4 passes 2.5 s to place its checks against the hunger bar's 5
    /// s wrap.
    /// </summary>
    static GameControllerScript Play(float inMenu = 0)
    {
        StartGame();
        Host.Run(inMenu);
        Application.LoadLevel("GameScene");
        Host.Run(0.04f);
        GameControllerScript g = C<GameControllerScript>("GameController");
        g.PauseToggle(false);
        return g;
    }


    [Fact]
    public void G2_DifficultyRaisesTimeScaleEvery3sThenEvery1sFrom1_3()
    {
        GameControllerScript g = Play();
        // A step of 0.5 makes each raise visible. The test expects 1 at 2.9 s, 1.5 at 3.1 s, still
        // 1.5 0.8 s later and 2 after a further 0.3 s, so the gap shrinks to about 1 s once the
        // scale has grown.
        g.timeIncreaseStep = 0.5f;
        Host.Run(2.9f);
        Assert.Equal(1f, Time.timeScale);
        Host.Run(0.2f);
        Assert.Equal(1.5f, Time.timeScale);
        Host.Run(0.8f);
        Assert.Equal(1.5f, Time.timeScale);
        Host.Run(0.3f);
        Assert.Equal(2f, Time.timeScale);
        NoErrors();
    }

    [Fact]
    public void G3_HungerDrainsHealthAndTheBarFollows()
    {
        GameControllerScript g = Play();
        Assert.Equal(9, g.health);
        Host.Run(5.1f);
        Assert.Equal(8, g.health);
        Host.Run(4.4f);
        Assert.Equal(8, g.health);
        Assert.InRange(C<Image>("Canvas/HungerLevelImage").fillAmount, 0.8f, 0.83f);
        NoErrors();
    }

    [Fact]
    public void G4_DamageHealingCapAndGameOverBelowZero()
    {
        GameControllerScript g = Play(2.5f);
        // Worked numbers: 9 - 4 = 5 shows as a half-full bar, and FillHealth(7) stops at 10 rather
        // than 12. Then 10 damage leaves 0 without game over, and one more point ends the game.
        g.ApplyDamage(4);
        Assert.Equal(5, g.health);
        Host.Run(0.1f);
        Assert.Equal(0.5f, C<Image>("Canvas/HungerLevelImage").fillAmount, 2);
        Host.Run(2.6f); // past the bar's phase wrap at 5 s, before the next hunger tick
        g.FillHealth(7);
        Assert.Equal(10, g.health);
        Host.Run(0.1f);
        Assert.Equal(1f, C<Image>("Canvas/HungerLevelImage").fillAmount, 2);
        g.ApplyDamage(10);
        Assert.False(N("GameOverMenu").activeSelf);
        g.ApplyDamage(1);
        Assert.True(N("GameOverMenu").activeSelf);
        Assert.False(N("Canvas").activeSelf);
        Assert.Equal(0, Time.timeScale);
        NoErrors();
    }

    [Fact]
    public void G5_MoreThan7GroundOrBackgroundTilesReloadTheScene()
    {
        foreach (string tag in new[] { "Ebene", "Background" })
        {
            GameControllerScript g = Play();
            // The Ebene loop starts at 1, so six objects get that tag while seven get Background.
            // The controller must survive a frame, and tagging one more object is expected to
            // replace it with a new GameController.
            for (int i = tag == "Ebene" ? 1 : 0; i < 7; i++) N(tag + i).tag = tag;
            Host.Frame();
            Assert.True(g != null);
            N("x").tag = tag;
            Host.Run(0.04f);
            Assert.True(g == null);
            Assert.NotNull(GameObject.Find("GameController"));
        }
    }

    [Fact]
    public void G6_BoostIconShowsWhileABoostIsHeld()
    {
        GameControllerScript g = Play();
        Image icon = C<Image>("Canvas/BoostImage");
        g.hasBoost = true;
        Host.Frame();
        Assert.True(icon.enabled);
        g.hasBoost = false;
        Host.Frame();
        Assert.False(icon.enabled);
    }

    [Fact]
    public void G7_SheepJumpsOnlyWhenGroundedAndCountsMeters()
    {
        Play();
        SheepControl s = C<SheepControl>("Sheep");
        Rigidbody2D body = C<Rigidbody2D>("Sheep");
        Collision2D ground = new Collision2D(N("Ground"));
        // Jump is expected to change the vertical velocity only between the ground's collision
        // enter and exit messages. Running for 2 s should then give 3 or 4 meters.
        body.isKinematic = true;
        s.Jump();
        Assert.Equal(0, body.velocity.y);
        s.SendMessage("OnCollisionEnter2D", ground);
        s.jumpPower = 72;
        s.Jump();
        Assert.Equal(72, body.velocity.y);
        body.velocity = Vector2.zero;
        s.SendMessage("OnCollisionExit2D", ground);
        s.Jump();
        Assert.Equal(0, body.velocity.y);
        Host.Run(2f);
        Assert.InRange(s.meterCounter, 3, 4);
        NoErrors();
    }

    [Fact]
    public void G8_RiseAndFallTriggersSwitchTheCameraFollow()
    {
        Play();
        GameObject sheep = N("Sheep");
        Transform cam = N("Main Camera").transform;
        SmoothFollow2D follow = C<SmoothFollow2D>("Main Camera");
        C<Rigidbody2D>("Sheep").isKinematic = true;
        // The follow script starts disabled. After the rise trigger enables it, the camera is
        // expected to reach y 40 once the sheep is lifted by 10. After the fall trigger disables
        // it, a further lift leaves the camera there.
        Assert.False(follow.enabled);
        N("rise").SendMessage("OnTriggerEnter2D", C<BoxCollider2D>("Sheep"));
        Assert.True(follow.enabled);
        sheep.transform.position += new Vector3(0, 10, 0);
        Host.Run(2f);
        Assert.Equal(40, cam.position.y, 1);
        N("fall").SendMessage("OnTriggerEnter2D", C<BoxCollider2D>("Sheep"));
        Assert.False(follow.enabled);
        sheep.transform.position += new Vector3(0, 10, 0);
        Host.Run(1f);
        Assert.Equal(40, cam.position.y, 1);
        NoErrors();
    }
}
