/*
 * Builds and holds the client-side chunk grid that mirrors a BaseWorld, and answers tile and chunk
 * lookups against it. LoadWorld creates every chunk first and only then runs the late generation
 * pass, so every chunk exists before any LateGenerateChunk call. Location-based lookups return
 * null for positions outside the world and otherwise index the grid directly. CheckChunkActivity
 * drops chunks that report themselves inactive from the active list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ClientWorld
{
    [SerializeField] private BaseWorld baseWorld;
    public BaseWorld BaseWorld { get => baseWorld; }

    private ClientChunk[,] chunks;
    private List<ClientChunk> activeChunks;

    private List<DebugChunk> dChunks = new List<DebugChunk>();

    public ClientWorld(BaseWorld _baseWorld)
	{
        baseWorld = _baseWorld;
        activeChunks = new List<ClientChunk>();
    }

    public ClientChunk[,] Chunks { get => chunks; }
	public List<ClientChunk> ActiveChunks { get => activeChunks; }

    public void LoadWorld()
    {
        // The grid is sized by StaticValues.WorldSize but filled over BaseWorld.Chunks'
        // dimensions, so BaseWorld.Chunks must be no larger than WorldSize in either dimension.
        chunks = new ClientChunk[StaticValues.WorldSize, StaticValues.WorldSize];

        for (int ix = 0; ix < BaseWorld.Chunks.GetLength(0); ix++)
        {
            for(int iy = 0; iy < BaseWorld.Chunks.GetLength(1); iy++)
            {
                chunks[ix, iy] = new ClientChunk(this, BaseWorld.Chunks[ix, iy]);

                chunks[ix, iy].GenerateChunk();
            }
        }

        for (int ix = 0; ix < BaseWorld.Chunks.GetLength(0); ix++)
        {
            // dChunks[ix] on the next lines only names this new entry if dChunks was empty when
            // the loop began, as it is after construction or UnloadWorld.
            dChunks.Add(new DebugChunk());
            for (int iy = 0; iy < BaseWorld.Chunks.GetLength(1); iy++)
            {
                chunks[ix, iy].LateGenerateChunk();
                dChunks[ix].chunks.Add(chunks[ix, iy]);
            }
        }
    }

    public void UnloadWorld()
    {
        for (int ix = 0; ix < BaseWorld.Chunks.GetLength(0); ix++)
        {
            for (int iy = 0; iy < BaseWorld.Chunks.GetLength(1); iy++)
            {
                chunks[ix, iy].DegenerateChunk();
            }
        }

        dChunks.Clear();
    }

    public void CheckChunkActivity()
    {
        //Iterate in reverse, otherwise an index will get skipped as all following chunks shift backwards on chunk removal
        for (int listIndex = activeChunks.Count - 1; listIndex >= 0; listIndex--)
        {
            // Each chunk re-checks its own activity first; only those that then report inactive
            // are shut down and removed.
            activeChunks[listIndex].ValidateChunkActivity();

            if(!activeChunks[listIndex].IsActiveChunk)
            {
                activeChunks[listIndex].MakeInactive();
                activeChunks.RemoveAt(listIndex);
            }
        }
    }

    public ClientTile GetTile(RawLocationData _location)
	{
        if (!_location.IsWithinWorldBounds())
        {
            return null;
        }
        else
        {
            return GetTile(_location.GetValidatedLocation());
        }
	}
    public ClientTile GetTile(LocationData _location)
    {
        if (GetChunk(_location) == null)
        {
            return null;
        }
        else
        {
            return GetChunk(_location).Tiles[_location.Tile.X, _location.Tile.Y];
        }
    }

    public ClientChunk GetChunk(RawLocationData _location)
	{
        if (!_location.IsWithinWorldBounds())
        {
            return null;
        }
        else
        {
            return GetChunk(_location.GetValidatedRawLocation(false));
        }
	}
    public ClientChunk GetChunk(LocationData _location) => GetChunk(_location.Chunk);
    public ClientChunk GetChunk(Coordinate _coordinate)
    {
        // There is no bounds check here: a coordinate outside the grid throws
        // IndexOutOfRangeException, so callers holding raw input go through the RawLocationData
        // overloads.
        return Chunks[_coordinate.X, _coordinate.Y];
    }
}

[System.Serializable]
public class DebugChunk
{
    [SerializeField]
    public List<ClientChunk> chunks = new List<ClientChunk>();
}

[System.Serializable]
public class DebugTile
{
    [SerializeField]
    public List<ClientTile> tiles = new List<ClientTile>();
}
