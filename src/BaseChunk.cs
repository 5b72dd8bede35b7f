/*
 * Holds one chunk's square grid of tiles and fills it with generated terrain. CreateBlankChunk
 * visits every tile position and builds a BaseTile for it. Each tile's height comes from two
 * layered Perlin noise samples taken at the tile's position in the world, and its material is
 * drawn at random from a fixed list of four ids. World-wide settings are read from the parent
 * BaseWorld given to the constructor, so that world must be set before CreateBlankChunk runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseChunk
{
    private BaseWorld baseWorld; //Parent (used to check the world inhabitants and the worlds tile height)
    [SerializeField]
    private Coordinate chunkCoordinates = new Coordinate(0, 0); //This Chunk's coordinates

    [SerializeField]
    private BaseTile[,] tiles;

    [SerializeField]
    private MaterialPaletteItem[] materialPalette = new MaterialPaletteItem[256];
    private List<byte> materials = new List<byte> { 5, 6, 7, 8 };

    public BaseWorld BaseWorld {
        get { return baseWorld; }
    }

    public BaseChunk(BaseWorld _baseWorld, Coordinate _chunkCoordinates)
    {
        baseWorld = _baseWorld;
        chunkCoordinates = _chunkCoordinates;
        tiles = new BaseTile[StaticValues.ChunkSize, StaticValues.ChunkSize];
        // The constructor replaces the 256-entry array from the field initializer with one of 255
        // minus GlobalMaterialReserve entries.
        materialPalette = new MaterialPaletteItem[255 - StaticValues.GlobalMaterialReserve];
    }

    public Coordinate ChunkCoordinates
    {
        get { return chunkCoordinates; }
    }

    public BaseTile[,] Tiles
    {
        get { return tiles; }
    }

    public MaterialPaletteItem[] MaterialPalette
    {
        get { return materialPalette; }
    }

    /// <summary>
    /// Returns the local id unchanged, widened to ushort; the palette is not consulted.
    /// </summary>
    public ushort GlobalMaterialId(byte localMaterialId)
    {
        return localMaterialId;
    }

    public void CreateBlankChunk()
    {
        // The loop counters are bytes, so ChunkSize must stay at or below 255 or the loops would
        // wrap and never reach their limit.
        for (byte x = 0; x < Tiles.GetLength(0); x++)
        {
            for (byte y = 0; y < Tiles.GetLength(1); y++)
            {
                Coordinate tileCoordinates = new Coordinate(x, y);
                Tiles[x, y] = new BaseTile(this, tileCoordinates, GetRandomHeight(tileCoordinates), GetRandomValidMaterial());
            }
        }
    }

    private byte GetRandomValidMaterial() {
        return materials[Random.Range(0, materials.Count)];
    }

    private byte GetRandomHeight(Coordinate _tileCoordinate) {
        // World position 
        LocationData location = new LocationData(ChunkCoordinates, _tileCoordinate);

        // Turns the tile's global index into a fraction of WorldWidth; e.g. ChunkSize 16, chunk X
        // 2 and tile X 3 gives 35 / WorldWidth.
        float xSample = (float)(StaticValues.ChunkSize * ChunkCoordinates.X + location.Tile.X) / BaseWorld.WorldWidth;
        float ySample = (float)(StaticValues.ChunkSize * ChunkCoordinates.Y + location.Tile.Y) / BaseWorld.WorldWidth;

        // Height generation, but split in two to create mountains
        float heightChunk = Mathf.PerlinNoise((BaseWorld.PerlinOffset.x + xSample) / BaseWorld.HeightIntensity, (BaseWorld.PerlinOffset.y + ySample) / BaseWorld.HeightIntensity);
        // The first sample scales the second sample's frequency, and the result is mapped onto the
        // range from TileminimumSpawnHeight to 255; e.g. noise 0.5 with a minimum of 55 gives 0.5
        // * 200 + 55 = 155.
        return (byte)(Mathf.PerlinNoise(xSample / (BaseWorld.MountainIntensity * heightChunk), ySample / (BaseWorld.MountainIntensity * heightChunk)) * (255 - BaseWorld.TileminimumSpawnHeight) + BaseWorld.TileminimumSpawnHeight);
    }
}
