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
	/// Each whole unit of odds is one spawn and the fraction left is the chance of one more, so an
	/// odds value of 2.5 yields two or three spawns; 0 yields none. Positions are uniform over the
	/// whole chunk.
	/// </summary>
	public override List<SpawnTask> GetSpawns(ClientChunk chunk)
    {
        List<SpawnTask> result = new List<SpawnTask>();
        float odds = OddsPerChunk;
        while (odds > 0)
        {
            odds -= 1f;
            if (odds > UnityEngine.Random.Range(-1f, 0f))
                result.Add(new SpawnTask(ClientObjects[UnityEngine.Random.Range(0, ClientObjects.Count)], new RawLocationData(0, 0, UnityEngine.Random.Range(0, StaticValues.ChunkSize), UnityEngine.Random.Range(0, StaticValues.ChunkSize)) + chunk.Tiles[0, 0].TileLocation));
        }
        return result;
    }
}
