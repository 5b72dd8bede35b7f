/*
 * Spawn request that pairs a prefab with a raw location. GetValidLocation returns the validated
 * form of that location.
 */
using UnityEngine;

public class SpawnTask
{
	public SpawnTask(ClientObject _prefab, RawLocationData _location)
	{
		Prefab = _prefab;
		Location = _location;
	}

	public ClientObject Prefab { get; set; }
	public RawLocationData Location { get; set; }
	public LocationData GetValidLocation
	{
		get
		{
			return Location.GetValidatedLocation();
		}
	}
}
