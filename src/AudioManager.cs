/*
 * Each Awake makes the newest AudioManager the static instance. Each Play method hands its clip to
 * the single AudioSource, which must be set first, and PlayOneShot lets the clips overlap.
 */
using UnityEngine;

/// <summary>
/// Scene-wide singleton that plays the game's sounds.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;
    public AudioSource source;
    public AudioClip rotation;
    public AudioClip levelFail;
    public AudioClip levelComplete;

    void Awake()
    {
        instance = this;
    }

    public void PlayRotationSound()
    {
        source.PlayOneShot(rotation);
    }

    public void PlayLevelFail()
    {
        source.PlayOneShot(levelFail);
    }

    public void PlayLevelComplete()
    {
        source.PlayOneShot(levelComplete);
    }
}
