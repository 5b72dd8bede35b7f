/*
 * Spawn asset that picks one prefab at random from ClientObjects and returns it as a single task
 * at a default location. The chunk argument is ignored.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A spawn object without location.
/// </summary>
[System.Serializable]
[CreateAssetMenu(fileName = "New SpawnObject - NoLocation", menuName = "spawn/Static SpawnObject", order = 1)]
public class SpawnObjectNoLocationSo : SpawnObjectSo
{
    public override List<SpawnTask> GetSpawns(ClientChunk chunk = null)
    {
        List<SpawnTask> result = new List<SpawnTask>();
        // Integer Random.Range excludes its maximum, so the index runs from 0 to Count-1.
        result.Add(new SpawnTask(ClientObjects[UnityEngine.Random.Range(0, ClientObjects.Count)], new RawLocationData()));
        return result;
    }
}
