/*
 * Pairs a single-object spawn asset with a fixed location and produces its spawn tasks.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A given static object along with a location.
/// </summary>
[System.Serializable]
public class PresetSpawnLocation
{
    [SerializeField]
    private SpawnObjectNoLocationSo objectSpawn;
    [SerializeField]
    private RawLocationData location = new RawLocationData();


    public SpawnObjectNoLocationSo ObjectSpawn
    {
        get
        {
            return objectSpawn;
        }
    }

    public RawLocationData Location
    {
        get
        {
            return location;
        }
    }


    public List<SpawnTask> GetTasks()
    {
        List<SpawnTask> tasks = ObjectSpawn.GetSpawns(null);
        // GetSpawns is called with a null chunk. The first task's location is then replaced with
        // this preset's location.
        tasks[0].Location = Location;
        return tasks;
    }
}
