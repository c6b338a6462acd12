/*
 * Asset holding one colour per player slot, which the repair stations look up by player index 0 to
 * 3.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayersParameters", menuName = "Assets/Create/ScriptableOBJ", order =1)]
public class PlayersParameters : ScriptableObject
{
    public Color colorPlayerOne;
    public Color colorPlayerTwo;
    public Color colorPlayerThree;
    public Color colorPlayerFour;
}
