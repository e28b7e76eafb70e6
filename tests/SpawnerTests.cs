/*
 * Runs the spawner in scene W1 for forty ticks of three seconds each, with a fixed random seed,
 * and checks the stream of clones it produces. Each tick scans all transforms and counts every
 * clone once. The first letters of the new root clones form a string per tick, so the asserts read
 * the spawn pattern as text such as "R" or "LD". Health drops at tick 20 so that the second half
 * covers the hungry case.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Scenes;

public class SpawnerTests
{
    /// <summary>
    /// Builds one prefab with a kinematic Rigidbody2D. When a child name is given, that child holds
    /// an AudioSource.
    /// </summary>
    static GameObject P(string name, string child = null)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        if (child != null) new GameObject(child).AddComponent<AudioSource>().transform.SetParent(go.transform);
        return Host.Prefab(go);
    }

    /// <summary>
    /// Names run from name0 to name(count-1), and only index 3 gets a BottomPosition child: Ps("L",
    /// 9) gives L0 to L8, with L3 holding it.
    /// </summary>
    static GameObject[] Ps(string name, int count) { return Enumerable.Range(0, count).Select(i => P(name + i, i == 3 ? "BottomPosition" : null)).ToArray(); }

    [Fact]
    public void W1_SpawnerKeepsRiverCycleAddsGrassWhenHungryAndMoversOnLandscapes()
    {
        Reset();
        Load("W1", () =>
        {
            C<GameControllerScript>("GameController").enabled = false;
            C<GameControllerScript>("GameController").maxHealth = 10;
            N("Sheep", typeof(SheepControl), typeof(Rigidbody2D)).tag = "Player";
            SpawnerController s = C<SpawnerController>("Spawner");
            s.landscapes = Ps("L", 9);
            s.obstacles = Ps("O", 5);
            s.rivers = Ps("R", 3);
            s.fressen = P("G");
            s.dog = P("D", "Dog");
            s.barrel = P("B", "Mesh");
            s.shepherd = P("S", "Character_2_geometry1");
        });
        Random.seed = 5; // Start seeded it from the clock: the same run each time from here
        HashSet<GameObject> seen = new HashSet<GameObject>();
        List<string> names = new List<string>();
        string[] ticks = new string[41];
        bool[] grass = new bool[2];
        for (int t = 1; t <= 40; t++)
        {
            if (t > 1) Host.Frame(3f);
            // From tick 20 on, health is 2 against a maxHealth of 10, and the grass check below
            // splits on this.
            if (t == 20) C<GameControllerScript>("GameController").health = 2;
            ticks[t] = "";
            foreach (Transform tr in (Transform[])Object.FindObjectsOfType(typeof(Transform)))
            {
                GameObject g = tr.gameObject;
                // HashSet.Add returns false for an object already counted, so each clone is
                // credited to exactly one tick.
                if (!g.name.Contains("(Clone)") || !seen.Add(g)) continue;
                if (tr.parent == null) ticks[t] += g.name[0];
                if ("LOR".Contains(g.name[0])) names.Add(g.name);
                // t / 21 is 0 for ticks 1 to 20 and 1 for ticks 21 to 40, so grass[1] marks grass
                // that spawned on an obstacle after the health drop.
                if (g.name[0] == 'G' && tr.parent.name[0] == 'O') grass[t / 21] = true;
            }
        }
        // The clone suffix is a counter shared by landscapes, obstacles and rivers in the order
        // they were found, so the fifth such clone must end in "(Clone)4".
        for (int i = 0; i < names.Count; i++) Assert.EndsWith("(Clone)" + i, names[i]);
        for (int t = 1; t <= 40; t++)
        {
            Assert.True(ticks[t].Count(c => "LOR".Contains(c)) <= 1, ticks[t]);
            // A tick holds only L, O or R letters, or else it also holds a landscape, so movers
            // and grass arrive together with a new landscape.
            Assert.True(ticks[t].Trim('L', 'O', 'R') == "" || ticks[t].Contains('L'), ticks[t]);
            // Every twentieth tick brings a river alone. Ticks 19, 21 and 22 bring nothing. Ticks
            // 15 to 19 of each cycle, and tick 23, bring no landscape.
            if (t % 20 == 0) Assert.Equal("R", ticks[t]);
            if (t % 20 == 19 || t == 21 || t == 22) Assert.Equal("", ticks[t]);
            if (t % 20 >= 15 || t == 23) Assert.DoesNotContain('L', ticks[t]);
        }
        string all = string.Concat(ticks);
        Assert.Contains('L', string.Concat(ticks.Take(15)));
        // At most one shepherd spawns over the run, while at least one dog, barrel or shepherd
        // must appear.
        Assert.True(all.Count(c => c == 'S') <= 1 && all.IndexOfAny(new[] { 'D', 'B', 'S' }) >= 0, all);
        Assert.Equal(new[] { false, true }, grass);
        Assert.DoesNotContain(Host.Logs, l => l.Contains("Exception") || l.Contains("not found"));
    }
}
