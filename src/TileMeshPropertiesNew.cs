/*
 * Ties one ClientTile to its slot in the shared ground mesh and remembers the height and material
 * last sent, so UpdateProperties only pushes the parts that changed. Render and Derender are
 * guarded by isRendered, so repeated calls register or free the slot only once.
 */
using UnityEngine;

public class TileMeshPropertiesNew
{
    private ClientTile tile;

    /// <summary>
    /// -1 means the tile has no mesh slot; GroundMeshRenderer assigns and clears it.
    /// </summary>
    private int tileIndex = -1;

    private byte renderedHeight = 0;
    private byte renderedMaterial = 0;

    private bool isRendered = false;

    public TileMeshPropertiesNew(ClientTile _tile)
    {
        tile = _tile;
        isRendered = false;
    }

    public ClientTile Tile { get => tile; }

    public int TileIndex { get => tileIndex; set => tileIndex = value; }
    public bool IsRendered { get => isRendered; }

    public void Render()
    {
        if(isRendered)
        {
            return;
        }
        isRendered = true;
        renderedHeight = Tile.CurrentHeight;
        renderedMaterial = Tile.LocalMaterialId;
        GroundMeshRenderer.instance.RegisterTile(this);
    }

    public void Derender()
    {
        if (!isRendered)
        {
            return;
        }
        isRendered = false;
        renderedHeight = 0;
        renderedMaterial = 0;
        // The renderer needs TileIndex to still be valid here, and the guard above ensures a slot
        // exists.
        GroundMeshRenderer.instance.DeregisterTile(this);
    }

    public void UpdateProperties()
    {
        if(!isRendered)
        {
            return;
        }
        if(Tile.CurrentHeight != renderedHeight)
        {
            renderedHeight = Tile.CurrentHeight;
            GroundMeshRenderer.instance.UpdateTileHeight(this);
        }
        if(Tile.LocalMaterialId != renderedMaterial)
        {
            renderedMaterial = Tile.LocalMaterialId;
            GroundMeshRenderer.instance.UpdateTileMaterial(this);
        }
    }    
}
