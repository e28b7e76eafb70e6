/*
 * Event data for mission-part notifications: which kind of part was completed and the game object
 * that raised it, both set by the constructor.
 */
using System;
using UnityEngine;

public class MissionEvent: EventArgs
{
    public enum MissionPartType
    {
        ObstacleJump,
        BushJump,
        FenceJump,
        StrawJump,
        MushroomJump,
        StoneJump,
        DogJump,
        ShepherdJump,
        BarrelJump,
        Fly,
        CrossRiver,
        CollectFressen
    }

    public GameObject gameObjectSource;

    public MissionEvent (MissionPartType type, GameObject source)
    {
        missionType = type;
        gameObjectSource = source;
    }

    public MissionPartType missionType { get; set; }
}
