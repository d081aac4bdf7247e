using UnityEngine;

/// <summary>
/// Plays the game's sounds by name through its AudioSource.
/// </summary>
public class SoundPlayer : MonoBehaviour
{
    public static SoundPlayer Instance;

    public AudioClip[] clips;

    void Awake()
    {
        Instance = this;
    }

    public void Play(string name, float volume)
    {
        foreach (var clip in clips)
        {
            if (clip.name == name)
            {
                GetComponent<AudioSource>().PlayOneShot(clip, volume);
                return;
            }
        }

        Debug.Log("[SOUND]: no clip " + name);
    }
}
