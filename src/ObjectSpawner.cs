/*
 * Singleton that places ClientObject prefabs into the client world. GenerateWorld first runs the
 * preset group spawns and the preset single spawns. It then visits every chunk except the one
 * holding the first spawn point and runs the spawn tasks from each fill spawner, then from each
 * random spawner. Every path ends in SpawnClientObject, which instantiates the prefab, names it,
 * sets its team, calls its Spawn on a tile and tags it. Awake also replaces each team material
 * with a runtime copy, so changing a team material leaves the asset untouched.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using UnityEngine;

public class ObjectSpawner : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake to run; it stays null before that.
	/// </summary>
	public static ObjectSpawner instance;

	[SerializeField] private List<PresetGroupLocation> presetGroupSpawns = new List<PresetGroupLocation>();
	[SerializeField] private List<PresetSpawnLocation> presetSingleSpawns = new List<PresetSpawnLocation>();
	[SerializeField] private List<SpawnObjectFillSo> fillSpawns = new List<SpawnObjectFillSo>();
	[SerializeField] private List<SpawnObjectRandomSo> randomSpawns = new List<SpawnObjectRandomSo>();
	
	[SerializeField] private List<ObjectSpawnPool> pools = new List<ObjectSpawnPool>();
	[SerializeField] private List<Material> humanTeamMaterials = new List<Material>();

	public List<ObjectSpawnPool> Pools { get => pools; }
	public List<Material> HumanTeamMaterials { get => humanTeamMaterials; }

	private void Awake()
	{
		// Set singeleton instance.
		if (instance == null)
			instance = this;
		else if (instance != this)
			Destroy(gameObject);		// Destroy duplicate copies of script if the instance already exists.
		
		// Instantiate all the Team materials
		for (int i = 0; i < humanTeamMaterials.Count; i++) humanTeamMaterials[i] = Instantiate(humanTeamMaterials[i]);
	}

	public void GenerateWorld()
	{
		// Preset spawns
		foreach (PresetGroupLocation preset in presetGroupSpawns)
			preset.GetTasks().ForEach(x => SpawnClientObject(x));
		
		// Preset single spawns
		foreach (PresetSpawnLocation preset in presetSingleSpawns)
			preset.GetTasks().ForEach(x => SpawnClientObject(x));
		
		// Go over all chunks and fill with objects
		ClientChunk[,] chunks = GameManager.instance.ClientWorld.Chunks;
		// Upper bounds are inclusive, hence the <= in both loops.
		int uBoundX = chunks.GetUpperBound(0);
		int uBoundY = chunks.GetUpperBound(1);
		for (int x = chunks.GetLowerBound(0); x <= uBoundX; x++)
		{
			for (int y = chunks.GetLowerBound(1); y <= uBoundY; y++)
			{
				// The chunk matching SpawnPoints[0]'s chunk is skipped, which needs the world to
				// have at least one spawn point.
				ClientChunk c = chunks[x,y];
				
				// Do not spawn anything in the spawn chunk
				if (c.BaseChunk.ChunkCoordinates.X == c.BaseWorld.SpawnPoints[0].Chunk.X && c.BaseChunk.ChunkCoordinates.Y == c.BaseWorld.SpawnPoints[0].Chunk.Y)
					continue;

				// Within each chunk, every fill spawner runs before any random spawner.
				fillSpawns.ForEach(spawner => spawner.GetSpawns(c).ForEach(task => SpawnClientObject(task)));
				
				randomSpawns.ForEach(spawner => spawner.GetSpawns(c).ForEach(task => SpawnClientObject(task)));	// Generate random spawners too :D
			}
		}
	}
	
	// Pool based spawning
	public ClientObject Spawn(ObjectSpawnPoolType _type, int _id, ClientTile _location, byte teamId = 0)
	{
		// The first pool whose type matches wins, and later pools of the same type are ignored. An
		// _id past that pool's prefab count, or no matching pool at all, returns null.
		foreach (ObjectSpawnPool pool in Pools)
		{
			if (_type == pool.Type)
			{
				if (_id >= pool.Prefabs.Count)
					return null;

				return SpawnClientObject(pool.Prefabs[_id], _location, teamId);
			}
		}

		return null;
	}

	// Task based spawning
	public ClientObject SpawnClientObject(SpawnTask _task, byte teamId = 0) { return SpawnClientObject(_task.Prefab, _task.GetValidLocation, teamId); }

	/// <summary>
	/// The LocationData overload resolves its ClientTile and forwards to the tile overload.
	/// </summary>
	public ClientObject SpawnClientObject(ClientObject _prefab, LocationData _location, byte teamId = 0) { return SpawnClientObject(_prefab, _location.ClientTile, teamId); }
	public ClientObject SpawnClientObject(ClientObject _prefab, ClientTile _tile, byte teamId = 0)
	{
		ClientObject spawned = Instantiate(_prefab);
		// The hash code suffix gives each instance a name distinct from other copies of the same
		// prefab.
		spawned.gameObject.name = _prefab.name + "_" + spawned.GetHashCode();
        // Team is set before Spawn(_tile) is called, so the object's own Spawn runs with the team
        // already assigned.
        spawned.TeamId = teamId;
		spawned.Spawn(_tile);

		spawned.tag = "Spawnable";

		return spawned;
	}

	/// <summary>
	/// Pairs a pool type with a prefab list indexed by id; Prefab(id) indexes directly, without the
	/// bounds check that Spawn makes.
	/// </summary>
	[System.Serializable]
	public class ObjectSpawnPool
	{
		[SerializeField] private ObjectSpawnPoolType type = ObjectSpawnPoolType.none;
		[SerializeField] private List<ClientObject> prefabs = new List<ClientObject>();

		public ObjectSpawnPoolType Type { get => type; }
		public List<ClientObject> Prefabs { get => prefabs; }

		public ClientObject Prefab(int id) => prefabs[id];
	}
}
