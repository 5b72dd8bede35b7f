/*
 * Reads the keyboard each frame and turns it into events on an InputReceiver. Each configurable
 * direction key maps to one MoveDirection and is sent through SendInput when pressed. The
 * inventory-switch, shoot and drop keys send their own event types. The numeric keypad is handled
 * separately: held keypad keys are summed into a movement vector, which is sent as a pair of ints.
 * Several keys pressed in the same frame each send their own event, in the order the checks
 * appear.
 */
using System.Collections.Generic;
using UnityEngine;

public class MovementInput : MonoBehaviour
{
    /// <summary>
    /// Must be assigned in the inspector, since every event is passed through it.
    /// </summary>
    [SerializeField]
    private InputReceiver inputReceiver;

    [Space(30)]
    [SerializeField] private KeyCode leftUp = KeyCode.E;
    [SerializeField] private KeyCode up = KeyCode.R;
    [SerializeField] private KeyCode rightUp = KeyCode.F;
    [SerializeField] private KeyCode rightDown = KeyCode.C;
    [SerializeField] private KeyCode down = KeyCode.X;
    [SerializeField] private KeyCode leftDown = KeyCode.S;

    [Space(15)]
    [SerializeField] private KeyCode left = KeyCode.W;
    [SerializeField] private KeyCode right = KeyCode.V;

    [Space(30)]
    [SerializeField] private KeyCode diagonalLeftUp = KeyCode.U;
    [SerializeField] private KeyCode diagonalRightUp = KeyCode.I;
    [SerializeField] private KeyCode diagonalRight = KeyCode.K;
    [SerializeField] private KeyCode diagonalRightDown = KeyCode.M;
    [SerializeField] private KeyCode diagonalLeftDown = KeyCode.N;
    [SerializeField] private KeyCode diagonalLeft = KeyCode.H;

    [Space(15)]
    [SerializeField] private KeyCode diagonalUp = KeyCode.Y;
    [SerializeField] private KeyCode diagonalDown = KeyCode.B;

    [Space(15)]
    [SerializeField] private KeyCode shoot = KeyCode.Q;
    [SerializeField] private KeyCode drop = KeyCode.Alpha0;
    [SerializeField] private KeyCode switchLeft = KeyCode.Alpha1;
    [SerializeField] private KeyCode switchRight = KeyCode.Alpha2;

    /// <summary>
    /// Last direction sent through SendInput; the keypad path does not update it.
    /// </summary>
    private MoveDirection prevDirection = MoveDirection.LeftUp;

    void Update()
    {
        //LeftUp
        if (Input.GetKeyDown(leftUp)) {
            // GetKeyDown is true only on the frame the key goes down, so holding a key sends a
            // single event. Each check is independent, so two keys pressed in one frame send two
            // events.
            SendInput(MoveDirection.LeftUp);
        }
        
        //Up
        if (Input.GetKeyDown(up)) {
            SendInput(MoveDirection.Up);
        }
        
        //RightUp
        if (Input.GetKeyDown(rightUp)) {
            SendInput(MoveDirection.RightUp);
        }
        
        //RightDown
        if (Input.GetKeyDown(rightDown)) {
            SendInput(MoveDirection.RightDown);
        }
        
        //Down
        if (Input.GetKeyDown(down)) {
            SendInput(MoveDirection.Down);
        }
        
        //LeftDown
        if (Input.GetKeyDown(leftDown)) {
            SendInput(MoveDirection.LeftDown);
        }
        
        //Left
        if (Input.GetKeyDown(left)) {
            SendInput(MoveDirection.Left);
        }
        
        //Right
        if (Input.GetKeyDown(right)) {
            SendInput(MoveDirection.Right);
        }

        //Diagonal
        if (Input.GetKeyDown(diagonalLeftUp)) {
            SendInput(MoveDirection.DiagonalLeftUp);
        }
        if (Input.GetKeyDown(diagonalRightUp)) {
            SendInput(MoveDirection.DiagonalRightUp);
        }
        if (Input.GetKeyDown(diagonalRight)) {
            SendInput(MoveDirection.DiagonalRight);
        }
        if (Input.GetKeyDown(diagonalRightDown)) {
            SendInput(MoveDirection.DiagonalRightDown);
        }
        if (Input.GetKeyDown(diagonalLeftDown)) {
            SendInput(MoveDirection.DiagonalLeftDown);
        }
        if (Input.GetKeyDown(diagonalLeft)) {
            SendInput(MoveDirection.DiagonalLeft);
        }
        if (Input.GetKeyDown(diagonalUp)) {
            SendInput(MoveDirection.DiagonalUp);
        }
        if (Input.GetKeyDown(diagonalDown)) {
            SendInput(MoveDirection.DiagonalDown);
        }

        //Action
        if (Input.GetKeyDown(switchLeft)) {
            // Switching left and right send -1 and +1 as the inventoryMove value.
            inputReceiver.AddInputEvent(InputEventType.inventoryMove, -1, true);
        }
        if (Input.GetKeyDown(switchRight)) {
            inputReceiver.AddInputEvent(InputEventType.inventoryMove, 1, true);
        }
        if (Input.GetKeyDown(shoot)) {
            // Shoot and drop both pass -1 as their value.
            inputReceiver.AddInputEvent(InputEventType.inventoryUse, -1, true);
        }
        if (Input.GetKeyDown(drop)) {
            inputReceiver.AddInputEvent(InputEventType.drop, -1, true);
        }

        //New method of moving
        Vector2 movement = Vector2.zero;
        // Sums every held keypad key, and diagonal keys add to both axes. For example, holding 8
        // and 6 gives (1, 1), holding 7 and 3 cancels to (0, 0) and sends nothing, and holding 4
        // and 7 gives (-2, 1).
        if (Input.GetKey(KeyCode.Keypad6)) {
            movement.x++;
        }
        if (Input.GetKey(KeyCode.Keypad4)) {
            movement.x--;
        }
        if (Input.GetKey(KeyCode.Keypad8)) {
            movement.y++;
        }
        if (Input.GetKey(KeyCode.Keypad2)) {
            movement.y--;
        }
        if (Input.GetKey(KeyCode.Keypad7)) {
            movement.x--;
            movement.y++;
        }
        if (Input.GetKey(KeyCode.Keypad9)) {
            movement.x++;
            movement.y++;
        }
        if (Input.GetKey(KeyCode.Keypad3)) {
            movement.x++;
            movement.y--;
        }
        if (Input.GetKey(KeyCode.Keypad1)) {
            movement.x--;
            movement.y--;
        }
        if (movement != Vector2.zero) {
            // Sends only on a frame where some keypad key is newly pressed, so holding keys does
            // not repeat the event. Pressing a second key while the first is held sends the
            // combined vector.
            if (Input.GetKeyDown(KeyCode.Keypad6) || Input.GetKeyDown(KeyCode.Keypad4) || Input.GetKeyDown(KeyCode.Keypad8) || Input.GetKeyDown(KeyCode.Keypad2)
                 || Input.GetKeyDown(KeyCode.Keypad7) || Input.GetKeyDown(KeyCode.Keypad9) || Input.GetKeyDown(KeyCode.Keypad3) || Input.GetKeyDown(KeyCode.Keypad1)) {
                // Each axis holds a whole count between -3 and 3, so RoundToInt only converts the
                // type and the values are sent as a list [x, y].
                inputReceiver.AddInputEvent(InputEventType.moveToDirection, new List<int> { Mathf.RoundToInt(movement.x), Mathf.RoundToInt(movement.y) }, true);
            }
        }
    }

    /// <summary>
    /// Public, so other code can send a direction too. It records the direction and passes the
    /// enum's integer value with two true flags.
    /// </summary>
    public void SendInput(MoveDirection direction) {
        prevDirection = direction;
        inputReceiver.AddInputEvent(InputEventType.moveToDirection, (int)direction, true, true);
    }
}
