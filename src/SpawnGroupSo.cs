/*
 * Asset listing preset spawns. GetTasks collects their tasks and shifts them by the group's
 * location.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Group of SpawnObjects to spawn.
/// </summary>
[System.Serializable]
[CreateAssetMenu(fileName = "New SpawnGroup", menuName = "spawn/SpawnGroup", order = 0)]
public class SpawnGroupSo : ScriptableObject
{
    [SerializeField]
    private List<PresetSpawnLocation> spawns = new List<PresetSpawnLocation>();

    public List<PresetSpawnLocation> Spawns
    {
        get
        {
            return spawns;
        }
    }


    /// <summary>
    /// Get all the spawns in this GroupSpawn
    /// </summary>
    public List<SpawnTask> GetTasks(LocationData location)
    {
        List<SpawnTask> result = new List<SpawnTask>();
        foreach (PresetSpawnLocation spawn in Spawns)
        {
            result.AddRange(spawn.GetTasks());
            // Only the last task added so far is shifted, so from each preset the final task it
            // returned gets the group location added.
            result[result.Count - 1].Location += location;
        }
        return result;
    }
}
