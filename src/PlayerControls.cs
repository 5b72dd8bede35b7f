/*
 * Serializable set of button and axis names for one player's input. A configured instance is meant
 * to be copied with the copy constructor and then bound to a joystick. AssignToJoystick rewrites
 * each of the seven names in place by substituting the joystick number for every "$".
 */
using UnityEngine;

[System.Serializable]
public class PlayerControls {
    [SerializeField]
    private string use;
    [SerializeField]
    private string switchArmyManLeft;
    [SerializeField]
    private string switchArmyManRight;
    [Space(20)]
    [SerializeField]
    private string movementAxisX;
    [SerializeField]
    private string movementAxisY;
    [Space(20)]
    [SerializeField]
    private string aimAxisX;
    [SerializeField]
    private string aimAxisY;

    /// <summary>
    /// Copies all seven names; strings are immutable, so later rewriting of this copy leaves the
    /// source unchanged.
    /// </summary>
    public PlayerControls(PlayerControls c) {
        use = c.use;
        switchArmyManLeft = c.switchArmyManLeft;
        switchArmyManRight = c.switchArmyManRight;
        movementAxisX = c.movementAxisX;
        movementAxisY = c.movementAxisY;
        aimAxisX = c.aimAxisX;
        aimAxisY = c.aimAxisY;
    }

    public string Use {
        get { return use; }
    }
    public string SwitchArmyManLeft {
        get { return switchArmyManLeft; }
    }
    public string SwitchArmyManRight {
        get { return switchArmyManRight; }
    }
    public string MovementAxisX {
        get { return movementAxisX; }
    }
    public string MovementAxisY {
        get { return movementAxisY; }
    }
    public string AimAxisX {
        get { return aimAxisX; }
    }
    public string AimAxisY {
        get { return aimAxisY; }
    }

    /// <summary>
    /// Replaces every "$" with the id; e.g. "Joy$Fire" with id 2 becomes "Joy2Fire". After one call
    /// no "$" remains, so a second call changes nothing. Any name left null would make Replace
    /// throw.
    /// </summary>
    public void AssignToJoystick(int joystickId) {
        use = use.Replace("$", string.Format("{0}", joystickId));
        switchArmyManLeft = switchArmyManLeft.Replace("$", string.Format("{0}", joystickId));
        switchArmyManRight = switchArmyManRight.Replace("$", string.Format("{0}", joystickId));
        movementAxisX = movementAxisX.Replace("$", string.Format("{0}", joystickId));
        movementAxisY = movementAxisY.Replace("$", string.Format("{0}", joystickId));
        aimAxisX = aimAxisX.Replace("$", string.Format("{0}", joystickId));
        aimAxisY = aimAxisY.Replace("$", string.Format("{0}", joystickId));
    }
}
