/*
 * Holds one menu clip with its volume and pitch; SetSource must be called before Play, which
 * applies volume and pitch to the source on every play.
 */
using UnityEngine;

[System.Serializable]
public class MenuSound {
    public MenuSoundIndex soundIndex;
    public AudioClip clip;
    private AudioSource source;

    [Range(0, 1.0f)] public float volume = 0.7f;
    [Range(0.5f, 1.5f)] public float pitch = 1f;

    public void SetSource(AudioSource _source) {
        source = _source;

        source.clip = clip;
    }

    public void Play() {
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
    }
}
