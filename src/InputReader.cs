using UnityEngine;
using UnityEngine.UI;

public class InputReader : MonoBehaviour
{
    public InputManager inputManager;
    public int PlayerIndex;

    PlayerInput myInput;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // This takes a fresh copy of the struct every frame. Writes to myInput do not reach the
        // InputManager.
        myInput = inputManager.input_status[PlayerIndex];
        if (myInput.ButtonRepair) { Debug.Log("player pressed repair"); }
    }
}
