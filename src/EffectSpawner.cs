/*
 * Instantiates a TriggerEffect prefab on demand and places it in one of two ways. It is either at
 * spawnPoint, optionally parented with zero local offset, or at the fixed spawnLocation and
 * spawnAngles. It is then played and tagged Spawnable.
 */
using UnityEngine;

public class EffectSpawner : MonoBehaviour
{
	[SerializeField]
	public TriggerEffect prefab;
	[SerializeField]
	public bool parent = false;
	[SerializeField]
	public Transform spawnPoint;

	// For if there is no spawnpoint
	[SerializeField]
	public Vector3 spawnLocation = Vector3.zero, spawnAngles = Vector3.zero;

	public void Spawn() {
		// With no prefab assigned, Spawn does nothing.
		if (prefab == null)
			return;
		TriggerEffect g = Instantiate(prefab);
		if(spawnPoint != null) {
			if(parent) {
				g.transform.parent = spawnPoint;
				g.transform.localPosition = Vector3.zero;
				g.transform.localEulerAngles = Vector3.zero;
			} else {
				g.transform.position = spawnPoint.position;
				g.transform.eulerAngles = spawnPoint.eulerAngles;
			}
		} else {
			g.transform.position = spawnLocation;
			g.transform.eulerAngles = spawnAngles;
		}
		
		g.Play();

		g.gameObject.tag = "Spawnable";
	}
}
