/*
 * Asset holding music playback flags and the index of the current clip.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MusicOptionData", menuName = "Option/Music")]
public class MusicOptionData : ScriptableObject
{
    public bool isShuffle;
    public bool isLoop;
    public bool isMute;

    public int currIndexClip;
}
