// The example: does the engine's part for one short run of the game scene on the stand-in engine.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Adds the components in the order given; a null parent leaves the object unparented. Each
    /// call makes a new object, even if the name is already in use.
    /// </summary>
    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        foreach (Type type in components) go.AddComponent(type);
        return go;
    }

    // What a game scene holds for this run, built in code.
    static void BuildGameScene()
    {
        // The controller must be named GameController, since SheepControl.Start and Main look it
        // up by that name.
        GameObject controller = Make("GameController", null, typeof(GameControllerScript), typeof(ItemBoostsController));
        GameObject pauseMenu = Make("PauseMenu", null, typeof(PauseMenuScript));
        // PauseMenuScript looks the overlay up by this exact name under its own object, so it must
        // stay a child of PauseMenu; it starts hidden until the menu shows it.
        Make("PauseMenuCanvasOverlay", pauseMenu.transform).SetActive(false);
        GameObject canvas = Make("Canvas", null);
        Make("HungerLevelImage", canvas.transform, typeof(Image));
        GameControllerScript game = controller.GetComponent<GameControllerScript>();
        game.pauseMenu = pauseMenu;
        game.hasBoostImage = Make("BoostImage", canvas.transform, typeof(Image)).GetComponent<Image>();
        game.health = 30;
        game.constantHungerTime = 1f;

        GameObject camera = Make("Main Camera", null, typeof(Camera), typeof(Settings));
        // Camera.main picks the first enabled Camera on an object with this tag.
        camera.tag = "MainCamera";
        Make("Point Light 1", camera.transform, typeof(Light));

        GameObject sheep = Make("Sheep", null, typeof(SheepControl), typeof(Rigidbody2D), typeof(BoxCollider2D));
        // SmoothFollow2D and Main find the sheep by this tag.
        sheep.tag = "Player";
        // With Physics2D.gravity at -9.81 this pulls at 294.3 units per second squared, so a jump
        // at jumpPower 60 peaks after about 0.20 s at about 6.1 units.
        sheep.GetComponent<Rigidbody2D>().gravityScale = 30;
        Make("Ground", null, typeof(BoxCollider2D));

        GameObject gameOverLeft = Make("GameOverLeft", null, typeof(GameOverScript), typeof(MeshRenderer));
        GameObject gameOverMenu = Make("GameOverMenu", null);
        // GameObject.Find returns only active objects, so Main's loop keeps running until
        // something activates this menu.
        gameOverMenu.SetActive(false);
        gameOverLeft.GetComponent<GameOverScript>().gameOverMenu = gameOverMenu;

        Make("Obstacle", null, typeof(ObstacleColliderScript), typeof(ObjectMover), typeof(BoxCollider2D)).transform.position = new Vector3(60, 0, 0);
        Make("Grass", null, typeof(FressenScript), typeof(ObjectMover), typeof(MeshRenderer), typeof(SpriteRenderer)).transform.position = new Vector3(100, 0, 0);
    }

    static void Main()
    {
        Host.Reset();
        Host.AddScene("GameScene", BuildGameScene);
        Application.LoadLevel("GameScene");
        Host.Frame();

        GameControllerScript game = GameObject.Find("GameController").GetComponent<GameControllerScript>();
        GameObject sheep = GameObject.FindGameObjectWithTag("Player");
        SheepControl sheepControl = sheep.GetComponent<SheepControl>();
        Rigidbody2D body = sheep.GetComponent<Rigidbody2D>();
        GameObject ground = GameObject.Find("Ground");
        GameObject obstacle = GameObject.Find("Obstacle");
        GameObject grass = GameObject.Find("Grass");
        Console.WriteLine("Game scene loaded, paused at the start menu (time scale " + Time.timeScale + ")");

        // The same call the back button makes in the PauseMenu state.
        game.PauseToggle(false);
        Console.WriteLine("Continue: the run starts");

        // Each flag makes its event happen once; lastHealth starts at int.MinValue so the first
        // pass through the loop prints the starting health.
        bool grounded = false, jumped = false, hit = false, eaten = false;
        int lastHealth = int.MinValue;
        // The 120 s of real time end the run if the game over menu never shows.
        while (GameObject.Find("GameOverMenu") == null && Time.realtimeSinceStartup < 120)
        {
            Host.Frame();

            // The engine's physics, plainly: the ground holds the sheep, and what reaches the
            // sheep touches it.
            if (!grounded && body.position.y <= 0 && body.velocity.y <= 0)
            {
                // Rigidbody2D here moves without colliding, so the ground is made by hand: the
                // sheep is put back at y 0, stopped and sent the contact that makes isGrounded
                // true. Requiring velocity.y <= 0 keeps a jump that starts at y 0 from being
                // caught on its way up.
                body.position = new Vector2(body.position.x, 0);
                body.velocity = Vector2.zero;
                sheep.SendMessage("OnCollisionEnter2D", new Collision2D(ground));
                grounded = true;
            }
            else if (grounded && body.position.y > 0)
            {
                // Rising above y 0 sends the exit that removes the ground from the sheep's
                // contacts.
                sheep.SendMessage("OnCollisionExit2D", new Collision2D(ground));
                grounded = false;
            }

            // One tap after the first second of game time; Jump does nothing unless the ground
            // contact above has been sent.
            if (!jumped && Time.time > 1)
            {
                jumped = true;
                sheepControl.Jump();
                Console.WriteLine(Line("tap: the sheep jumps", game, sheepControl));
            }
            if (!hit && obstacle.transform.position.x <= sheep.transform.position.x + 1)
            {
                hit = true;
                // Fires once the obstacle is within 1 unit of the sheep's x, and calls the
                // obstacle's own handler with the sheep as the other object, as a contact would
                // report it.
                obstacle.SendMessage("OnCollisionEnter2D", new Collision2D(sheep));
                Console.WriteLine(Line("the sheep hits the obstacle", game, sheepControl));
            }
            if (!eaten && grass.transform.position.x <= sheep.transform.position.x + 1)
            {
                eaten = true;
                // A trigger handler gets the other collider, not a Collision2D.
                grass.SendMessage("OnTriggerEnter2D", sheep.GetComponent<BoxCollider2D>());
                Console.WriteLine(Line("the sheep eats the grass", game, sheepControl));
            }
            if (game.health != lastHealth)
            {
                lastHealth = game.health;
                Console.WriteLine(Line("health " + game.health, game, sheepControl));
            }
        }
        Console.WriteLine(Line("GAME OVER (time scale " + Time.timeScale + ")", game, sheepControl));
    }

    static string Line(string what, GameControllerScript game, SheepControl sheep)
    {
        // Example: at 1.234 s with health 30 and 5 m this gives "  1.23 s  ", the text padded to
        // 30 characters, then "health  30     5 m"; the invariant culture keeps the decimal point
        // a dot.
        return string.Format(CultureInfo.InvariantCulture, "{0,6:F2} s  {1,-30} health {2,3}  {3,4} m", Time.time, what, game.health, sheep.meterCounter);
    }
}
