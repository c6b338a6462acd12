using UnityEngine;

public class Repairable : MonoBehaviour
{
    public bool CanRepair = true;

    private PlayerInformation PlayerInformation;

    [SerializeField]
    private InputManager InputManager;

    // Start is called before the first frame update
    void Start()
    {
        PlayerInformation = gameObject.GetComponent<PlayerInformation>();
    }

    // Update is called once per frame
    void Update()
    {
        // Only sets isRepairable; nothing here clears it, so it stays true after the press.
        if (CanRepair && InputManager.input_status[PlayerInformation.PlayerIndex].ButtonRepair && PlayerInformation.collideWithRepair)
        { 
            PlayerInformation.isRepairable = true;
        }
    }
}
