using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Plays the game's clips by name. The scene gives it every clip in its inspector list.
/// </summary>
public class sMath_AudioManager : MonoBehaviour
{
    public static Dictionary<string, AudioClip> AudioClips = new Dictionary<string, AudioClip>();
    public AudioClip[] clips;
    static AudioSource soundSource;
    static AudioSource voiceSource;
    private void Awake()
    {
        foreach (AudioClip clip in clips)
        {
            AudioClips[clip.name] = clip;
        }
        soundSource = gameObject.AddComponent<AudioSource>();
        voiceSource = gameObject.AddComponent<AudioSource>();
    }
    // Sounds are played one shot, so they may overlap.
    public static void playSoundMusic(string name, float volume)
    {
        soundSource.PlayOneShot(AudioClips[name], volume);
    }
    // A voice line replaces the one playing.
    public static void playVoiceMusic(string name, float volume)
    {
        voiceSource.clip = AudioClips[name];
        voiceSource.volume = volume;
        voiceSource.Play();
    }
}
