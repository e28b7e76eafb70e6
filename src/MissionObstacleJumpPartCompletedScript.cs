/*
 * Raises an ObstacleJump mission event the first time the player enters this trigger. Every
 * mission of the current level has subscribed in Start.
 */
using System;
using UnityEngine;

public class MissionObstacleJumpPartCompletedScript : MonoBehaviour
{
    private bool alreadyTriggered;

    public event EventHandler<MissionEvent> MissionPartCompleted;

    protected virtual void OnMissionPartCompleted(MissionEvent.MissionPartType missionType, GameObject source)
    {
        if (MissionPartCompleted != null)
        {
            MissionPartCompleted(this, new MissionEvent(missionType, source));
        }
    }

    private void Start()
    {
        foreach (Mission m in LevelManager.GetMissions(LevelManager.currentLevel))
        {
            MissionPartCompleted += m.OnMissionPartCompleted;
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // The flag is set before raising, so later player entries raise nothing more.
        if (col.tag.Equals("Player") && !alreadyTriggered)
        {
            alreadyTriggered = true;
            OnMissionPartCompleted(MissionEvent.MissionPartType.ObstacleJump, gameObject);
        }
    }
}
