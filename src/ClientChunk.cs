/*
 * Holds the client-side state of one world chunk: a grid of ClientTile built from its BaseChunk,
 * per-type lists of the ClientObjects in it, the tiles currently rendered, and collision events
 * queued for the next trigger pass. The constructor, GenerateChunk and LateGenerateChunk must run
 * in that order before tiles are used, and DegenerateChunk undoes the rendering. Registering
 * objects or adding rendered tiles puts the chunk into ClientWorld.ActiveChunks through
 * MakeActive, and ValidateChunkActivity clears the flag once nothing keeps the chunk busy. Each
 * tick an outside loop calls the Update methods, which walk the lists in a fixed type order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The server representation of the world part, contains references to the original objects and instance objects.
/// </summary>
public class ClientChunk
{
    /// <summary>
    /// One DebugTile per column, filled by LateGenerateChunk; entry x holds the tiles of column x
    /// only when the list starts empty, as it does after construction or DegenerateChunk.
    /// </summary>
    [SerializeField] private List<DebugTile> dtiles = new List<DebugTile>();
    #region Values


    public BaseChunk BaseChunk { get => baseChunk; }
    public ClientWorld ClientWorld { get => clientWorld; }

    public BaseWorld BaseWorld { get => BaseChunk.BaseWorld; }

    private BaseChunk baseChunk;
    private ClientWorld clientWorld;

    /// <summary>
    /// Indexed [x, y] and sized ChunkSize by ChunkSize in the constructor, but filled only by
    /// GenerateChunk, so entries are null until then.
    /// </summary>
    private ClientTile[,] tiles;

    /// <summary>
    /// Each object sits in the one list matching its ObjectType at registration; the lists carry no
    /// order beyond insertion.
    /// </summary>
    private List<ClientObject>
        staticObjects = new List<ClientObject>(),
        passiveObjects = new List<ClientObject>(),
        liveObjects = new List<ClientObject>(),
        itemObjects = new List<ClientObject>(),
        playerObjects = new List<ClientObject>(),
        botObjects = new List<ClientObject>(),
        despawningObjects = new List<ClientObject>();
    /// <summary>
    /// Tiles of this chunk that are currently rendered; any entry keeps ValidateChunkActivity from
    /// clearing the active flag.
    /// </summary>
    private List<ClientTile>
        activeTiles = new List<ClientTile>();

    // Synced eventshost
    private List<CollisionEvent> CollisionEvents { get; set; } = new List<CollisionEvent>();

    /// <summary>
    /// Set by MakeActive together with adding the chunk to ClientWorld.ActiveChunks;
    /// ValidateChunkActivity is the only method here that clears it.
    /// </summary>
    private bool isActiveChunk;



    #endregion
    #region Functions

    public ClientChunk(ClientWorld _clientWorld, BaseChunk _baseChunk)
    {
        this.clientWorld = _clientWorld;
        this.baseChunk = _baseChunk;
        this.isActiveChunk = false;
        tiles = new ClientTile[StaticValues.ChunkSize, StaticValues.ChunkSize];        
    }

    public ClientTile[,] Tiles { get => tiles; }

    /// <summary>
    /// Creates a world from the baseChunk baseData.
    /// </summary>
    public void GenerateChunk()
    {        
        // Builds one ClientTile per BaseTile, bounded by BaseChunk.Tiles; that array must be no
        // larger than ChunkSize in either dimension, or the store into tiles goes out of range.
        for (int x = 0; x < BaseChunk.Tiles.GetLength(0); x++)
        {
            for (int y = 0; y < BaseChunk.Tiles.GetLength(1); y++)
            {                
                this.tiles[x, y] = new ClientTile(this, BaseChunk.Tiles[x,y]);
            }
        }
    }    

    /// <summary>
    /// Needs GenerateChunk to have filled every tile. Each tile's Derender hides its mesh and
    /// objects and removes the tile from activeTiles, so afterwards no rendered tile holds the
    /// chunk active.
    /// </summary>
    public void DegenerateChunk()
    {
        for (int x = 0; x < BaseChunk.Tiles.GetLength(0); x++)
        {
            for (int y = 0; y < BaseChunk.Tiles.GetLength(1); y++)
            {
                this.tiles[x, y].Derender();
            }
        }
        dtiles.Clear();
    }

    /// <summary>
    /// Runs after GenerateChunk, since each tile looks up its neighbours through ClientWorld and
    /// those lookups can only find tiles that already exist; it also rebuilds the per-column debug
    /// lists.
    /// </summary>
    public void LateGenerateChunk() {
        for (int x = 0; x < BaseChunk.Tiles.GetLength(0); x++)
        {
            dtiles.Add(new DebugTile());
            for (int y = 0; y < BaseChunk.Tiles.GetLength(1); y++)
            {
                this.tiles[x, y].PrecalculateSurroundingTiles();
                dtiles[x].tiles.Add(tiles[x, y]);
            }
        }
    }

    /// <summary>
    /// Chooses a material deterministically: a tile at height 0 gets 4; otherwise a Random seeded
    /// from chunk coordinates, tile location, height and the world name draws 0 to 999, and the
    /// palette odds for the current height are summed until they exceed the draw.
    /// </summary>
    public byte GenerateNewMaterial(ClientTile tile) {
        if (tile.CurrentHeight == 0)
        {
            return 4;
        }
        else {
            // The same chunk, tile position, height and world name always give the same seed, so
            // on a given runtime the same material is chosen again.
            System.Random r = new System.Random(
            BaseChunk.ChunkCoordinates.Y * 10 +                                         // Chunk Y
            BaseChunk.ChunkCoordinates.X * 10 +                                         // Chunk X
            (int)tile.GlobalLocation.y * 10 +                                            // Local Y
            (int)tile.GlobalLocation.x +                                                 // Local X
            (tile.CurrentHeight + BaseWorld.WorldName[0] * BaseWorld.WorldName[BaseWorld.WorldName.Length - 1] * BaseWorld.WorldName.Length)       // Tile height + world seed
            );

            // Example: a draw of 420 with palette odds 300 then 200 gives sums 300 (not above 420)
            // then 500, so index 1 is chosen and 1 plus GlobalMaterialReserve is returned. If the
            // odds add up to no more than the draw, the loop ends and 5 is returned.
            int perc = r.Next(0, 1000);
            int sum = 0;
            for (byte i = 0; i < BaseChunk.MaterialPalette.Length; i++)
            {
                sum += BaseChunk.MaterialPalette[i].GetOdds(tile.CurrentHeight);
                if (sum > perc)
                {
                    return (byte)(i + StaticValues.GlobalMaterialReserve);
                }
            }
            return 5;        
        }
    }

    public bool IsActiveChunk { get => isActiveChunk; private set => isActiveChunk = value; }
    public List<ClientObject> StaticObjects { get => staticObjects;  }
    public List<ClientObject> PassiveObjects { get => passiveObjects; }
    public List<ClientObject> LiveObjects { get => liveObjects;  }
    public List<ClientObject> ItemObjects { get => itemObjects; }
    public List<ClientObject> PlayerObjects { get => playerObjects;  }
    public List<ClientObject> BotObjects { get => botObjects;  }
    public List<ClientObject> DespawningObjects { get => despawningObjects;  }

    /// <summary>
    /// Adds objects to the correct registry within the chunk.
    /// THESE REGISTRIES ARE NOT IN ORDER AND SHOULD REALLY NOT BE USED UNLESS YOU DONT CARE.
    /// </summary>
    /// <param name="obj"></param>
    public void RegisterObject(ClientObject obj) {
        // Starts from the current flag, so static and item objects leave an inactive chunk
        // inactive; every other valid type leads to MakeActive.
        bool isActive = IsActiveChunk;
        switch (obj.ObjectType) {
            case ObjectType.staticObject   :
                StaticObjects.Add(obj);
                break;
            case ObjectType.passiveObject:
                PassiveObjects.Add(obj);
                isActive = true;
                break;
            case ObjectType.liveObject:
                LiveObjects.Add(obj);
                isActive = true;
                break;
            case ObjectType.itemObject:
                ItemObjects.Add(obj);
                break;
            case ObjectType.playerObject:
                PlayerObjects.Add(obj);
                isActive = true;
                break;
            case ObjectType.botObject    :
                BotObjects.Add(obj);
                isActive = true;
                break;
            case ObjectType.despawningObject:
                DespawningObjects.Add(obj);
                isActive = true;
                break;
            default:
                // An object with an unknown type is logged, stored in no list and does not
                // activate the chunk.
                Debug.LogWarning($"{obj.ObjectName} has invalid ObjectType {obj.ObjectType} at registration.");
                break;
        }
        if (isActive) {
            MakeActive();
        }
    }
    /// <summary>
    /// Removes objects from the correct registry within the chunk.
    /// </summary>
    /// <param name="obj"></param>
    public void DeregisterObject(ClientObject obj)
    {
        // ObjectType must still match its value at registration, or the object is looked for in
        // the wrong list; removing an object that is not listed does nothing. The active flag is
        // untouched here and only drops through a later ValidateChunkActivity.
        switch (obj.ObjectType)
        {
            case ObjectType.staticObject:
                StaticObjects.Remove(obj);
                break;
            case ObjectType.passiveObject:
                PassiveObjects.Remove(obj);
                break;
            case ObjectType.liveObject:
                LiveObjects.Remove(obj);
                break;
            case ObjectType.itemObject:
                ItemObjects.Remove(obj);
                break;
            case ObjectType.playerObject:
                PlayerObjects.Remove(obj);
                break;
            case ObjectType.botObject:
                BotObjects.Remove(obj);
                break;
            case ObjectType.despawningObject:
                DespawningObjects.Remove(obj);
                break;
            default:
                Debug.LogWarning($"{obj.ObjectName} has invalid ObjectType {obj.ObjectType} at deregistration.");
                break;
        }
    }


    /// <summary>
    /// If this chunk should have object logic, the AI sends a call to its chunk to activate the chunk logic
    /// </summary>
    public void AddActiveTile(ClientTile _activeTile)
    {
        // Called from ClientTile.Render. Null is ignored; a tile already listed is not added
        // twice, but the flag is still set true.
        if (_activeTile == null)
        {
            return;
        }
        if (!activeTiles.Contains(_activeTile))
        {
            activeTiles.Add(_activeTile);
            MakeActive();
        }
        IsActiveChunk = true;
    }

    /// <summary>
    /// Deregisters a client tile from the active tiles in the chunk
    /// </summary>
    /// <param name="_activeTile"></param>
    public void RemoveActiveTile(ClientTile _activeTile)
    {
        // Called from ClientTile.Derender; the chunk stays flagged active until
        // ValidateChunkActivity runs.
        activeTiles.Remove(_activeTile);
    }

    /// <summary>
    /// Checks if this chunk should activate its object logic by checking if any tiles are active, any living or player-controlled creatures exist or any bot is active.
    /// </summary>
    public void ValidateChunkActivity()
    {
        // Any rendered tile keeps the chunk active. Otherwise a live or player object, or a bot
        // whose IsActive is true, leaves the flag as it is; passive and despawning objects are not
        // checked, so a chunk holding only those goes inactive.
        if (activeTiles.Count > 0)
        {
            IsActiveChunk = true;
            return;
        }
        if (LiveObjects.Count == 0 && PlayerObjects.Count == 0)
        {
            bool foundActiveBot = false;
            foreach (ClientObject bot in BotObjects)
            {
                if (bot.IsActive)
                {
                    foundActiveBot = true;
                    break;
                }
            }
            if (!foundActiveBot)
            {
                IsActiveChunk = false;
            }
        }
    }

    /// <summary>
    /// Makes chunk add itself if its not. Made for simplicity, no need for chunk management per entity.
    /// </summary>
    public void MakeActive() {
        // Returns early while flagged active; once the flag has been cleared, the Contains check
        // keeps a chunk still in ActiveChunks from being listed twice.
        if (IsActiveChunk) {
            return;
        }
        if (!ClientWorld.ActiveChunks.Contains(this)) {
            ClientWorld.ActiveChunks.Add(this);
        }
        IsActiveChunk = true;
    }

    public void MakeInactive() {
    }


    /// <summary>
    /// Executes input parts of logic
    /// </summary>
    public void UpdateInputs() {
        int i;
        // Lists are walked from the end, so an object that removes itself from its list during its
        // call does not cause the next object to be skipped; objects added during the pass wait
        // for the next one. Static and item objects get no input update.
        for (i = PlayerObjects.Count; (i--) > 0;)
        {
            PlayerObjects[i].OnUpdateInputs();
        }
        for (i = BotObjects.Count; (i--) > 0;)
        {
            BotObjects[i].OnUpdateInputs();
        }
        for (i = LiveObjects.Count; (i--) > 0;)
        {
            LiveObjects[i].OnUpdateInputs();
        }
        for (i = PassiveObjects.Count; (i--) > 0;)
        {
            PassiveObjects[i].OnUpdateInputs();
        }
    }

    /// <summary>
    /// Executes physics parts of logic
    /// </summary>
    public void UpdatePhysics() {
        // Covers every object list except the despawning one, items first and static objects last.
        int i;
        for (i = ItemObjects.Count; (i--) > 0;)
        {
            ItemObjects[i].OnUpdatePhysics();
        }
        for (i = PlayerObjects.Count; (i--) > 0;)
        {
            PlayerObjects[i].OnUpdatePhysics();
        }
        for (i = BotObjects.Count; (i--) > 0;)
        {
            BotObjects[i].OnUpdatePhysics();
        }
        for (i = LiveObjects.Count; (i--) > 0;)
        {
            LiveObjects[i].OnUpdatePhysics();
        }
        for (i = PassiveObjects.Count; (i--) > 0;)
        {
            PassiveObjects[i].OnUpdatePhysics();
        }
        for (i = StaticObjects.Count; (i--) > 0;)
        {
            StaticObjects[i].OnUpdatePhysics();
        }        
    }

    /// <summary>
    /// Executes trigger parts of logic
    /// </summary>
    public void UpdateTriggers() {
        #region Collision
        int i;
        // Count is read on each pass, so events queued to this chunk while collisions are being
        // handled are processed in this same pass.
        for (i = 0; i < CollisionEvents.Count; i++) {
            // Candidates are the objects on the origin's tile only. An event that becomes
            // disabled, possibly by its own Collision call, stops at the next object; without
            // HitAll it stops after its first hit. Collision handlers must not change this tile's
            // object list, since a List enumerator throws once its list is modified.
            foreach (ClientObject obj in CollisionEvents[i].Origin.ParentTile.RegisteredObjects) {
                if (CollisionEvents[i].Disabled) {
                    break;
                }
                if (obj.Collide(CollisionEvents[i])) {
                    CollisionEvents[i].Collision(obj);
                    if (!CollisionEvents[i].HitAll) {
                        break;
                    }
                }                
            }
        }
        // Cleared after the loop, so each queued event is tested once; events added by the trigger
        // updates below wait for the next tick.
        CollisionEvents.Clear();
        #endregion
        for (i = ItemObjects.Count; (i--) > 0;)
        {
            ItemObjects[i].OnUpdateTriggers();
        }
        for (i = PlayerObjects.Count; (i--) > 0;)
        {
            PlayerObjects[i].OnUpdateTriggers();
        }
        for (i = BotObjects.Count; (i--) > 0;)
        {
            BotObjects[i].OnUpdateTriggers();
        }
        for (i = LiveObjects.Count; (i--) > 0;)
        {
            LiveObjects[i].OnUpdateTriggers();
        }
        for (i = PassiveObjects.Count; (i--) > 0;)
        {
            PassiveObjects[i].OnUpdateTriggers();
        }
        for (i = StaticObjects.Count; (i--) > 0;)
        {
            StaticObjects[i].OnUpdateTriggers();
        }        
    }


    /// <summary>
    /// Executes ai parts of logic
    /// </summary>
    public void UpdateAI() {
        // Only bot, live and passive objects run AI.
        int i;
        for (i = BotObjects.Count; (i--) > 0;)
        {
            BotObjects[i].OnUpdateAI();
        }
        for (i = LiveObjects.Count; (i--) > 0;)
        {
            LiveObjects[i].OnUpdateAI();
        }
        for (i = PassiveObjects.Count; (i--) > 0;)
        {
            PassiveObjects[i].OnUpdateAI();
        }
    }

    /// <summary>
    /// Executes misc parts of logic
    /// </summary>
    public void UpdateOther() {
        
    }

    /// <summary>
    /// Only objects registered as despawning get OnDespawnUpdate, walked from the end for the same
    /// removal reason as the other passes.
    /// </summary>
    public void UpdateDespawn() { 
        int i;
        for (i = DespawningObjects.Count; (i--) > 0;)
        {
            DespawningObjects[i].OnDespawnUpdate();
        }
    }

    /// <summary>
    /// UpdateTriggers reads Origin.ParentTile.RegisteredObjects for every queued event, so null
    /// events and events whose origin has no parent tile are dropped here.
    /// </summary>
    public void AddCollisionEvent(CollisionEvent collisionEvent) {
        if (collisionEvent == null)
        {
            return;
        }
        if (collisionEvent.Origin.ParentTile == null) {
            return;
        }
        CollisionEvents.Add(collisionEvent);
    }
    #endregion
}
