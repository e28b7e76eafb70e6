/*
 * Drives the game's pickups and hazards by sending collision and trigger messages straight to
 * their objects, with the sheep as the other side. Play starts the game and loads a Game2 scene
 * built by Scenes.Game with a blue point light. It then unpauses, sets health to 100 and makes the
 * sheep kinematic, so physics does not move it between the sent messages.
 */
using UnityEngine;
using Xunit;
using static Scenes;

public class PickupTests
{
    static GameControllerScript Play()
    {
        StartGame();
        // The blue colour is a marker: W4 checks that the hit light turns red and then returns to
        // exactly this colour.
        Load("Game2", () => { Game(); C<Light>("Main Camera/Point Light 1").color = new Color(0, 0, 1, 1); });
        Host.Frame();
        GameControllerScript g = C<GameControllerScript>("GameController");
        g.PauseToggle(false);
        g.health = 100;
        C<Rigidbody2D>("Sheep").isKinematic = true;
        return g;
    }

    /// <summary>
    /// The sheep's box collider, which is the argument the trigger messages receive.
    /// </summary>
    static Collider2D Sheep() { return C<BoxCollider2D>("Sheep"); }


    [Fact]
    public void W4_ObstacleHitsOnceWithSoundAndRedLightWaterOnEveryEntry()
    {
        GameControllerScript g = Play();
        C<AudioSource>("Stone").clip = Clip("hit");
        N("Stone", typeof(ObstacleColliderScript));
        N("Water", typeof(WaterScript));
        Light light = C<Light>("Main Camera/Point Light 1");
        Host.Frame();
        // The first hit takes 10 health, plays the stone's clip and turns the light red for less
        // than 0.12. The second hit leaves health at 90, so the stone counts only once.
        N("Stone").SendMessage("OnCollisionEnter2D", new Collision2D(N("Sheep")));
        Assert.Equal(90, g.health);
        Assert.True(C<AudioSource>("Stone").isPlaying);
        Assert.Equal(Color.red, light.color);
        Host.Run(0.12f);
        Assert.Equal(new Color(0, 0, 1, 1), light.color);
        N("Stone").SendMessage("OnCollisionEnter2D", new Collision2D(N("Sheep")));
        Assert.Equal(90, g.health);
        // 20000 health still reaches 0 after two water entries, so the test expects water to empty
        // health whatever its size.
        g.health = 20000;
        for (int i = 0; i < 2; i++) N("Water").SendMessage("OnTriggerEnter2D", Sheep());
        Assert.Equal(0, g.health);
        NoErrors();
    }

    [Fact]
    public void W5_GrassHealsOnceHidesAndIsGoneAfter3s()
    {
        GameControllerScript g = Play();
        g.health = 3;
        C<AudioSource>("Grass").clip = Clip("eat");
        N("Grass", typeof(FressenScript), typeof(MeshRenderer));
        SpriteRenderer sprite = C<SpriteRenderer>("Grass/Sprite");
        Host.Frame();
        // Entering twice adds 5 only once: health goes from 3 to 8 and both renderers hide. The
        // object survives 2.9 and is gone by 3.1.
        N("Grass").SendMessage("OnTriggerEnter2D", Sheep());
        N("Grass").SendMessage("OnTriggerEnter2D", Sheep());
        Assert.Equal(8, g.health);
        Assert.True(C<AudioSource>("Grass").isPlaying);
        Assert.False(C<MeshRenderer>("Grass").enabled || sprite.enabled);
        Host.Run(2.9f);
        Assert.NotNull(GameObject.Find("Grass"));
        Host.Run(0.2f);
        Assert.Null(GameObject.Find("Grass"));
        NoErrors();
    }

    [Fact]
    public void W6_BoostPickupSetsHasBoostAndASecondPickupIsRemoved()
    {
        GameControllerScript g = Play();
        C<AudioSource>("Land/Boost").clip = Clip("boost");
        // Builds two lands. Land carries the boost pickup; Land2 has only a test trigger and a
        // possibility marker, which after one frame sets possibiltyForBoost.
        N("Land/Boost", typeof(GetBoostScript), typeof(MeshRenderer));
        N("Land/Boost/Sprite");
        N("Land/ParticleSystem");
        N("Land/Boost/Test", typeof(TestSheepForBoostScript));
        N("Land2/Test", typeof(TestSheepForBoostScript));
        N("Land2/Possible", typeof(PossibilityForBoostScript));
        Host.Frame();
        Assert.True(g.possibiltyForBoost);
        // Land's test trigger is touched before its pickup. Later, Land2's test trigger, reached
        // while hasBoost is set, removes Land2 and clears possibiltyForBoost.
        N("Land/Boost/Test").SendMessage("OnTriggerEnter2D", Sheep());
        N("Land/Boost").SendMessage("OnTriggerEnter2D", Sheep());
        Assert.True(g.hasBoost);
        Assert.True(C<AudioSource>("Land/Boost").isPlaying);
        Assert.False(C<MeshRenderer>("Land/Boost").enabled);
        Host.Frame();
        // One frame after the pickup the sprite and particle system are gone, but Boost itself
        // remains until about 3 later.
        Assert.Null(GameObject.Find("Sprite") ?? GameObject.Find("ParticleSystem"));
        Assert.NotNull(GameObject.Find("Boost"));
        N("Land2/Test").SendMessage("OnTriggerEnter2D", Sheep());
        Host.Frame();
        Assert.Null(GameObject.Find("Land2"));
        Assert.False(g.possibiltyForBoost);
        Host.Run(3f);
        Assert.Null(GameObject.Find("Boost"));
        NoErrors();
    }

    [Fact]
    public void W7_RampShowsBoostButtonSpeedsAndLaunchesTheSheep()
    {
        GameControllerScript g = Play();
        g.hasBoost = true;
        // Button and clue start inactive. The sign's stay trigger shows them only after the sheep
        // has collided with the Ground, so the first stay leaves the button hidden.
        GameObject button = Off(N("Ramp/Schild/SchildCanvas/BoostButton", typeof(GUIRampBoost)));
        GameObject clue = Off(N("Ramp/Schild/SchildCanvas/ClueText"));
        N("Ramp/Sign", typeof(RampBoost));
        N("Ramp/Speed", typeof(SpeedBoost));
        N("Ramp/Fly", typeof(FlyBoost));
        N("Ramp/Position", typeof(RampTestSheepPositionScript));
        GameObject jump = N("Canvas/invisibleJumpButton");
        Host.Frame();
        N("Ramp/Sign").SendMessage("OnTriggerStay2D", Sheep());
        Assert.False(button.activeSelf);
        N("Sheep").SendMessage("OnCollisionEnter2D", new Collision2D(N("Ground")));
        N("Ramp/Sign").SendMessage("OnTriggerStay2D", Sheep());
        Assert.True(button.activeSelf && clue.activeSelf);
        Assert.False(jump.activeSelf);
        // The clue is off at 0.34 and on again by 0.5, so it blinks while the button is shown.
        Host.Run(0.34f);
        Assert.False(clue.activeSelf);
        Host.Run(0.16f);
        Assert.True(clue.activeSelf);

        // The speed trigger brings back the jump button. Boost then hides the button and switches
        // on the sheep's boost particles.
        N("Ramp/Speed").SendMessage("OnTriggerEnter2D", Sheep());
        Assert.True(jump.activeSelf);
        button.GetComponent<GUIRampBoost>().Boost();
        Assert.False(button.activeSelf);
        Assert.True(N("Sheep/boostParticles").activeSelf);
        N("Ramp/Position").SendMessage("OnTriggerEnter2D", Sheep());
        N("Ramp/Speed").SendMessage("OnTriggerEnter2D", Sheep());
        Host.Run(0.3f);
        // After the position and speed triggers, the sheep, which started at x -10, has moved past
        // -8.
        Assert.True(N("Sheep").transform.position.x > -8);
        // The fly trigger sets vertical velocity to 100, plays the ramp one-shot and spends the
        // boost. The particles are off again after 4.
        N("Ramp/Fly").SendMessage("OnTriggerEnter2D", Sheep());
        Assert.Equal(100, C<Rigidbody2D>("Sheep").velocity.y);
        Assert.Equal("ramp", C<AudioSource>("Sheep").lastOneShot.name);
        Assert.False(g.hasBoost);
        Assert.True(jump.activeSelf);
        Host.Run(4f);
        Assert.False(N("Sheep/boostParticles").activeSelf);
        Assert.NotNull(GameObject.Find("Ramp"));
        // The ramp survived the first pass over the position trigger; the second pass removes it
        // after one frame.
        N("Ramp/Position").SendMessage("OnTriggerEnter2D", Sheep());
        Host.Frame();
        Assert.Null(GameObject.Find("Ramp"));
        NoErrors();
    }
}
