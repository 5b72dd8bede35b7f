using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A spawn object that spawns one object per TileSplit or other way explained in the TileSplit tooltip.
/// </summary>
[System.Serializable]
[CreateAssetMenu(fileName = "New SpawnObject - Fill", menuName = "spawn/Fill SpawnObject", order = 2)]
public class SpawnObjectFillSo : SpawnObjectSo
{
    /// <summary>
    /// Chunk is split on both X and Y axis by the ChunkSplit amount. Eg. 4 => split into 16 part. Recommended to make sure ChunkSize is divisible by this.
    /// </summary>
    [Tooltip("Chunk is split on both X and Y axis by the ChunkSplit amount. Eg. 4 => split into 16 part. Recommended to make sure ChunkSize is divisible by this.")]
    [SerializeField]
    private byte chunkSplit = 4;
    /// <summary>
    /// Amount of how many will be inserted per split.
    /// </summary>
    [Tooltip("Amount of how many will be inserted per split.")]
    [SerializeField]
    private byte amountPerSplit = 1;


    public override List<SpawnTask> GetSpawns(ClientChunk chunk)
    {
        List<SpawnTask> result = new List<SpawnTask>();
        // Tiles per split cell, e.g. ChunkSize 16 and split 4 gives 4, so x cell 2 covers tiles
        // 8..11. If ChunkSize isn't divisible, the remainder at the high edge never gets spawns.
        byte spawnSplit = (byte)Mathf.FloorToInt(StaticValues.ChunkSize / chunkSplit);
        for (int x = 0; x < chunkSplit; x++)
            for (int y = 0; y < chunkSplit; y++)
                for (int i = 0; i < amountPerSplit; i++)
                {
                    // Offsets are relative to the chunk's first tile, so chunk must not be null.
                    result.Add(new SpawnTask(ClientObjects[UnityEngine.Random.Range(0, ClientObjects.Count)], new RawLocationData(0, 0, UnityEngine.Random.Range(0, spawnSplit) + (x * spawnSplit), UnityEngine.Random.Range(0, spawnSplit) + (y * spawnSplit)) + chunk.Tiles[0, 0].TileLocation));
                }
        return result;
    }
}
