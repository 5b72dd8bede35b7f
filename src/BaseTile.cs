/*
 * Represents one tile of a chunk: its parent chunk, its coordinates inside the chunk, its height
 * and its chunk-local material id, all fixed when it is constructed. The derived properties
 * compute, on every read, the global grid position, a 2D world position, a chunk-local index, and
 * neighbours looked up through LocationData.
 */
using UnityEngine;
using System.Numerics;

public class BaseTile
{
    private BaseChunk baseChunk; //Parent
	public BaseChunk BaseChunk {
		get { return baseChunk; }
	}
	public BaseWorld BaseWorld {
		get { return BaseChunk.BaseWorld; }
	}
	[SerializeField]
    private Coordinate localTileCoordinates = new Coordinate(0, 0); //This tile's coordinates within the chunk

    [SerializeField]
    private byte height = 200;
    [SerializeField]
    private byte localMaterialId = 1;

    public BaseTile(BaseChunk _parentChunk, Coordinate _localTileCoordinates, byte _height = 200, byte _localMaterialId = 1)
    {
        baseChunk = _parentChunk;
        localTileCoordinates = _localTileCoordinates;
        height = _height;
        localMaterialId = _localMaterialId;
    }

    public Coordinate LocalTileCoordinates
    {
        get { return localTileCoordinates; }
    }
    public LongCoordinate GlobalTileCoordinates
	{
		// Global index is the chunk index times ChunkSize plus the local index; e.g. chunk 3, size
		// 16, local 5 gives 53. The ushort cast wraps values above 65535.
		get { return new LongCoordinate(
									(ushort)(this.BaseChunk.ChunkCoordinates.X * StaticValues.ChunkSize + LocalTileCoordinates.X),
                        			(ushort)(this.BaseChunk.ChunkCoordinates.Y * StaticValues.ChunkSize + LocalTileCoordinates.Y)
								);
		}
	}
	public LocationData TileLocation
	{
		get { return new LocationData(this.BaseChunk.ChunkCoordinates, LocalTileCoordinates); }
	}
	public byte Height
    {
        get { return height; }
    }

	
	public byte LocalMaterialId
    {
        get { return localMaterialId; }
    }
	
	public System.Numerics.Vector2 GlobalLocation
	{
		// Uses System.Numerics.Vector2, not Unity's. Odd global X columns get
		// EveryOtherTileBaseOffset added (X % 2 is 0 or 1); e.g. X = 3 gives 3 * TileOffset.X plus
		// one offset.
		get {return new System.Numerics.Vector2(GlobalTileCoordinates.X * StaticValues.TileOffset.X, GlobalTileCoordinates.Y * StaticValues.TileOffset.Y) +
						StaticValues.EveryOtherTileBaseOffset * (GlobalTileCoordinates.X % 2);
		
		}
	}
	public short LocalTileId
	{
		// Row-major index by X: X * ChunkSize + Y; e.g. size 16 and (2, 5) gives 37.
		get { return (short)(LocalTileCoordinates.X * StaticValues.ChunkSize + LocalTileCoordinates.Y); }
	}

	/// <summary>
	/// Delegates to a fresh LocationData for this tile; the meaning of _direction is defined there.
	/// </summary>
	public BaseTile GetSurroundingTile(int _direction)
	{
		return TileLocation.GetSurroundingBaseTile(_direction);
	}
}
