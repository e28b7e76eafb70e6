using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One mission of a level: a kind of step to be done missionValue times in a single game.
/// </summary>
public class Mission
{
    public MissionEvent.MissionPartType missionType;
    public int missionValue;
    public int currentProgress;
    public Sprite icon;

    public event EventHandler MissionStatusHasChanged;

    private int partsCompleted;
    private bool missionCompleted;
    private List<GameObject> countedSources = new List<GameObject>();

    /// <summary>
    /// Indexed by (int)MissionPartType, so the order must match the enum; {0} is the target.
    /// </summary>
    private static string[] descriptions =
    {
        "Jump over {0} obstacles",
        "Jump over {0} bushes",
        "Jump over {0} fences",
        "Jump over {0} straw bales",
        "Jump over {0} mushrooms",
        "Jump over {0} stones",
        "Jump over {0} dogs",
        "Jump over {0} shepherd",
        "Jump over {0} barrels",
        "Fly {0} time(s)",
        "Cross {0} rivers",
        "Eat {0} grass balls"
    };

    public Mission(MissionEvent.MissionPartType type, int value)
    {
        missionType = type;
        missionValue = value;
        // Icons are named after the step type, e.g. "MissionIcons/BushJump".
        icon = Resources.Load<Sprite>("MissionIcons/" + type);
    }

    /// <summary>
    /// Handler for the mission trigger scripts; counts steps of this mission's type, each reporting
    /// object once.
    /// </summary>
    public void OnMissionPartCompleted(object source, MissionEvent e)
    {
        if (e.missionType == missionType && !countedSources.Contains(e.gameObjectSource))
        {
            countedSources.Add(e.gameObjectSource);
            partsCompleted++;
        }
    }

    public void SetCurrentProgressByUpdate()
    {
        currentProgress = Mathf.Min(partsCompleted, missionValue);
    }

    /// <summary>
    /// Raises MissionStatusHasChanged only when the result differs from the last check.
    /// </summary>
    public bool CheckIfMissionCompleted()
    {
        bool completed = currentProgress >= missionValue;

        if (completed != missionCompleted)
        {
            missionCompleted = completed;

            if (MissionStatusHasChanged != null)
            {
                MissionStatusHasChanged(this, EventArgs.Empty);
            }
        }

        return completed;
    }

    public bool GetMissionCompleted()
    {
        return missionCompleted;
    }

    public string GetMissionDescription()
    {
        return string.Format(descriptions[(int)missionType], missionValue);
    }
}
