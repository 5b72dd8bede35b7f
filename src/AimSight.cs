/*
 * Glides the object toward a chosen tile at a constant rate and then stops updating. SetLocation
 * restarts the glide from the current position, and LateUpdate advances a timer from 0 to 1, so a
 * glide lasts 1/moveSpeed seconds; moveSpeed 2 gives 0.5 s.
 */
using UnityEngine;

public class AimSight : MonoBehaviour
{
    [SerializeField] private float moveSpeed = 1;

    private float timer = 0;

    private Vector3 startPoint = new Vector3();
    private Vector3 moveAmount = new Vector3();
    private ClientTile currentTile;

    
    public void Setup()
    {
        startPoint = transform.position;
        moveAmount = Vector3.zero;
        enabled = false;
    }
	
    public float NextTime
    { 
        get; 
        private set; 
    }
    public void SetLocation(ClientTile tile)
    {
        if(tile == currentTile)
        {
            return;
        }
        currentTile = tile;
        startPoint = transform.position;
        moveAmount = currentTile.GlobalPosition - startPoint;
        // Repeat calls for the same tile return early above, so NextTime only moves when the
        // target changes.
        NextTime = Time.realtimeSinceStartup + (1f/moveSpeed);
        enabled = true;
        timer = 0;
    }

	private void LateUpdate()
	{
        timer += Time.deltaTime * moveSpeed;
        if(timer >= 1)
        {
            // Clamped to exactly 1 so the object lands on the tile before the component disables
            // itself.
            timer = 1;
            enabled = false;
        }
        transform.position = startPoint + (moveAmount * timer);
    }

	public void Kill()
	{
        Destroy(gameObject);
	}
}
