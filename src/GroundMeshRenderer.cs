/*
 * Draws every ground tile as part of one shared mesh. Each registered tile owns a fixed slot of 14
 * vertices and 30 triangle indices in parallel lists, addressed by its TileIndex; freed slots are
 * queued for reuse and the lists never shrink. Setup methods edit the lists and set dirty flags,
 * and Update copies the lists into the mesh at most once per frame. Walls between neighbouring
 * tiles reference vertex indices of both tiles, so registering or removing a tile also rebuilds
 * its neighbours' walls. OnValidate keeps the atlas settings at powers of two and refreshes the
 * precalculated UV fractions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class GroundMeshRenderer : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; tiles reach the renderer only through it.
    /// </summary>
    public static GroundMeshRenderer instance;

    [Space(30)]
    [SerializeField] private MeshFilter filter = null;
    [SerializeField] private MeshRenderer rend = null;

    [SerializeField] private Mesh mesh = null;

    [SerializeField] private Material atlasMaterial = null;

    [SerializeField] private int atlasPixelSizeX = 8192;
    [SerializeField] private int atlasPixelSizeY = 8192;
    /// <summary>
    /// Atlas slots per row; texture id n sits in column n % texturesPerRow and in row n /
    /// texturesPerRow, counted from the top.
    /// </summary>
    [SerializeField] private int texturesPerRow = 64;
    [SerializeField] private int texturePixelSize = 128;
	public int AtlasPixelSizeX
	{
		get => atlasPixelSizeX;
		private set 
        { 
            // Values are snapped to the nearest power of two, for example 100 becomes 128.
            atlasPixelSizeX = RoundToNearestPowOfTwo(value); 
        }
	}
	public int AtlasPixelSizeY
	{
		get => atlasPixelSizeY;
		private set 
        { 
            atlasPixelSizeY = RoundToNearestPowOfTwo(value);
        }
	}
	public int TexturesPerRow
	{
		get => texturesPerRow;
		private set 
        { 
            texturesPerRow = RoundToNearestPowOfTwo(value);
            // Every UV fraction depends on this count, so changing it refreshes them.
            PrecalculateAtlasSlotValues();
        }
	}
	public int TexturePixelSize
	{
		get => texturePixelSize;
		private set 
        { 
            texturePixelSize = RoundToNearestPowOfTwo(value);
        }
	}

    /// <summary>
    /// Last values seen by OnValidate, compared against the current ones to tell which single
    /// setting was edited.
    /// </summary>
    [HideInInspector] [SerializeField] private int prevAtlasPixelSizeX = 8192;
    [HideInInspector] [SerializeField] private int prevAtlasPixelSizeY = 8192;
    [HideInInspector] [SerializeField] private int prevTexturesPerRow = 8192;
    [HideInInspector] [SerializeField] private int prevTexturePixelSize = 8192;

    private List<Vector3> vertices = new List<Vector3>();
    private List<Vector2> uvs = new List<Vector2>();
    private List<Vector3> normals = new List<Vector3>();
    private List<int> triangles = new List<int>();

    /// <summary>
    /// 6 top-face corners plus 8 copies of those corners used by walls.
    /// </summary>
    private const int tileVerticeCount = 14;
    /// <summary>
    /// 12 indices for the four top triangles plus 6 for each of the three walls the tile owns.
    /// </summary>
    private const int tileTrianglePointCount = 30;

    private int nextTileId = 0;
    /// <summary>
    /// Slot ids released by DeregisterTile, handed out again before nextTileId grows.
    /// </summary>
    private Queue<int> freeTileIds = new Queue<int>();

    /// <summary>
    /// Dirty flags that Update reads to decide whether the mesh must be rebuilt this frame.
    /// </summary>
    private bool updateUvs = false;
    private bool updateVertices = false;
    private bool updateBasics = false;

    [HideInInspector] [SerializeField] private Vector3 defaultNormalDirection = new Vector3(0, 0, -1);
    /// <summary>
    /// Atlas slot id used for all wall faces.
    /// </summary>
    private const int SideTextureMaterialId = 2;
    [HideInInspector] [SerializeField] private Vector2 SideTextureMaterialOffset = new Vector2();

    [HideInInspector] [SerializeField] private int texturesPerRowPow2 = -1;

    /// <summary>
    /// Fractions of one atlas slot width; the defaults match 64 textures per row, for example 1/64
    /// = 0.015625.
    /// </summary>
    [HideInInspector] [SerializeField] private float precalc_010_OfAtlasSlot = 0.0015625f;
    [HideInInspector] [SerializeField] private float precalc_025_OfAtlasSlot = 0.00390625f;
    [HideInInspector] [SerializeField] private float precalc_050_OfAtlasSlot = 0.0078125f;
    [HideInInspector] [SerializeField] private float precalc_075_OfAtlasSlot = 0.01171875f;
    [HideInInspector] [SerializeField] private float precalc_100_OfAtlasSlot = 0.015625f;

    /// <summary>
    /// Rounds in log space: 100 gives log2 6.64, which rounds to 7, so 128; 0 gives a log of
    /// negative infinity and a power of 0, and is raised to 1.
    /// </summary>
    private int RoundToNearestPowOfTwo(int value)
    {
        //Max texture size in unity is 8192px
        value = (int)Mathf.Pow(2, Mathf.Round(Mathf.Log(value) / 
                                              Mathf.Log(2)));
        
        if (value > 8192)
        {
            value = 8192;
        }

        if(value <= 0)
        {
            value = 1;
        }

        return value;
    }

    private void OnValidate()
    {
        ValidateTextureTilingProperties();
    }

    /// <summary>
    /// The X width goes first because it rederives TexturesPerRow from the pixel size and records
    /// the prev values, so the later checks see no change and skip.
    /// </summary>
    private void ValidateTextureTilingProperties()
    {
        Update_AtlasPixelSizeX();
        Update_AtlasPixelSizeY();

        Update_TexturesPerRow();
        Update_TexturePixelSize();
    }

    private void Update_AtlasPixelSizeX()
    {
        if(prevAtlasPixelSizeX == AtlasPixelSizeX)
        {
            return;
        }

        prevAtlasPixelSizeX = AtlasPixelSizeX;
        AtlasPixelSizeX = AtlasPixelSizeX;
        // For example, an 8192 px atlas with 128 px textures holds 64 per row; the setter also
        // rounds and refreshes the UV fractions.
        TexturesPerRow = (int)((float) AtlasPixelSizeX / TexturePixelSize); 
        prevTexturesPerRow = TexturesPerRow;
    }
    private void Update_AtlasPixelSizeY()
    {
        if(prevAtlasPixelSizeY == AtlasPixelSizeY)
        {
            return;
        }

        prevAtlasPixelSizeY = AtlasPixelSizeY;
        AtlasPixelSizeY = AtlasPixelSizeY;

        // Keeps the atlas at least one texture tall.
        if(AtlasPixelSizeY < TexturePixelSize)
        {
            AtlasPixelSizeY = TexturePixelSize;
        }
    }

    private void Update_TexturesPerRow()
    {
        if(prevTexturesPerRow == TexturesPerRow)
        {
            return;
        }

        prevTexturesPerRow = TexturesPerRow;
        TexturesPerRow = TexturesPerRow;
        // For example, 32 per row in an 8192 px atlas gives 256 px textures.
        TexturePixelSize = (int)((float) AtlasPixelSizeX / TexturesPerRow);
        prevTexturePixelSize = TexturePixelSize;
    }

    private void Update_TexturePixelSize()
    {
        if(prevTexturePixelSize == TexturePixelSize)
        {
            return;
        }

        prevTexturePixelSize = TexturePixelSize;
        TexturePixelSize = TexturePixelSize;
        TexturesPerRow = (int)((float) AtlasPixelSizeX / TexturePixelSize);
        prevTexturesPerRow = TexturesPerRow;

        // Larger textures can outgrow the atlas height, so the height is raised to one texture and
        // recorded, so the next validation does not treat it as an edit.
        if(AtlasPixelSizeY < TexturePixelSize)
        {
            AtlasPixelSizeY = TexturePixelSize;
            prevAtlasPixelSizeY = AtlasPixelSizeY;
        }
    }

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        else if(instance != this)
        {
            // A second renderer removes its whole GameObject and returns before Setup, so the
            // shared mesh is left untouched.
            Destroy(this.gameObject);
            return;
        }

        Setup();
    }

    /// <summary>
    /// Resets all buffers and ids and gives the MeshFilter a fresh mesh; filter, rend and
    /// atlasMaterial must be assigned first.
    /// </summary>
    public void Setup()
    {
        vertices = new List<Vector3>();
        uvs = new List<Vector2>();
        normals = new List<Vector3>();
        triangles = new List<int>();

        freeTileIds = new Queue<int>();

        updateUvs = false;
        updateVertices = false;
        updateBasics = false;

        nextTileId = 0;

        mesh = new Mesh();
        // 32-bit indices, since 16-bit ones address only 65536 vertices: 4681 tiles at 14 each.
        mesh.indexFormat = IndexFormat.UInt32;
        filter.mesh = mesh;
        rend.material = atlasMaterial;
    }

    private void Update()
    {
        if(!updateVertices && !updateUvs && !updateBasics)
        {
            return;
        }

        // The mesh is cleared before new arrays are assigned, so every buffer is pushed again as a
        // whole array.
        mesh.Clear();
        updateVertices = updateUvs = updateBasics = true;

        if(updateVertices)
        {
            UpdateTileVertices();
        }

        if(updateUvs)
        {
            UpdateTileUvs();
        }

        if(updateBasics)
        {
            UpdateMeshBasics();
        }

        // RecalculateNormals derives normals from the triangles, replacing the ones just assigned.
        RecalculateMesh();
    }

    /// <summary>
    /// A new slot appends 14 blank vertices and 30 zero indices, while a reused id overwrites its
    /// old slot in place. For example, the first tile gets index 0 with vertices 0 to 13 and
    /// indices 0 to 29, and after it is deregistered the next tile takes index 0 again.
    /// </summary>
    public void RegisterTile(TileMeshPropertiesNew tile)
    {
        if(freeTileIds.Count == 0)
        {
            tile.TileIndex = nextTileId;
            nextTileId++;

            for (int i = 0; i < tileVerticeCount; i++)
            {
                vertices.Add(new Vector3());
                uvs.Add(new Vector2());
                normals.Add(new Vector3());
            }

            for (int i = 0; i < tileTrianglePointCount; i++)
            {
                triangles.Add(0);
            }
        }
        else
        {
            tile.TileIndex = freeTileIds.Dequeue();
        }

        SetupTileVertices(tile);
        SetupTileUvs(tile);
        SetupTileNormals(tile);
        SetupTileSideTexture(tile);
        SetupTileTriangles(tile);

        // Neighbours in directions 3 to 5 own the walls facing this tile as their sides 0 to 2;
        // now that the slot exists, they rebuild those walls to reach it.
        Notify(tile, 3);
        Notify(tile, 4);
        Notify(tile, 5);
    }

    /// <summary>
    /// The tile must hold a valid TileIndex, because -1 gives a negative offset and the list
    /// indexers throw.
    /// </summary>
    public void DeregisterTile(TileMeshPropertiesNew tile)
    {
        for(int i = GetVerticesOffset(tile); i < GetVerticesOffset(tile) + tileVerticeCount; i++)
        {
            // Zeroed indices all point at vertex 0, so the slot's triangles collapse and draw
            // nothing while the slot waits in freeTileIds.
            vertices[i] = Vector3.zero;
            uvs[i] = Vector2.zero;
            normals[i] = Vector3.zero;
        }

        for(int i = GetTrianglesOffset(tile); i < GetTrianglesOffset(tile) + tileTrianglePointCount; i++)
        {
            triangles[i] = 0;
        }

        freeTileIds.Enqueue(tile.TileIndex);
        tile.TileIndex = -1;

        updateVertices = true;
        updateUvs = true;
        updateBasics = true;

        // These run after TileIndex becomes -1, so the neighbours see no rendered tile here and
        // fold their walls flat.
        Notify(tile, 3);
        Notify(tile, 4);
        Notify(tile, 5);
    }

    /// <summary>
    /// Only positions change; walls store vertex indices, so this tile's own walls and the
    /// neighbours' walls toward it follow the new height without rebuilding triangles.
    /// </summary>
    public void UpdateTileHeight(TileMeshPropertiesNew tile)
    {
        SetupTileVertices(tile);
    }

    public void UpdateTileMaterial(TileMeshPropertiesNew tile)
    {
        SetupTileUvs(tile);
    }

    /// <summary>
    /// Maps a direction of 3 to 5 to the neighbour's owned side 0 to 2 facing this tile, and skips
    /// neighbours without a slot.
    /// </summary>
    private void Notify(TileMeshPropertiesNew tile, int direction)
    {
        ClientTile surroundingTile = tile.Tile.GetSurroundingTile(direction);

        if(surroundingTile == null || surroundingTile.MeshProperties.TileIndex < 0)
        {
            return;
        }

        SetupSideTriangles(surroundingTile.MeshProperties, direction - 3);
    }

    private void UpdateTileVertices()
    {
        mesh.vertices = vertices.ToArray();
        updateVertices = false;
    }

    private void UpdateTileUvs()
    {
        mesh.uv = uvs.ToArray();
        updateUvs = false;
    }

    private void UpdateMeshBasics()
    {
        mesh.normals = normals.ToArray();
        mesh.triangles = triangles.ToArray();
        updateBasics = false;
    }

    private void RecalculateMesh()
    {
        mesh.RecalculateNormals();
        mesh.RecalculateUVDistributionMetrics();
    }

    /// <summary>
    /// For example, TileIndex 3 owns vertices 42 to 55 and triangle indices 90 to 119.
    /// </summary>
    private int GetVerticesOffset(TileMeshPropertiesNew tile)
    {
        return tile.TileIndex * tileVerticeCount;
    }
    private int GetTrianglesOffset(TileMeshPropertiesNew tile)
    {
        return tile.TileIndex * tileTrianglePointCount;
    }

    /// <summary>
    /// The top corners form a hexagon one unit wide, centred on GlobalLocation, with its y mapped
    /// to world z and PhysicalHeight used as world y. Vertices 6 to 13 repeat corners 0, 1, 2, 3,
    /// 3, 4, 5, 0 so that walls get their own UVs.
    /// </summary>
    private void SetupTileVertices(TileMeshPropertiesNew tile)
    {
        int verticesOffset = GetVerticesOffset(tile);

        //Top of tile
        vertices[verticesOffset + 0]  = new Vector3(-0.5f + tile.Tile.GlobalLocation.x, tile.Tile.PhysicalHeight, 0f   + tile.Tile.GlobalLocation.y);
        vertices[verticesOffset + 1] = new Vector3(-0.25f + tile.Tile.GlobalLocation.x, tile.Tile.PhysicalHeight, 0.5f + tile.Tile.GlobalLocation.y);
        vertices[verticesOffset + 2] = new Vector3( 0.25f + tile.Tile.GlobalLocation.x, tile.Tile.PhysicalHeight, 0.5f + tile.Tile.GlobalLocation.y);
        vertices[verticesOffset + 3] = new Vector3(0.5f   + tile.Tile.GlobalLocation.x, tile.Tile.PhysicalHeight, 0f   + tile.Tile.GlobalLocation.y);
        vertices[verticesOffset + 4] = new Vector3(0.25f  + tile.Tile.GlobalLocation.x, tile.Tile.PhysicalHeight, -0.5f + tile.Tile.GlobalLocation.y);
        vertices[verticesOffset + 5] = new Vector3(-0.25f + tile.Tile.GlobalLocation.x, tile.Tile.PhysicalHeight, -0.5f + tile.Tile.GlobalLocation.y);

        //Side of tile
        vertices[verticesOffset + 6]  = new Vector3(-0.50f + tile.Tile.GlobalLocation.x, tile.Tile.PhysicalHeight, 0f   + tile.Tile.GlobalLocation.y);
        vertices[verticesOffset + 7] = new Vector3(-0.25f + tile.Tile.GlobalLocation.x, tile.Tile.PhysicalHeight, 0.5f + tile.Tile.GlobalLocation.y);
        vertices[verticesOffset + 8] = new Vector3( 0.25f + tile.Tile.GlobalLocation.x, tile.Tile.PhysicalHeight, 0.5f + tile.Tile.GlobalLocation.y);
        vertices[verticesOffset + 9] = new Vector3(0.5f   + tile.Tile.GlobalLocation.x, tile.Tile.PhysicalHeight, 0f   + tile.Tile.GlobalLocation.y);
        vertices[verticesOffset + 10] = new Vector3(0.5f  + tile.Tile.GlobalLocation.x, tile.Tile.PhysicalHeight, 0f   + tile.Tile.GlobalLocation.y);
        vertices[verticesOffset + 11] = new Vector3(0.25f  + tile.Tile.GlobalLocation.x, tile.Tile.PhysicalHeight, -0.5f + tile.Tile.GlobalLocation.y);
        vertices[verticesOffset + 12]  = new Vector3(-0.25f + tile.Tile.GlobalLocation.x, tile.Tile.PhysicalHeight, -0.5f + tile.Tile.GlobalLocation.y);
        vertices[verticesOffset + 13]  = new Vector3(-0.50f + tile.Tile.GlobalLocation.x, tile.Tile.PhysicalHeight, 0f   + tile.Tile.GlobalLocation.y);

        updateVertices = true;
    }

    private void SetupTileUvs(TileMeshPropertiesNew tile)
    {
        // Column and row of the material in the atlas, with v counted down from 1: material 130 at
        // 64 per row gives u 2/64 = 0.03125 and v 1 - 128/4096 = 0.96875.
        Vector2 tileOffset = new Vector2(Mathf.Floor(tile.Tile.GlobalMaterialId % texturesPerRow) / texturesPerRow, (1 - ((float) (tile.Tile.GlobalMaterialId - (tile.Tile.GlobalMaterialId % texturesPerRow)) / texturesPerRowPow2)));

        int verticesOffset = GetVerticesOffset(tile);

        // The hexagon is inscribed in one slot, with corners at quarter, half and full slot widths
        // running down from the slot's top edge.
        uvs[verticesOffset + 0]  = new Vector2(0,                  -precalc_050_OfAtlasSlot) + tileOffset;
        uvs[verticesOffset + 1] = new Vector2(precalc_025_OfAtlasSlot, 0) + tileOffset;
        uvs[verticesOffset + 2] = new Vector2(precalc_075_OfAtlasSlot, 0) + tileOffset;
        uvs[verticesOffset + 3] = new Vector2(precalc_100_OfAtlasSlot, -precalc_050_OfAtlasSlot) + tileOffset;
        uvs[verticesOffset + 4] = new Vector2(precalc_075_OfAtlasSlot, -precalc_100_OfAtlasSlot) + tileOffset;
        uvs[verticesOffset + 5] = new Vector2(precalc_025_OfAtlasSlot, -precalc_100_OfAtlasSlot) + tileOffset;

        updateUvs = true;
    }

    private void SetupTileSideTexture(TileMeshPropertiesNew tile)
    {
        int verticesOffset = GetVerticesOffset(tile);

        // Every wall face samples the same slot, with u at the slot's left or right edge and v at
        // its bottom for 6 to 9 and at its top for 10 to 13.
        uvs[verticesOffset + 6]  = new Vector2(0                           , - precalc_100_OfAtlasSlot) + SideTextureMaterialOffset;
        uvs[verticesOffset + 7] = new Vector2( precalc_100_OfAtlasSlot, - precalc_100_OfAtlasSlot) + SideTextureMaterialOffset;
        uvs[verticesOffset + 8] = new Vector2(                           0, - precalc_100_OfAtlasSlot) + SideTextureMaterialOffset;
        uvs[verticesOffset + 9] = new Vector2( precalc_100_OfAtlasSlot, - precalc_100_OfAtlasSlot) + SideTextureMaterialOffset;
        uvs[verticesOffset + 10] = new Vector2( precalc_100_OfAtlasSlot, 0                           ) + SideTextureMaterialOffset;
        uvs[verticesOffset + 11] = new Vector2(0,                            0                           ) + SideTextureMaterialOffset; 
        uvs[verticesOffset + 12]  = new Vector2( precalc_100_OfAtlasSlot, 0                           ) + SideTextureMaterialOffset;
        uvs[verticesOffset + 13]  = new Vector2(0,                            0                           ) + SideTextureMaterialOffset; 

        updateBasics = true;
    }

    private void SetupTileNormals(TileMeshPropertiesNew tile)
    {
        for(int i = GetVerticesOffset(tile); i < GetVerticesOffset(tile) + tileVerticeCount; i++)
        {
            normals[i] = defaultNormalDirection;
        }

        updateBasics = true;
    }

    /// <summary>
    /// The top face is a central triangle over corners 0, 2 and 4, plus one triangle for each of
    /// the three corners between them.
    /// </summary>
    private void SetupTileTriangles(TileMeshPropertiesNew tile)
    {
        int trianglesOffset = GetTrianglesOffset(tile);
        int verticesOffset = GetVerticesOffset(tile);

        triangles[trianglesOffset + 0] = verticesOffset + 0;
        triangles[trianglesOffset + 1] = verticesOffset + 2;
        triangles[trianglesOffset + 2] = verticesOffset + 4;

        triangles[trianglesOffset + 3] = verticesOffset + 0;
        triangles[trianglesOffset + 4] = verticesOffset + 1;
        triangles[trianglesOffset + 5] = verticesOffset + 2;

        triangles[trianglesOffset + 6] = verticesOffset + 2;
        triangles[trianglesOffset + 7] = verticesOffset + 3;
        triangles[trianglesOffset + 8] = verticesOffset + 4;

        triangles[trianglesOffset + 9] = verticesOffset + 4;
        triangles[trianglesOffset + 10] = verticesOffset + 5;
        triangles[trianglesOffset + 11] = verticesOffset + 0;

        // Only sides 0 to 2 are built here; the other three walls belong to the neighbours.
        SetupSideTriangles(tile, 0);

        SetupSideTriangles(tile, 1);

        SetupSideTriangles(tile, 2);
    }

    /// <summary>
    /// A wall joins this tile's side vertices 6+side and 7+side to the neighbour's 10+side and
    /// 11+side, so a height difference becomes a vertical quad.
    /// </summary>
    private void SetupSideTriangles(TileMeshPropertiesNew tile, int side)
    {
        if(side > 2)
        {
            Debug.Log($"Trying to update side controlled by other side {side}.");
            return;
        }

        // For example, tile 3 on side 1 writes indices 108 to 113 and starts from vertex 43; with
        // neighbour index 5, the far corners are 81 and 82.
        int trianglesOffset = GetTrianglesOffset(tile) + (side * 6) + 12;
        int verticesOffset = GetVerticesOffset(tile) + side;
        int secondVerticesOffset = side;

        ClientTile surroundingTile = tile.Tile.GetSurroundingTile(side);

        // With no rendered neighbour, the wall's far corners 11 and 10 fall on this tile's own 7 and
        // 6, so it collapses to nothing.
        if(surroundingTile == null || surroundingTile.MeshProperties.TileIndex < 0)
        {
            secondVerticesOffset = verticesOffset - 4;
        }
        else
        {
            secondVerticesOffset += GetVerticesOffset(surroundingTile.MeshProperties);
        }

        triangles[trianglesOffset + 0]  = 7 + verticesOffset;
        triangles[trianglesOffset + 1] = 6 + verticesOffset;
        triangles[trianglesOffset + 2] = 11 + secondVerticesOffset;

        triangles[trianglesOffset + 3]  = 7 + verticesOffset;
        triangles[trianglesOffset + 4] = 11 + secondVerticesOffset;
        triangles[trianglesOffset + 5] = 10 + secondVerticesOffset;

        if(10 + secondVerticesOffset < 0)
        {
            Debug.Log($"Negative vertex id, {side}: {secondVerticesOffset}");
        }

        updateBasics = true;
    }

    private void PrecalculateAtlasSlotValues()
    {
        // Square of the row count, used to turn a row's first id into a v offset: 64 per row gives
        // 4096.
        texturesPerRowPow2 = texturesPerRow * texturesPerRow;

        precalc_010_OfAtlasSlot = 0.1f / texturesPerRow;
        precalc_025_OfAtlasSlot = 0.25f / texturesPerRow;
        precalc_050_OfAtlasSlot = 0.5f / texturesPerRow;
        precalc_075_OfAtlasSlot = 0.75f / texturesPerRow;
        precalc_100_OfAtlasSlot = 1.0f / texturesPerRow;

        PrecalculateSideTextureMaterialOffset();
    }

    private void PrecalculateSideTextureMaterialOffset()
    {
       // With 64 per row, id 2 sits at u 2/64 = 0.03125 and v 1, in the atlas's top row.
       SideTextureMaterialOffset = new Vector2(Mathf.Floor(SideTextureMaterialId % texturesPerRow) / texturesPerRow, (1 - ((float) (SideTextureMaterialId - (SideTextureMaterialId % texturesPerRow)) / texturesPerRowPow2)));
    }
}
