/*
 * Pairs a spawn group asset with a location. GetTasks hands that location to the group, which adds
 * it to its tasks.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A given group spawn along location.
/// </summary>
[System.Serializable]
public class PresetGroupLocation
{
    [SerializeField]
    private SpawnGroupSo groupSpawn;
    [SerializeField]
    private LocationData location;

    public SpawnGroupSo GroupSpawn
    {
        get
        {
            return groupSpawn;
        }
    }

    public LocationData Location
    {
        get
        {
            return location;
        }
    }


    public List<SpawnTask> GetTasks()
    {
        return GroupSpawn.GetTasks(Location);
    }
}
