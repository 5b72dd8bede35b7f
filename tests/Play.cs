/*
 * Static helpers that build and drive a game scene for tests. Game exposes the GameManager
 * singleton, Frames advances the engine, and Tile and Step find tiles by coordinates or by moving
 * from a tile. Alone sets up the usual starting point: it creates a GameSession, destroys every
 * object tagged Spawnable except the player, levels the ground around the player and runs two
 * frames before returning.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Shortcuts for driving the example's scene in tests.</summary>
public static class Play
{
    public static GameManager Game => GameManager.instance;

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.RunFrame();
    }

    /// <summary>
    /// Each coordinate is cast to byte, so values outside 0 to 255 wrap instead of failing.
    /// </summary>
    public static ClientTile Tile(int chunkX, int chunkY, int tileX, int tileY) => new LocationData((byte)chunkX, (byte)chunkY, (byte)tileX, (byte)tileY).ClientTile;

    /// <summary>
    /// The direction and distance go to RawLocationData.GetSurroundingTileLocation, and
    /// ClientWorld.GetTile turns the resulting location back into a tile.
    /// </summary>
    public static ClientTile Step(ClientTile from, int direction, short distance = 1) =>
        Game.ClientWorld.GetTile(RawLocationData.GetSurroundingTileLocation(from.TileLocation, direction, distance));

    /// <summary>A session where only the player's creature is left, standing on level ground.</summary>
    public static GameSession Alone(ushort flatRadius = 7)
    {
        GameSession session = new GameSession();
        foreach (GameObject spawned in GameObject.FindGameObjectsWithTag("Spawnable"))
        {
            ClientObject o = spawned.GetComponent<ClientObject>();
            // Tagged objects without a ClientObject component are skipped.
            if (o != null && o != session.Player) o.Destroy();
        }
        Flatten(session.Player.ParentTile, flatRadius);
        Frames(2);
        return session;
    }

    public static void Flatten(ClientTile center, ushort radius, byte height = 200)
    {
        // Every valid tile within the radius gets the same height, so objects on them stand level.
        foreach (ClientTile tile in Game.BaseWorld.GetValidTilesAround(center, radius))
            tile.UpdateTile(height, 5);
    }

    /// <summary>A humanoid of the team on the tile, run by the given tree; by default one with no branches, which does nothing.</summary>
    public static Cobj_HumanoidCreature Enemy(ClientTile tile, byte team = 0, BehaviourTreeSO tree = null)
    {
        Cobj_HumanoidCreature creature = (Cobj_HumanoidCreature)ObjectSpawner.instance.Spawn(ObjectSpawnPoolType.creature, 0, tile, team);
        creature.TakeControl(new AiCreatureController(creature, tree ?? ScriptableObject.CreateInstance<BehaviourTreeSO>()));
        return creature;
    }

    /// <summary>
    /// Each pair is a field name and a value, applied through Fields.Set to a new instance.
    /// </summary>
    public static T Asset<T>(params (string, object)[] values) where T : ScriptableObject => Fields.Set(ScriptableObject.CreateInstance<T>(), values);

    /// <summary>
    /// Tagged objects that lack a T component are filtered out.
    /// </summary>
    public static List<T> Spawned<T>() => GameObject.FindGameObjectsWithTag("Spawnable").Select(g => g.GetComponent<T>()).Where(c => c != null).ToList();

    public static Inventory Inventory(this Cobj_Creature creature) => creature.GetComponent<Inventory>();
}
