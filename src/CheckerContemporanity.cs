using UnityEngine;

/// <summary>
/// Shared checker for the two-player repair: it marks the pair as ready once both partners are
/// assigned and repairable.
/// </summary>
public class CheckerContemporanity : MonoBehaviour
{
    public GameObject playerOne;
    public GameObject playerTwo;

    public bool arePressed;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (playerOne != null &&
            playerTwo != null
            && playerOne.GetComponent<PlayerInformation>().isRepairable &&
            playerTwo.GetComponent<PlayerInformation>().isRepairable)
        {
            // Nothing here clears the flag, so callers must reset arePressed and the player slots
            // themselves.
            arePressed = true;
        }
    }
}
