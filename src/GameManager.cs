/*
 * Runs the game as a singleton MonoBehaviour: LoadGame erases any previous world, builds a
 * BaseWorld and ClientWorld, spawns the player army, requests a render and sets IsRunning. While
 * running, each FixedUpdate performs any requested render, counts steps without render areas
 * toward game over, and calls TickLoop, which drives the update passes of every active chunk.
 * Rendering unions the tiles within view of each registered IViewRange and renders them after
 * derendering the previous set. Teammates holds the spawned creatures for GetTeamMate.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
///  Class that contains core game events
/// </summary>
public class GameManager : MonoBehaviour
{
    // for singleton purposes
    public static GameManager instance;

    /// <summary>
    /// Copied into StaticValues.WorldSize when a game is loaded.
    /// </summary>
    [SerializeField] private byte worldSize = 20;
    [SerializeField] private LongCoordinate startLocation = new LongCoordinate(25, 25);
    [Range(0, 255)]
    [SerializeField] short renderRange = 5;

    public bool IsRunning { get; set; } = false;

    private BaseWorld baseWorld;
    private ClientWorld clientWorld;

    public BaseWorld BaseWorld { get => baseWorld; }
    public ClientWorld ClientWorld { get => clientWorld; }

    /// <summary>
    /// Views whose surroundings get rendered; an empty list for more than 20 fixed steps ends the
    /// game.
    /// </summary>
    private System.Collections.Generic.List<IViewRange> renderAreas = new System.Collections.Generic.List<IViewRange>();
    /// <summary>
    /// Tile set of the last render made with exactly one view, reused when a render finds no tiles.
    /// </summary>
    System.Collections.Generic.List<RawLocationData> backupTiles = new System.Collections.Generic.List<RawLocationData>();

    public System.Collections.Generic.List<IViewRange> RenderAreas { get => renderAreas; }
    /// <summary>
    /// Removing first keeps a view from being listed twice and moves it to the end.
    /// </summary>
    public void AddRenderArea(IViewRange r) {
        RenderAreas.Remove(r);
        RenderAreas.Add(r);
    }
    public void RemoveRenderArea(IViewRange r) {
        RenderAreas.Remove(r);
    }


    #region Instance Creation
    /// <summary>
    /// The first instance becomes the singleton; any later GameManager destroys its own GameObject.
    /// </summary>
    private void Awake() {
        if (instance == null) {
            instance = this;
        } else if (instance != this) {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {        
        
    }
    #endregion

    #region render managing

    [SerializeField] public DeathKnock deathKnockPrefab;

    System.Collections.Generic.List<LocationData> renderedTiles = new System.Collections.Generic.List<LocationData>();
    bool rerenderWorld = false;



    /// <summary>
    /// Render the map
    /// </summary>
    [ContextMenu("Load")]
    public void LoadGame() {        
        if (ClientWorld != null) {  // Check if real game is loaded in
            EraseWorld();
        }
        StaticValues.WorldSize = worldSize;
        baseWorld = LoadLevel("test");
        BaseWorld.CreateBlankWorld();
        clientWorld = new ClientWorld(BaseWorld);
        ClientWorld.LoadWorld();

        // Souls hook
        int localSouls = Settings.instance.LocalPlayerCount;
        // Add dudes
        int spawnIndex = 0;
        // Spawns PlayerArmy[x] creatures for each army x. spawnIndex advances before use and wraps
        // to 0, so with three spawn points the spawns go to points 1, 2, 0, 1 and so on. The first
        // LocalPlayerCount creatures get a PlayerCreatureController, numbered downward: with two
        // local players the first gets 1, the second 0.
        for (int x = 0; x < Settings.instance.PlayerArmy.Count; x++)
        {
            for (int i = 0; i < Settings.instance.PlayerArmy[x]; i++)
            {
                spawnIndex++;
                if (spawnIndex >= BaseWorld.SpawnPoints.Count)
                {
                    spawnIndex = 0;
                }
                Cobj_HumanoidCreature s = ObjectSpawner.instance.Spawn(ObjectSpawnPoolType.creature, x, BaseWorld.SpawnPoints[spawnIndex].ClientTile, 1) as Cobj_HumanoidCreature;
                Teammates.Add(s);
                if (localSouls > 0) {
                    localSouls--;
                    s.TakeControl(new PlayerCreatureController(s, localSouls));
                }
            }
        }

        ObjectSpawner.instance.GenerateWorld();

        // Only flags a render; it happens on the next FixedUpdate, once IsRunning is true.
        RerenderWorld();

        IsRunning = true;
        ggskipFrame = 0;
    }
    #endregion

    #region gameplay loop

    int ggskipFrame = 0;

    private void FixedUpdate()
    {
        if (!IsRunning)
        {
            return;
        }

        // Many RerenderWorld calls between steps lead to a single RenderWorld here.
        if (rerenderWorld)
        {
            rerenderWorld = false;
            RenderWorld();
        }

        // The counter increments after its check, so GameOver first runs on the 22nd consecutive
        // step without render areas; TickLoop still runs on that step.
        if (RenderAreas.Count == 0)
        {
            if (ggskipFrame > 20)
            {
                GameOver();
            }
            ggskipFrame++;
        }
        else { 
            ggskipFrame = 0;
        }


        TickLoop();
    }

    public System.Collections.Generic.List<LocationData> RenderedTiles { get => renderedTiles; }

    public void RerenderWorld()
    {
        rerenderWorld = true;
    }
    public void RenderWorld()
    {
        // Derenders every tile rendered last time before computing the new set, skipping locations
        // that no longer resolve to a tile.
        if (renderedTiles.Count > 0)
        {
            foreach (LocationData location in renderedTiles)
            {
                if (ClientWorld.GetTile(location) == null){
                    continue;
                }
                ClientWorld.GetTile(location).Derender();
            }
            renderedTiles.Clear();
        }



        System.Collections.Generic.List<RawLocationData> allTiles = new System.Collections.Generic.List<RawLocationData>();
        foreach (IViewRange view in RenderAreas)
        {
            // Union drops entries equal under RawLocationData's default equality, so overlapping
            // views do not list equal locations twice.
            allTiles = allTiles.Union(ClientWorld.BaseWorld.GetTilesAt2(view.MyObject.ParentTile.TileLocation, view.ViewRange)).ToList();
        }
        // With no views, or an empty result, the last single-view set is rendered again, so those
        // tiles stay rendered while no view is registered.
        if (renderAreas.Count == 1) { 
            backupTiles = allTiles;
        }
        if (allTiles.Count == 0) {            
            allTiles = backupTiles;
        }

        foreach (RawLocationData location in allTiles)
        {
            if (ClientWorld.GetTile(location) == null)
            {
                continue;       
            }            
            // Stores the validated form of each rendered location so the next call can derender
            // it.
            renderedTiles.Add(location.GetValidatedLocation());
            ClientWorld.GetTile(location).Render();            
        }
    }    

    #endregion

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so tagged objects may still exist
    /// during the rest of LoadGame.
    /// </summary>
    public void EraseWorld() { 
        GameObject[] go = GameObject.FindGameObjectsWithTag("Spawnable");
        foreach (GameObject thing in go) { 
            Destroy(thing);
        }
        backupTiles = new System.Collections.Generic.List<RawLocationData>();
        renderAreas = new System.Collections.Generic.List<IViewRange>();
        renderedTiles = new System.Collections.Generic.List<LocationData>();
        Teammates = new System.Collections.Generic.List<Cobj_HumanoidCreature>();
        GroundMeshRenderer.instance.Setup();
    }

    /// <summary>
    /// Loads material, object, etc. that are linked to this level
    /// </summary>
    /// <param name="levelName"></param>
    private BaseWorld LoadLevel(string levelName)
    {
        return new BaseWorld(levelName);
    }

    /// <summary>
    /// Is the engine that all ClientObjects that are to be tested will be called from.
    /// </summary>
    public void TickLoop()
    {
        // Every chunk runs inputs and physics before any chunk runs triggers, AI and despawn, so
        // triggers see the whole tick's physics results. Chunks are walked from the end, and
        // CheckChunkActivity runs last.
        int i;

        // Update all inputs
        for (i = ClientWorld.ActiveChunks.Count; (i--) > 0;)
        {
            ClientWorld.ActiveChunks[i].UpdateInputs();
            ClientWorld.ActiveChunks[i].UpdatePhysics();
        }

        for (i = ClientWorld.ActiveChunks.Count; (i--) > 0;)
        {
            ClientWorld.ActiveChunks[i].UpdateTriggers();
            ClientWorld.ActiveChunks[i].UpdateAI();
            ClientWorld.ActiveChunks[i].UpdateDespawn();
        }

        ClientWorld.CheckChunkActivity();
    }

    public void PingTile(BaseTile _tile, byte amount)
    {
        if (_tile == null)
        {
            return;
        }
        PingTile(_tile.TileLocation, amount);
    }

    /// <summary>
    /// Removes up to amount layers from the tile at the location, stopping early at height 0;
    /// object height-change callbacks fire only when something was removed.
    /// </summary>
    public void PingTile(LocationData _location, byte amount)
    {
        ClientWorld.GetTile(_location).RemoveMultipleMaterials(amount);
    }

    #region debug
    public void GameOver()
    {
        IsRunning = false;
        UIButtons.instance.OpenMenu();
    }
    #endregion
    public System.Collections.Generic.List<Cobj_HumanoidCreature> Teammates = new System.Collections.Generic.List<Cobj_HumanoidCreature>();
    /// <summary>
    /// A positive dir returns the first bot-typed teammate from the front of the list, zero or
    /// negative the first from the back; null if there is none.
    /// </summary>
    public Cobj_HumanoidCreature GetTeamMate(int dir)
    {
        Cobj_HumanoidCreature subj = null;
        if (dir > 0)
        {
            for (int i = 0; i < Teammates.Count; i++)
            {
                if (Teammates[i] != null && Teammates[i].ObjectType == ObjectType.botObject)
                { 
                    subj = Teammates[i];
                    break;
                }
            }
        }
        else {
            for (int i = Teammates.Count - 1; i >= 0; i--)
            {
                if (Teammates[i] != null && Teammates[i].ObjectType == ObjectType.botObject)
                {
                    subj = Teammates[i];
                    break;
                }
            }
        }
        return subj;
    }
}
