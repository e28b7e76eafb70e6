using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persistent singleton from the main menu that holds the level progress and the missions made for
/// each level.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static int currentLevel = 1;
    public static bool tutorialAlreadyPlayed;
    public static bool goToNextLevel;

    public AudioClip levelCompleteSound;

    private static Dictionary<int, Mission[]> missions = new Dictionary<int, Mission[]>();

    /// <summary>
    /// The step types some script reports; BarrelJump is left out because nothing reports it.
    /// </summary>
    private static readonly MissionEvent.MissionPartType[] reportedSteps =
    {
        MissionEvent.MissionPartType.ObstacleJump,
        MissionEvent.MissionPartType.BushJump,
        MissionEvent.MissionPartType.FenceJump,
        MissionEvent.MissionPartType.StrawJump,
        MissionEvent.MissionPartType.MushroomJump,
        MissionEvent.MissionPartType.StoneJump,
        MissionEvent.MissionPartType.DogJump,
        MissionEvent.MissionPartType.ShepherdJump,
        MissionEvent.MissionPartType.Fly,
        MissionEvent.MissionPartType.CrossRiver,
        MissionEvent.MissionPartType.CollectFressen
    };

    private static LevelManager instance;

    void Awake()
    {
        // Only the first instance reads the saved progress: coins won in a game are kept in memory
        // until stored, so a copy loaded with the main menu destroys itself without reading.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            PlayerPrefsController.LoadAllPlayerPrefs();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Makes a fresh set of missions for the current level, replacing any earlier set.
    /// </summary>
    public static void CreateMissions()
    {
        missions[currentLevel] = MakeMissions(currentLevel);
    }

    /// <summary>
    /// Returns null for a level no missions were made for, e.g. in the tutorial.
    /// </summary>
    public static Mission[] GetMissions(int level)
    {
        Mission[] levelMissions;
        missions.TryGetValue(level, out levelMissions);
        return levelMissions;
    }

    /// <summary>
    /// Works the missions out from the level number alone, so a level always gets the same ones:
    /// one mission more every second level, up to five.
    /// </summary>
    private static Mission[] MakeMissions(int level)
    {
        int count = Mathf.Min(1 + (level - 1) / 2, 5);
        Mission[] levelMissions = new Mission[count];

        for (int i = 0; i < count; i++)
        {
            // i * 3 differs modulo 11 for i < 5, so the missions of a level never share a type.
            MissionEvent.MissionPartType type = reportedSteps[(level * 7 + i * 3) % reportedSteps.Length];

            // A run meets one shepherd at most, so that mission always asks for one.
            int value = type == MissionEvent.MissionPartType.ShepherdJump ? 1 : 1 + level / 2;

            levelMissions[i] = new Mission(type, value);
        }

        return levelMissions;
    }
}
