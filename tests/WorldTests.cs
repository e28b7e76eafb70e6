/*
 * Loads the World scene with the game controller switched off and a sheep tagged Player, and lets
 * each test add its own objects during that load. W2 checks how far each kind of mover scrolls
 * left in one second and how far the barrel mesh turns. W3 checks that the left border sends
 * ground and background tiles back to their spawn points and removes objects that leave it. It
 * also checks that obstacles touching a landscape object, and the meadow, are removed later.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Scenes;

public class WorldTests
{
    /// <summary>
    /// build runs after the controller and the sheep are set up, so it may use both.
    /// </summary>
    static void World(System.Action build)
    {
        Reset();
        Load("World", () =>
        {
            C<GameControllerScript>("GameController").enabled = false;
            N("Sheep", typeof(SheepControl), typeof(Rigidbody2D)).tag = "Player";
            build();
        });
    }

    [Fact]
    public void W2_MoversScrollAtTheirShareOfGameSpeedAndBarrelSpins()
    {
        World(() =>
        {
            // Rock keeps its default speed and moves 20 units in the second. Cloud, tagged
            // Background with speed 5, moves 5. Dog, barrel and shepherd move 40, 34 and 24 units.
            N("Rock", typeof(ObjectMover));
            N("Cloud", typeof(ObjectMover)).tag = "Background";
            C<ObjectMover>("Cloud").speed = 5;
            N("Dog", typeof(DogMover), typeof(Rigidbody2D));
            N("Barrel/Mesh");
            N("Barrel", typeof(BarrelMover), typeof(Rigidbody2D));
            N("Shepherd", typeof(ShepherdMover), typeof(Rigidbody2D));
        });
        Host.Run(0.98f); // with the loading frame: 1 s
        var moved = new Dictionary<string, float> { { "Rock", -20 }, { "Cloud", -5 }, { "Dog", -40 }, { "Barrel", -34 }, { "Shepherd", -24 } };
        // Precision 1 compares the positions rounded to one decimal place.
        foreach (var m in moved) Assert.Equal(m.Value, N(m.Key).transform.position.x, 1);
        // For a turn of θ about y, the quaternion's y is sin(θ/2), and sin 25° ≈ 0.4226.
        Assert.Equal(0.423f, N("Barrel/Mesh").transform.rotation.y, 2); // 50 degrees about y
    }

    [Fact]
    public void W3_BordersRecycleTilesAndRemoveLeavingMeadowAndObstaclesOnTerrain()
    {
        World(() =>
        {
            LeftBorderScript border = C<LeftBorderScript>("LeftBorder");
            N("LeftBorder", typeof(MeshRenderer), typeof(LeftBorderDestroyerScript));
            (border.ebeneSpawnPoint = N("EbeneSpawn").transform).position = new Vector3(300, 1, 0);
            (border.backgroundSpawnPoint = N("BackSpawn").transform).position = new Vector3(400, 2, 0);
            for (int i = 0; i < 3; i++)
            {
                N("Ground/Ebene" + i, typeof(BoxCollider2D)).tag = "Ebene";
                N("Back/Background" + i, typeof(BoxCollider2D)).tag = "Background";
            }
            N("Meadow", typeof(MeadowDestroyer));
            N("Carrot", typeof(LandscapesOtherObjectChecker));
            N("Fence", typeof(BoxCollider2D)).tag = N("HighGrass").tag = "Obstacle";
            N("HighGrass/Collider", typeof(BoxCollider2D));
            N("Dog", typeof(BoxCollider2D));
        });
        GameObject border = N("LeftBorder"), meadow = N("Meadow"), fence = N("Fence"), grass = N("HighGrass"), dog = N("Dog");
        Assert.False(border.GetComponent<MeshRenderer>().enabled);
        // Entering with tile i moves the next tile, i+1 wrapping at 3, to its spawn point: Ebene2
        // sends Ebene0 to (300, 1, 0), and Background1 sends Background2 to (400, 2, 0).
        border.SendMessage("OnTriggerEnter2D", C<BoxCollider2D>("Ground/Ebene2"));
        border.SendMessage("OnTriggerEnter2D", C<BoxCollider2D>("Back/Background1"));
        Assert.Equal(new Vector3(300, 1, 0), N("Ground/Ebene0").transform.position);
        Assert.Equal(new Vector3(400, 2, 0), N("Back/Background2").transform.position);

        // An Ebene tile leaving the border survives, while the dog is destroyed.
        border.SendMessage("OnTriggerExit2D", C<BoxCollider2D>("Ground/Ebene1"));
        border.SendMessage("OnTriggerExit2D", dog.GetComponent<BoxCollider2D>());
        // Fence collides directly. For HighGrass only a child collider touches, yet the whole
        // HighGrass object, tagged Obstacle, must go.
        N("Carrot").SendMessage("OnCollisionStay2D", new Collision2D(fence));
        N("Carrot").SendMessage("OnCollisionStay2D", new Collision2D(N("HighGrass/Collider")));
        // After 0.5 s those removals are done while the meadow and the tile remain. The meadow
        // goes only after a further 2 s.
        Host.Run(0.5f);
        Assert.True(dog == null && fence == null && grass == null);
        Assert.True(meadow != null && N("Ground/Ebene1") != null);
        Host.Run(2f); // over 1 m run at gameSpeed 20
        Assert.True(meadow == null);
    }
}
