/*
 * Plays sound effects by clip name on this object's AudioSource; the static calls go through
 * whichever SoundManager last ran Awake.
 */
using UnityEngine;

/// <summary>
/// Holds the scene's sound effects and plays them by clip name.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour
{
    static SoundManager instance;
    public AudioClip[] soundEffects;

    void Awake()
    {
        instance = this;
    }

    public static void PlaySfx(string name)
    {
        PlaySfx(name, 1f);
    }

    public static void PlaySfx(string name, float volume)
    {
        foreach (AudioClip clip in instance.soundEffects)
        {
            // With duplicate clip names the last match is the one heard; a name that matches no
            // clip plays nothing.
            if (clip.name == name)
            {
                AudioSource source = instance.GetComponent<AudioSource>();
                source.clip = clip;
                source.volume = volume;
                source.Play();
            }
        }
    }

    public static void StopSfx()
    {
        instance.GetComponent<AudioSource>().Stop();
    }
}
