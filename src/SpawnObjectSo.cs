using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Subclasses pick a random prefab from ClientObjects, so it must not be empty.
/// </summary>
public abstract class SpawnObjectSo : ScriptableObject
{
	[SerializeField]
	private List<ClientObject> clientObjects = new List<ClientObject>();


	public List<ClientObject> ClientObjects
	{
		get
		{
			return clientObjects;
		}
	}


	/// <summary>
	/// Fetches a list of spawns in which ClientObject is picked randomly from ClientObjects.
	/// </summary>
	public abstract List<SpawnTask> GetSpawns(ClientChunk chunk);
}
