/*
 * Plays menu sounds and one music track at a time, each from its own AudioSource added in Awake.
 * The DataManager sound and music switches gate both.
 */
using UnityEngine;

// sounds and musics are indexed by MenuSoundIndex and MusicIndex.
public class AudioManager : SingletonMono<AudioManager>
{
    public MenuSound[] sounds;
    public Music[] musics;
    private Music currentMusic;

    private void Awake()
    {
        foreach (MenuSound sound in sounds)
            sound.SetSource(gameObject.AddComponent<AudioSource>());
        foreach (Music music in musics)
            music.SetSource(gameObject.AddComponent<AudioSource>());
    }

    public void PlaySound(MenuSoundIndex index)
    {
        if (SingletonMono<DataManager>.I.isSoundOn)
            sounds[(int)index].Play();
    }

    public void PlayMusic(MusicIndex index)
    {
        if (!SingletonMono<DataManager>.I.isMusicOn)
            return;
        // Stopping the previous track first means only one track plays at a time.
        StopMusic();
        // The enum value is used directly as the array position.
        currentMusic = musics[(int)index];
        currentMusic.Play();
    }

    public void StopMusic()
    {
        if (currentMusic != null)
            currentMusic.Stop();
        currentMusic = null;
    }
}
