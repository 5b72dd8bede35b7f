using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "New SpawnObject - Random", menuName = "spawn/Random SpawnObject", order = 3)]
public class SpawnObjectRandomSo : SpawnObjectSo
{
    /// <summary>
    /// Odds per chunk on the range of 0-1.
    /// </summary>
    [Tooltip("Odds per chunk on the range of 0-1.")]
	[Range(0f, 10f)]
	[SerializeField]
	private float oddsPerChunk = 0f;

	public float OddsPerChunk
	{
		get
		{
			return oddsPerChunk;
		}
	}


	/// <summary>
	/// Odds are consumed by random draws in 0..1, so an odds value of 2.5 yields about two spawns
	/// on average; 0 yields none. Positions are uniform over the whole chunk.
	/// </summary>
	public override List<SpawnTask> GetSpawns(ClientChunk chunk)
    {
        List<SpawnTask> result = new List<SpawnTask>();
        float odds = OddsPerChunk;
        while (odds > 0)
        {
            odds -= UnityEngine.Random.Range(0f, 1f);
            if (odds > 0)
                result.Add(new SpawnTask(ClientObjects[UnityEngine.Random.Range(0, ClientObjects.Count)], new RawLocationData(0, 0, UnityEngine.Random.Range(0, StaticValues.ChunkSize), UnityEngine.Random.Range(0, StaticValues.ChunkSize)) + chunk.Tiles[0, 0].TileLocation));
        }
        return result;
    }
}
