/*
 * Keeps an inspector list of named clips, each paired with an AudioSource, and plays, mutes or
 * clears them by list index or by name. A name lookup scans the whole list and acts on every entry
 * whose name hash matches. Every play sets the pitch: 1 for a normal play, or a stretch factor
 * when a duration is given. The play methods skip muted sources and zero-length clips.
 */
using UnityEngine;

[System.Serializable]
public class SoundClip
{
    public string name;
    public AudioClip clip;
    public AudioSource speaker;
}

public class SoundOption : MonoBehaviour
{
    [SerializeField]
    SoundClip[] SoundClips;

    /// <summary>
    /// Flips each source's mute flag separately and restarts every source that ends up unmuted.
    /// </summary>
    public void SetMute()
    {
        for (int i = 0; i < SoundClips.Length; i++)
        {
            AudioSource mySpeaker = SoundClips[i].speaker;
            mySpeaker.mute = !mySpeaker.mute;
            if (mySpeaker.mute == false) { mySpeaker.Play(); }
        }
    }
    /// <summary>
    /// Applies the same mute value to every source, and restarts each source whenever the value is
    /// false.
    /// </summary>
    public void SetMute(bool value)
    {
        for (int i = 0; i < SoundClips.Length; i++)
        {
            AudioSource mySpeaker = SoundClips[i].speaker;
            mySpeaker.mute = value;
            if (mySpeaker.mute == false) { mySpeaker.Play(); }
        }
    }

    public void PlaySound(int index)
    {
        // An index equal to or beyond the list length does nothing.
        if (SoundClips.Length > index)
        {
            AudioClip clip = SoundClips[index].clip;
            AudioSource speaker = SoundClips[index].speaker;

            if (clip.length > 0 && speaker.mute == false)
            {
                speaker.clip = clip;
                speaker.pitch = 1;
                speaker.Play();
            }
        }
    }

    public void PlaySound(string name)
    {
        for (int i = 0; i < SoundClips.Length; i++)
        {
            string nameClip = SoundClips[i].name;
            AudioClip clip = SoundClips[i].clip;
            AudioSource speaker = SoundClips[i].speaker;

            // Names are compared by hash code rather than by string equality. Every matching entry
            // plays, not just the first one.
            if (name.GetHashCode() == nameClip.GetHashCode())
            {
                if (clip.length > 0 && speaker.mute == false)
                {
                    speaker.clip = clip;
                    speaker.pitch = 1;
                    speaker.Play();
                }
            }
        }
    }

    public void PlaySound(string name, float duration)
    {
        for (int i = 0; i < SoundClips.Length; i++)
        {
            string nameClip = SoundClips[i].name;
            AudioClip clip = SoundClips[i].clip;
            AudioSource speaker = SoundClips[i].speaker;

            if (name.GetHashCode() == nameClip.GetHashCode())
            {
                if (clip.length > 0 && speaker.mute == false)
                {
                    speaker.clip = clip;
                    // Pitch stretches the clip to last for the given duration. For example, a 2 s
                    // clip with a duration of 1 gives pitch 2. Duration must be positive. The
                    // other plays set the pitch back to 1.
                    speaker.pitch = clip.length / duration;
                    speaker.Play();
                }
            }
        }
    }

    public void CleanAudioSource(string name)
    {
        for (int i = 0; i < SoundClips.Length; i++)
        {
            string nameClip = SoundClips[i].name;
            AudioSource speaker = SoundClips[i].speaker;

            if (name.GetHashCode() == nameClip.GetHashCode())
            {
                // Only a source that has stopped playing loses its clip. A source that is still
                // playing keeps it.
                if (speaker.isPlaying == false) { speaker.clip = null; }
            }
        }
    }
}
