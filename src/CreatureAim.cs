/*
 * Keeps a creature's aim as one of twelve directions plus a distance. An input lengthens the aim
 * when it matches the current direction, shortens it when opposite, or otherwise turns one
 * 30-degree step toward the requested side. Every change recomputes the target tile along the aim
 * and moves the sight there; sight and marker are created lazily, only when instantiateSight is
 * set.
 */
using UnityEngine;

/// <summary>
/// Allows the creature to aim.
/// </summary>
public class CreatureAim : MonoBehaviour
{
    [SerializeField] private ClientObject clientObject;
    [SerializeField] private Inventory inventory;
    [SerializeField] private bool instantiateSight = false;

    [SerializeField] private AimSight sightInstance;
    [SerializeField] private AimSight sightPrefab;
    [SerializeField] private GameObject markerInstance;
    [SerializeField] private GameObject markerPrefab;

    public ClientObject ClientObject { get => clientObject; }
    public AimSight SightInstance { get => sightInstance; }
    public GameObject MarkerInstance { get => markerInstance; }
    public bool InstantiateSight { get => instantiateSight; set => instantiateSight = value; }

    [SerializeField] private AimDirection currentAimDirection = AimDirection.LeftUp;
    public AimDirection CurrentAimDirection
    {
        get
        {
            return currentAimDirection;
        }
        // Every direction change also turns the object's renderers through LookAtAim.
        private set
        {
            currentAimDirection = value;
            LookAtAim();
        }
    }

    public MoveDirection CurrentMoveDirection { get => CurrentAimDirection.ToMoveDirection(); }
    [SerializeField] private short aimDistance = 1;
    public float NextUse { get; set; } = 0;
    public short AimDistance { get => aimDistance; }

    private void Awake()
    {
        // The sight is recomputed whenever the object's tile changes.
        clientObject.OnTileChangeEvent.AddListener(OnTileChange);
        AimTarget = ClientObject.ParentTile;
    }

    public void AddInput(Vector2 axis)
    {
        AddInput(axis.VectorToAimDirection());
    }

    public void AddInput(AimDirection direction)
    {
        int newAim = (int)direction;
        if (newAim == (int)CurrentAimDirection)
        {
            AddDistance(1);
            return;
        }
        // Example with current aim 2: input 2 adds distance, input 8 (opposite 2) removes
        // distance, and input 5 gives 3 steps forward against 9 back, so the aim turns +1 to 3.
        newAim -= 6;
        if (newAim < 0)
            newAim += 12;
        if (newAim == (int)CurrentAimDirection)
        {
            AddDistance(-1);
            return;
        }
        newAim += 6;
        if (newAim > 11)
            newAim -= 12;
        int _currentDistance = ((newAim - (int)CurrentAimDirection) + 12) % 12;
        int _targetDistance = ((int)CurrentAimDirection - newAim + 12) % 12;
        if (_currentDistance <= _targetDistance)
            AddDirection(1);
        else
            AddDirection(-1);
    }

    private void AddDirection(int amount)
    {
        // A single wrap covers the ±1 steps AddInput passes.
        amount = Mathf.Clamp(amount, -12, 12);
        amount += (int)CurrentAimDirection;
        if (amount < 0)
            amount += 12;
        if (amount > 11)
            amount -= 12;
        CurrentAimDirection = (AimDirection)amount;

        SetAimSight();
    }

    private void AddDistance(int amount)
    {
        amount += aimDistance;
        // The selected item's distance bounds the range. Zero or below flips the aim to the
        // opposite direction and keeps the absolute value; distance 1 with -1 gives 0, so the aim
        // turns around and the distance becomes 1.
        amount = Mathf.Clamp(amount, -inventory.SelectedDistance(), inventory.SelectedDistance());
        if (amount <= 0)
        {
            amount = Mathf.Abs(amount);
            if ((int)CurrentAimDirection > 5)
                CurrentAimDirection -= 6;
            else
                CurrentAimDirection += 6;
        }
        if (amount == 0)
            amount = 1;

        aimDistance = (short)amount;
        SetAimSight();
    }

    public void OnTileChange()
    {
        SetAimSight();
    }

    private void LookAtAim()
    {
        // Index 0 faces -90 degrees and each step adds 30, so index 3 faces 0.
        ClientObject.SetRotation(-90 + (int)CurrentAimDirection * 30);
    }

    public bool IsBusy()
    {
        // Busy while the sight's next time, in real time since startup, is still ahead.
        if (sightInstance != null && Time.realtimeSinceStartup < sightInstance.NextTime)
            return true;
        return false;
    }

    private void SetAimSight()
    {
        // The target is recomputed even without a sight, so AimTarget stays current for callers.
        CalculateAimTarget();
        if (sightInstance == null)
        {
            if (!instantiateSight)
                return;
            sightInstance = Instantiate(sightPrefab, transform.position, Quaternion.identity);
            sightInstance.Setup();
        }
        InstantiateMarker();
        sightInstance.SetLocation(AimTarget);
    }

    public void InstantiateMarker()
    {
        if (markerInstance == null)
        {
            if (!instantiateSight)
                return;
            markerInstance = Instantiate(markerPrefab, transform);
        }
    }

    private ClientTile aimTarget = null;
    public ClientTile AimTarget
    {
        get
        {
            // Falls back to the object's current tile when no target has been computed.
            if (aimTarget == null)
                AimTarget = ClientObject.ParentTile;
            return aimTarget;
        }
        private set
        {
            aimTarget = value;
        }
    }
    public short TargetDistance { get; private set; }

    private void CalculateAimTarget()
    {
        // Even-index directions halve the distance with a 0.4 bias: 1 gives 0.9 → 1, 2 gives 1.4 →
        // 1, 3 gives 1.9 → 2; odd-index directions use the full distance.
        if ((int)CurrentAimDirection % 2 == 0)
        {
            float distance = AimDistance / 2f + 0.4f;
            TargetDistance = (short)Mathf.RoundToInt(distance);
            AimTarget = GetFurthestValidTileAtAimDirection(TargetDistance);
        }
        else
        {
            TargetDistance = AimDistance;
            AimTarget = GetFurthestValidTileAtAimDirection(TargetDistance);
        }
    }

    public ClientTile GetFurthestValidTileAtAimDirection(short distance)
    {
        return clientObject.ParentTile.TileLocation.GetFurthestValidClientTile(CurrentAimDirection.ToMoveDirection(), distance);
    }

    public void KillMarker()
    {
        // A destroyed Unity object compares equal to null, so a later InstantiateMarker creates a
        // new marker.
        if (MarkerInstance != null)
            Destroy(markerInstance.gameObject);
    }
}
