/*
 * Creates a blank world on Awake, wraps it in a ClientWorld and loads its chunks, then renders
 * every tile of every chunk in Start. Rendering waits for Start because it registers tiles through
 * GroundMeshRenderer.instance, which that renderer sets in its own Awake, and Unity runs scene
 * Awake calls before any Start.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    [SerializeField] BaseWorld world = new BaseWorld("newWorld");

    private ClientWorld clientWorld;

    private void Awake()
    {
        world.CreateBlankWorld();

        clientWorld = new ClientWorld(world);
        clientWorld.LoadWorld();
    }

    private void Start()
    {
        for (int cx = clientWorld.Chunks.GetLowerBound(0); cx <= clientWorld.Chunks.GetUpperBound(0); cx++)
        {
            for (int cy = clientWorld.Chunks.GetLowerBound(1); cy <= clientWorld.Chunks.GetUpperBound(1); cy++)
            {
                ClientChunk chunk = clientWorld.Chunks[cx, cy];

                for (int tx = chunk.Tiles.GetLowerBound(0); tx <= chunk.Tiles.GetUpperBound(0); tx++)
                {
                    for (int ty = chunk.Tiles.GetLowerBound(1); ty <= chunk.Tiles.GetUpperBound(1); ty++)
                    {
                        ClientTile tile = chunk.Tiles[tx, ty];

                        tile.Render();
                    }
                }
            }
        }
    }

    [ContextMenu("Regenerate")]
    public void Regenerate()
    {
        clientWorld.UnloadWorld();
        world.CreateBlankWorld();

        clientWorld = new ClientWorld(world);
        clientWorld.LoadWorld();

        // Start is called directly to render the freshly loaded tiles again.
        Start();
    }
}
