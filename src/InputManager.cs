/*
 * Each frame polls Unity's legacy Input axes and buttons and stores the results per player in
 * input_status, an array of PlayerInput structs that other components read. Input names are a base
 * name plus "_p" and the player number. Even-numbered players use ordinary buttons, while players
 * 1 and 3 get their four face buttons from two axes. ButtonKeydown switches every player between
 * held-state reporting and pressed-this-frame reporting. Start must run before Update so each
 * ButtonStatus array exists, since Update ends by copying the face buttons into it.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    /// <summary>
    /// When true, buttons report only on the frame they go down; when false, they report for as
    /// long as they are held.
    /// </summary>
    public bool ButtonKeydown;

    /// <summary>
    /// Slot i belongs to player i+1, so slot 1 reads inputs such as "Horizontal_p2". Update writes
    /// slots 0 and 2 directly, so the array needs at least three entries.
    /// </summary>
    [SerializeField]
    public PlayerInput[] input_status;

    private void Start()
    {
        Debug.Log("Looking for: " + input_status.Length + " input players.");

        for (int i = 0; i < input_status.Length; i++)
        {
            // Allocated here because Update writes four entries into this array for every slot on
            // every frame.
            input_status[i].ButtonStatus = new bool[4];
        }
    }

    private void Update()
    {
        for (int i = 0; i < input_status.Length; i++)
        {
            int myIndex = i + 1;

            // This loop reads only even-numbered players (2, 4, ...). Players 1 and 3 are read
            // further down from face-button axes.
            if (myIndex % 2 == 0)
            {
                if (ButtonKeydown)
                {
                    // In this branch each button is true only on the frame it goes down. The axes
                    // are still read continuously.
                    input_status[i].HorizontalAxis = Input.GetAxis("Horizontal_p" + myIndex);
                    input_status[i].VerticalAxis = Input.GetAxis("Vertical_p" + myIndex);
                    input_status[i].ButtonRepair = Input.GetButtonDown("Bumper_p" + myIndex);
                    input_status[i].ButtonA = Input.GetButtonDown("Fire1_p" + myIndex);
                    input_status[i].ButtonB = Input.GetButtonDown("Fire2_p" + myIndex);
                    input_status[i].ButtonX = Input.GetButtonDown("Fire3_p" + myIndex);
                    input_status[i].ButtonY = Input.GetButtonDown("Jump_p" + myIndex);
                }
                else
                {
                    input_status[i].HorizontalAxis = Input.GetAxis("Horizontal_p" + myIndex);
                    input_status[i].VerticalAxis = Input.GetAxis("Vertical_p" + myIndex);
                    input_status[i].ButtonRepair = Input.GetButton("Bumper_p" + myIndex);
                    input_status[i].ButtonA = Input.GetButton("Fire1_p" + myIndex);
                    input_status[i].ButtonB = Input.GetButton("Fire2_p" + myIndex);
                    input_status[i].ButtonX = Input.GetButton("Fire3_p" + myIndex);
                    input_status[i].ButtonY = Input.GetButton("Jump_p" + myIndex);
                }
            }
        }

        // Player 3 (slot 2) takes its face buttons from two axes. On Fire1, negative is A and
        // positive is Y. On Fire2, negative is X and positive is B.
        int PlayerOrder = 3;
        input_status[PlayerOrder - 1].HorizontalAxis = Input.GetAxis("Horizontal_p" + PlayerOrder);
        input_status[PlayerOrder - 1].VerticalAxis = Input.GetAxis("Vertical_p" + PlayerOrder);

        if (!ButtonKeydown)
        {
            input_status[PlayerOrder - 1].ButtonRepair = Input.GetButton("Bumper_p" + PlayerOrder);
            // Hold mode counts a button while its smoothed axis is past half travel. For example,
            // Fire1 at -0.7 sets A, and at 0.3 it sets neither. X uses <= so exactly -0.5 counts
            // for X, while exactly -0.5 does not count for A.
            input_status[PlayerOrder - 1].ButtonA = Input.GetAxis("Fire1_p" + PlayerOrder) < -0.5f;
            input_status[PlayerOrder - 1].ButtonB = Input.GetAxis("Fire2_p" + PlayerOrder) > 0.5f;
            input_status[PlayerOrder - 1].ButtonX = Input.GetAxis("Fire2_p" + PlayerOrder) <= -0.5f;
            input_status[PlayerOrder - 1].ButtonY = Input.GetAxis("Fire1_p" + PlayerOrder) > 0.5f;
        }
        else
        {
            input_status[PlayerOrder - 1].ButtonRepair = Input.GetButtonDown("Bumper_p" + PlayerOrder);

            // GetAxisRaw has no smoothing, so a release reads zero at once, and the zero checks
            // below can clear the edge flags.
            float AxisButtonAY = Input.GetAxisRaw("Fire1_p" + PlayerOrder);
            float AxisButtonBX = Input.GetAxisRaw("Fire2_p" + PlayerOrder);

            // Press-mode edge detection works like this: the first nonzero frame sets Y or A by
            // sign and raises the flag, and later nonzero frames clear both. For example, raw
            // values 0, 1, 1, 0 give Y as false, true, false, false.
            if (AxisButtonAY != 0)
            {
                if (!input_status[PlayerOrder - 1].AxisButtonAYStatus)
                {
                    if (AxisButtonAY > 0) { input_status[PlayerOrder - 1].ButtonY = true; }
                    else { input_status[PlayerOrder - 1].ButtonA = true; }
                    input_status[PlayerOrder - 1].AxisButtonAYStatus = true;
                }
                else
                {
                    input_status[PlayerOrder - 1].ButtonY = false;
                    input_status[PlayerOrder - 1].ButtonA = false;
                }
            }
            // The flag and both buttons reset only at exactly zero. Swinging from one sign to the
            // other without passing zero fires nothing new.
            if (AxisButtonAY == 0) { input_status[PlayerOrder - 1].AxisButtonAYStatus = false; input_status[PlayerOrder - 1].ButtonY = false; input_status[PlayerOrder - 1].ButtonA = false; }

            // Fire2 uses the same edge scheme: a positive value fires B and a negative value fires
            // X.
            if (AxisButtonBX != 0)
            {
                if (!input_status[PlayerOrder - 1].AxisButtonBXStatus)
                {
                    if (AxisButtonBX > 0) { input_status[PlayerOrder - 1].ButtonB = true; }
                    else { input_status[PlayerOrder - 1].ButtonX = true; }
                    input_status[PlayerOrder - 1].AxisButtonBXStatus = true;
                }
                else
                {
                    input_status[PlayerOrder - 1].ButtonB = false;
                    input_status[PlayerOrder - 1].ButtonX = false;
                }
            }
            if (AxisButtonBX == 0) { input_status[PlayerOrder - 1].AxisButtonBXStatus = false; input_status[PlayerOrder - 1].ButtonB = false; input_status[PlayerOrder - 1].ButtonX = false; }
        }


        // Player 1 (slot 0) repeats player 3's axis mapping with its own "_p1" inputs and its own
        // flags.
        PlayerOrder = 1;
        input_status[PlayerOrder - 1].HorizontalAxis = Input.GetAxis("Horizontal_p" + PlayerOrder);
        input_status[PlayerOrder - 1].VerticalAxis = Input.GetAxis("Vertical_p" + PlayerOrder);

        if (!ButtonKeydown)
        {
            input_status[PlayerOrder - 1].ButtonRepair = Input.GetButton("Bumper_p" + PlayerOrder);
            input_status[PlayerOrder - 1].ButtonA = Input.GetAxis("Fire1_p" + PlayerOrder) < -0.5f;
            input_status[PlayerOrder - 1].ButtonB = Input.GetAxis("Fire2_p" + PlayerOrder) > 0.5f;
            input_status[PlayerOrder - 1].ButtonX = Input.GetAxis("Fire2_p" + PlayerOrder) <= -0.5f;
            input_status[PlayerOrder - 1].ButtonY = Input.GetAxis("Fire1_p" + PlayerOrder) > 0.5f;
        }
        else
        {
            input_status[PlayerOrder - 1].ButtonRepair = Input.GetButtonDown("Bumper_p" + PlayerOrder);

            float AxisButtonAY = Input.GetAxisRaw("Fire1_p" + PlayerOrder);
            float AxisButtonBX = Input.GetAxisRaw("Fire2_p" + PlayerOrder);

            if (AxisButtonAY != 0)
            {
                if (!input_status[PlayerOrder - 1].AxisButtonAYStatus)
                {
                    if (AxisButtonAY > 0) { input_status[PlayerOrder - 1].ButtonY = true; }
                    else { input_status[PlayerOrder - 1].ButtonA = true; }
                    input_status[PlayerOrder - 1].AxisButtonAYStatus = true;
                }
                else
                {
                    input_status[PlayerOrder - 1].ButtonY = false;
                    input_status[PlayerOrder - 1].ButtonA = false;
                }
            }
            if (AxisButtonAY == 0) { input_status[PlayerOrder - 1].AxisButtonAYStatus = false; input_status[PlayerOrder - 1].ButtonY = false; input_status[PlayerOrder - 1].ButtonA = false; }

            if (AxisButtonBX != 0)
            {
                if (!input_status[PlayerOrder - 1].AxisButtonBXStatus)
                {
                    if (AxisButtonBX > 0) { input_status[PlayerOrder - 1].ButtonB = true; }
                    else { input_status[PlayerOrder - 1].ButtonX = true; }
                    input_status[PlayerOrder - 1].AxisButtonBXStatus = true;
                }
                else
                {
                    input_status[PlayerOrder - 1].ButtonB = false;
                    input_status[PlayerOrder - 1].ButtonX = false;
                }
            }
            if (AxisButtonBX == 0) { input_status[PlayerOrder - 1].AxisButtonBXStatus = false; input_status[PlayerOrder - 1].ButtonB = false; input_status[PlayerOrder - 1].ButtonX = false; }
        }

        //Button Logging array
        for (int i = 0; i < input_status.Length; i++)
        {
            // The order is A, B, Y, X. The copy runs after every slot has been written this frame,
            // so it matches those values.
            input_status[i].ButtonStatus[0] = input_status[i].ButtonA;
            input_status[i].ButtonStatus[1] = input_status[i].ButtonB;
            input_status[i].ButtonStatus[2] = input_status[i].ButtonY;
            input_status[i].ButtonStatus[3] = input_status[i].ButtonX;
        }
    }
}

/// <summary>
/// PlayerInput is a value type, so reading an element of input_status yields a copy. Changes must
/// be written through the array, as Update does, although copies still share one ButtonStatus
/// array.
/// </summary>
[System.Serializable]
public struct PlayerInput
{
    public float HorizontalAxis;
    public float VerticalAxis;
    public bool ButtonA;
    public bool ButtonB;
    public bool ButtonX;
    public bool ButtonY;
    public bool ButtonRepair;
    /// <summary>
    /// Stays null until InputManager.Start allocates four entries.
    /// </summary>
    public bool[] ButtonStatus;
    /// <summary>
    /// True while the Fire1 axis has stayed nonzero since its press fired. It is cleared once the
    /// raw axis returns to zero.
    /// </summary>
    public bool AxisButtonAYStatus;
    public bool AxisButtonBXStatus;
}
