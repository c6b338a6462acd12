/*
 * On start, takes the player index from the sibling Movement component and picks that player's
 * color from the parameters asset. If a material is assigned, it writes the color to the
 * material's _BaseColor property.
 */
using UnityEngine;

public class PlayerInformation : MonoBehaviour
{
    [SerializeField]
    private PlayersParameters dataObj;
    private Movement movementScript;

    public int playerIndex = 0;
    public int PlayerIndex { get { return playerIndex; } }

    [HideInInspector]
    public bool isMovable;
    [HideInInspector]
    public bool isRepairable;
    [HideInInspector]
    public bool collideWithRepair;

    //Animation animation
    [HideInInspector]
    public bool TriggerRepairAnim = false;

    [HideInInspector]
    public Color Color;
    [SerializeField]
    private Material myMat;

    /// <summary>
    /// Indexes 0 to 3 map to the four colors. Any other index leaves Color at its default of zero
    /// for all channels.
    /// </summary>
    private void SetPlayerColor(int index)
    {
        switch (index)
        {
            case 0:
                Color = dataObj.colorPlayerOne;
                break;

            case 1:
                Color = dataObj.colorPlayerTwo;
                break;

            case 2:
                Color = dataObj.colorPlayerThree;
                break;

            case 3:
                Color = dataObj.colorPlayerFour;
                break;

        }

    }

    private void Start()
    {
        movementScript = gameObject.GetComponent<Movement>();
        // Movement's index replaces any inspector value, so a Movement component must be on the
        // same object.
        playerIndex = movementScript.PlayerIndex;

        SetPlayerColor(playerIndex);

        if (myMat)
        {
            myMat.SetColor("_BaseColor", Color);
        }
    }
}
