using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game settings: local players, army sizes and each local player's control profile.
/// </summary>
public class Settings : MonoBehaviour
{
    public static Settings instance;

    [SerializeField] private int localPlayerCount = 1;
    [Tooltip("Creatures per army.")]
    [SerializeField] private List<int> playerArmy = new List<int> { 3 };
    [Tooltip("Input names; a \"$\" is replaced by the player's joystick number.")]
    [SerializeField] private PlayerControls controlTemplate;

    private List<PlayerControls> controlProfiles = new List<PlayerControls>();

    public int LocalPlayerCount { get => localPlayerCount; }
    public List<int> PlayerArmy { get => playerArmy; }
    public List<PlayerControls> ControlProfiles { get => controlProfiles; }

    /// <summary>
    /// Player N gets a copy of the template for joystick N + 1.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        controlProfiles = new List<PlayerControls>();
        for (int i = 0; i < localPlayerCount; i++)
        {
            PlayerControls controls = new PlayerControls(controlTemplate);
            controls.AssignToJoystick(i + 1);
            controlProfiles.Add(controls);
        }
    }
}
