using System.Collections.Generic;
using UnityEngine;

/// <summary>
///  The server representation of a world tile, contains references to the original object and instance objects.
/// </summary>
public class ClientTile
{
    private BaseTile baseTile;
    private ClientChunk clientChunk;
    private ClientTile[] surroundingTiles;
    public BaseTile BaseTile { get => baseTile; }
    public BaseChunk BaseChunk { get => ClientChunk.BaseChunk; }
    public BaseWorld BaseWorld { get => ClientChunk.BaseChunk.BaseWorld; }
    public ClientChunk ClientChunk { get => clientChunk; }
    public ClientWorld ClientWorld { get => ClientChunk.ClientWorld; }
    public Vector2 GlobalLocation { get; private set; }
    public Vector3 GlobalPosition { get; private set; }
    public short LocalTileId { get; private set; }
    public LocationData TileLocation { get; private set; }
    public LongCoordinate GlobalTileCoordinates { get; private set; }

    private byte currentHeight = 200;
    private byte dugHeight = 200;

    [SerializeField] private byte localMaterialId = 1;

    private float physicalHeight = 20;

    TileMeshPropertiesNew meshProperties;

    /// <summary>
    /// Creates a tile using a reference to the baseTile, referencing chunk
    /// </summary>
    /// <param name="_clientChunk"></param>
    /// <param name="_baseTile"></param>
    public ClientTile(ClientChunk _clientChunk, BaseTile _baseTile)
    {
        this.clientChunk = _clientChunk;
        this.baseTile = _baseTile;

        TileLocation = this.BaseTile.TileLocation;
        GlobalTileCoordinates = this.BaseTile.GlobalTileCoordinates;

        this.meshProperties = new TileMeshPropertiesNew(this);

        // The height setter runs here and needs TileLocation and meshProperties, so both are set
        // before it.
        GenerateTile();
        GlobalLocation = this.BaseTile.GlobalLocation.ToUnityV2();
        LocalTileId = this.BaseTile.LocalTileId;
    }

    private void GenerateTile() {
        CurrentHeight = this.BaseTile.Height;
        // dugHeight starts at the generated height and only ever moves down as material is
        // removed.
        dugHeight = CurrentHeight;
        localMaterialId = this.BaseTile.LocalMaterialId;
    }

    public ClientTile[] SurroundingTiles { get => surroundingTiles; }

    /// <summary>
    /// Looks up and stores the tiles around this tile.
    /// </summary>
    public void PrecalculateSurroundingTiles()
    {
        // 12 surrounding positions are stored, looked up in this tile's own world; the directions
        // those indexes mean come from RawLocationData.GetSurroundingTileLocation.
        surroundingTiles = new ClientTile[12];
        for (int i = 0; i < surroundingTiles.Length; i++)
        {
            surroundingTiles[i] = ClientWorld.GetTile(RawLocationData.GetSurroundingTileLocation(TileLocation, i, 1));
        }
    }

    public ClientTile GetSurroundingTile(int _direction)
    {
        return SurroundingTiles[_direction];
    }

    /// <summary>
    /// Gets the height value of the tiles. Height 0 - 255.
    /// </summary>
    public byte CurrentHeight
    {
        get
        {
            return currentHeight;
        }
        set
        {
            currentHeight = value;
            // Each height step changes the physical offset by HeightMultiplier; setting the height
            // also moves GlobalPosition.
            physicalHeight = CurrentHeight * StaticValues.HeightMultiplier;
            GlobalPosition = TileLocation.ToWorldPosition(PhysicalHeight);
            // A height change on a visible tile redraws every view right away instead of waiting
            // for the next fixed step.
            if (MeshProperties.IsRendered)
            {
                GameManager.instance.RenderWorld();
            }
        }
    }


    public byte DugHeight => dugHeight;
    public byte BaseHeight => BaseTile.Height;


    public byte LocalMaterialId { get => localMaterialId; }
    /// <summary>
    /// Returns the globalMaterialId based on this tiles' localMaterialId. Does not check for validity!
    /// </summary>
    public ushort GlobalMaterialId { get => BaseChunk.GlobalMaterialId(LocalMaterialId); }


    /// <summary>
    /// Gets the actual offset height of the tile in unity units.
    /// </summary>
    public float PhysicalHeight => physicalHeight;

    /// <summary>
    /// Add a material on top of the tile
    /// </summary>
    /// <param name="_newMaterial"></param>
    /// <returns>True if the material could be placed. False if it could not.</returns>
    public bool InsertMaterial(byte _newMaterial)
    {
        // The height is capped at 255, and a full tile rejects new material instead of wrapping
        // round to 0.
        if (CurrentHeight == byte.MaxValue)
        {
            return false;
        }
        CurrentHeight++;
        localMaterialId = _newMaterial;
        return true;
    }

    /// <summary>
    /// Remove the top-most material
    /// </summary>
    /// <returns>The removed material</returns>
    public ushort RemoveMaterial()
    {
        // Height 0 returns 0, which callers take to mean that nothing was removed.
        if (CurrentHeight == 0)
        {
            return 0;
        }
        var removed = GlobalMaterialId;
        CurrentHeight--;
        if (CurrentHeight < DugHeight) {
            dugHeight--;
        }
        // After removal the exposed layer is given material 3, whatever it was generated with.
        UpdateTile(CurrentHeight, 3);
        TempDropMaterial(1);
        return removed;
    }

    /// <summary>
    /// Removes multiple materials and puts them in a list.
    /// </summary>
    /// <param name="amount"></param>
    /// <returns></returns>
    public List<ushort> RemoveMultipleMaterials(byte amount)
    {
        List<ushort> mats = new List<ushort>();
        for (int i = amount; i > 0; i--)
        {
            mats.Add(RemoveMaterial());
            // A 0 result means the tile reached height 0; it is dropped from the list and digging
            // stops early.
            if (mats[mats.Count-1] == 0)
            {
                mats.RemoveAt(mats.Count - 1);
                break;
            }
        }

        if (mats.Count > 0)
        {
            // Objects are told of the height change only when something was actually removed.
            RegisteredObjects.ForEach(x => x.OnTileHeightChange());
        }


        return mats;
    }


    private void TempDropMaterial(int amount, MatId matId = MatId.soil)
    {
    }

    public TileMeshPropertiesNew MeshProperties => meshProperties;
    #region TileCommunication
    /// <summary>
    /// Updates this tile's local properties using the world refernce to material.
    /// </summary>
    public void UpdateTile(byte _newHeight, byte _newMaterial)
    {
        CurrentHeight = _newHeight;
        // dugHeight follows the lowest height the tile has reached, so raising the tile never
        // raises it.
        if (CurrentHeight < DugHeight) {
            dugHeight = CurrentHeight;
        }
        localMaterialId = _newMaterial;
        if (_newMaterial == 0)
        {
            Debug.LogError("Tile material is updated to null = 0 ?");
        }
        MeshProperties.UpdateProperties();
    }


    /// <summary>
    /// Renders this tile and all objects linked to it.
    /// </summary>
    public void Render()
    {
        MeshProperties.Render();
        
        RegisteredObjects.ForEach(x => x.Render());

        
        // Rendering marks the tile active in its chunk, so visible ground keeps the chunk ticking.
        clientChunk.AddActiveTile(this);
    }

    /// <summary>
    /// Derenders this tile and all objects linked to it.
    /// </summary>
    public void Derender()
    {
        MeshProperties.Derender();
        
        RegisteredObjects.ForEach(x => x.Derender());
        
        clientChunk.RemoveActiveTile(this);
    }
    #endregion
    #region ObjectRegistry
    public List<ClientObject> RegisteredObjects { get => registeredObjects; }
    private List<ClientObject> registeredObjects = new List<ClientObject>();
    
    /// <summary>
    /// Registers this object to this tile.
    /// </summary>
    /// <param name="_clientObject"></param>
    public void RegisterObject(ClientObject _clientObject)
    {
        registeredObjects.Add(_clientObject);
        // Masks are rebuilt from every registered object, so a newly added object's BlockMask and
        // ExitBlockMask take effect at once.
        CalculateBlockMasks();
        // A newly registered object takes the tile's visibility, so an object moving onto a hidden
        // tile is hidden.
        if (MeshProperties.IsRendered)
        {
            _clientObject.Render();
        }
        else
        {
            _clientObject.Derender();
        }
    }

    /// <summary>
    /// Deregisters this object from the tile.
    /// </summary>
    /// <param name="_clientObject"></param>
    public void DeregisterObject(ClientObject _clientObject)
    {
        registeredObjects.Remove(_clientObject);
        CalculateBlockMasks();
        if (!MeshProperties.IsRendered)
        {
            _clientObject.Derender(); // Render is only called at registration as an optional cleanup step
        }
        else
        {
            _clientObject.Render();
        }
    }

    ObjectBlockMask objectBlockMask = 0;
    ObjectBlockMask objectExitBlockMask = 0;
    public ObjectBlockMask ObjectBlockMask { get => objectBlockMask; }
    public ObjectBlockMask ObjectExitBlockMask { get => objectExitBlockMask; }  

    private void CalculateBlockMasks() {
        // Each mask is the OR of all objects on the tile, so a flag stays set while any object
        // still sets it.
        objectBlockMask = 0;
        foreach (ClientObject obj in RegisteredObjects) {
            objectBlockMask |= obj.BlockMask;
        }
        objectExitBlockMask = 0;
        foreach (ClientObject obj in RegisteredObjects)
        {
            objectExitBlockMask |= obj.ExitBlockMask;
        }        
    }
    #endregion
}
