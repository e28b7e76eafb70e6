/*
 * Checks scenery scripts one by one on small scenes: level appearance lights and rain, the
 * Settings script, skybox turning, rising score text, smoke driven while paused, and the vertex
 * counter. Look resets state, sets the level, loads a scene with a camera, three lights and a rain
 * object, and returns the appearance script. Lights compares the four light values to two decimals
 * and checks the rain object's active flag.
 */
using UnityEngine;
using Xunit;
using static Scenes;

public class SceneryTests
{
    static LevelAppearanceScript Look(int level)
    {
        Reset();
        // Set before Load because the scene's objects have already started by the time Load
        // returns.
        LevelManager.currentLevel = level;
        Load("GameScene", () =>
        {
            N("Cam", typeof(Camera)).tag = "MainCamera";
            foreach (string light in new[] { "Directional light", "Point Light 1", "Point Light 2" }) N("Cam/" + light, typeof(Light));
            N("Look/RainParticleSystem", typeof(ParticleSystem));
            N("Look", typeof(LevelAppearanceScript));
        });
        return C<LevelAppearanceScript>("Look");
    }

    // Directional, point and red point intensity, red point range; whether it rains.
    static void Lights(bool rain, params float[] want)
    {
        Light red = C<Light>("Cam/Point Light 2");
        float[] got = { C<Light>("Cam/Directional light").intensity, C<Light>("Cam/Point Light 1").intensity, red.intensity, red.range };
        for (int i = 0; i < 4; i++) Assert.Equal(want[i], got[i], 2);
        Assert.Equal(rain, N("Look/RainParticleSystem").activeSelf);
    }

    [Fact]
    public void W8_LevelAppearanceMakesRainAndDimsLightsFromTheLevel()
    {
        Look(5);
        // Level 5 gives rain at emission rate 240, directional intensity 2.2 and point intensity
        // 7, with red point intensity 3.02 and range 106.
        Lights(true, 2.2f, 7, 3.02f, 106);
        Assert.Equal(240, C<ParticleSystem>("Look/RainParticleSystem").emission.rate.constantMax);
    }

    [Fact]
    public void W8_LevelsDivisibleBy4ChangeDaytimeOthersKeepDefaultLook()
    {
        LevelAppearanceScript look = Look(4);
        Lights(false, 1.2f, 3, 6, 186);
        // Calling again with 6 after 8 shows that a level not divisible by 4 keeps the directional
        // and first point intensities where 8 left them (2.2 and 8, not 7). Only the red light's
        // values change.
        look.SetLevelAppearance(8);
        Lights(false, 2.2f, 8, 8, 204);
        look.SetLevelAppearance(6);
        Lights(false, 2.2f, 8, 4.02f, 106);
    }

    [Fact]
    public void W9_SettingsSetsResolutionAndKeepsPointLightColourInGameScenes()
    {
        Reset();
        // Settings on a Tutorial camera stores the point light's red colour and sets 800x480 full
        // screen. In MainMenu, where no point light is built, it must log nothing.
        Load("Tutorial", () => { C<Light>("Cam/Point Light 1").color = Color.red; N("Cam", typeof(Settings)); });
        Assert.Equal(Color.red, C<Settings>("Cam").originalPointLightColor);
        Assert.True(Screen.width == 800 && Screen.height == 480 && Screen.fullScreen);
        Load("MainMenu", () => N("Cam", typeof(Settings)));
        Assert.Empty(Host.Logs);
    }

    [Fact]
    public void W10_SkyboxTurnsWithoutEnd()
    {
        Reset();
        Load("Sky", () => C<MySkyBoxScript>("Sky").rotationSpeed = 10);
        Host.Run(1f);
        Assert.Equal(-0.087f, N("Sky").transform.rotation.y, 3); // 10 degrees about -y
        Host.Run(17f);
        // After 18 in total at 10 per second, the turn is 180 degrees about -y, so the
        // quaternion's y reaches -1.
        Assert.Equal(-1, N("Sky").transform.rotation.y, 3);
    }

    [Fact]
    public void W11_RisingTextRisesFadesFacesCameraAndRemovesItself()
    {
        Reset();
        Load("Text", () => N("Cam", typeof(Camera)).tag = "MainCamera");
        N("Cam").transform.rotation = Quaternion.Euler(0, 30, 0);
        GameObject text = N("Points", typeof(RisingText), typeof(MeshRenderer));
        // With setup(25, 4, 3), after 1 the text reads 25, sits at y 3 and has alpha 0.75, which
        // fits a linear fade over 4. The text is destroyed by 4.1.
        text.GetComponent<RisingText>().setup(25, 4, 3);
        Host.Run(1f);
        Assert.Equal("25", text.GetComponent<TextMesh>().text);
        Assert.Equal(3, text.transform.position.y, 2);
        Assert.Equal(0.75f, text.GetComponent<MeshRenderer>().material.color.a, 2);
        Assert.Equal(N("Cam").transform.rotation, text.transform.rotation);
        Host.Run(3.1f);
        Assert.True(text == null);
    }

    [Fact]
    public void W12_SmokeIsSlowedAndSteppedByRealTimeWhilePaused()
    {
        Reset();
        Load("Smoke", () => N("Smoke/WhiteSmoke", typeof(ParticleSystem)).transform.parent.gameObject.AddComponent<UnscaledTimeParticle>());
        ParticleSystem smoke = C<ParticleSystem>("Smoke/WhiteSmoke");
        Assert.True(smoke.isPlaying && smoke.startSpeed == 4.5f && smoke.time == 0);
        // With timeScale 0 the smoke still advances 0.5 of particle time over 0.5 of host time,
        // and its start values change from speed 4.5 to the slowed ones.
        Time.timeScale = 0;
        Host.Run(0.5f);
        Assert.True(smoke.startSpeed == 0.44f && smoke.startLifetime == 5.4f && smoke.startSize == 7.73f);
        Assert.Equal(0.5f, smoke.time, 3);
    }

    [Fact]
    public void W13_VertexCounterLogsTheMeshVertexCount()
    {
        Reset();
        Load("Count", () =>
        {
            // A mesh of 24 vertices; the expected log line is the object's name followed by that
            // count.
            C<MeshFilter>("Cube").sharedMesh = new Mesh { vertices = new Vector3[24] };
            C<VertexCounter>("Counter").gameObjectToTest = N("Cube");
        });
        Assert.Contains("Vertex Counter: Cube:24", Host.Logs);
    }
}
