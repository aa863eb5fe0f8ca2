using UnityEngine;

/// <summary>
/// Holds an AudioSource for each Sound, in the order of the enum.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public enum Sound { SILLYLAUGH }

    public AudioSource[] sounds;

    public static SoundManager GetInstance()
    {
        return FindObjectOfType<SoundManager>();
    }

    public void Play(Sound sound)
    {
        sounds[(int)sound].Play();
    }

    public void StopSound(Sound sound)
    {
        sounds[(int)sound].Stop();
    }
}
