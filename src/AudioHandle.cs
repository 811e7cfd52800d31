/*
 * Gives a game object its own set of sounds, each with an AudioSource on a new game object, and
 * plays, stops, pauses or resumes them by SoundIndex. InitAudio must run first: it reads the sound
 * setting from DataManager once and builds the list. LoadAudio later swaps new clip data into
 * those same sources. When sound is off at init, the list is never built and every method returns
 * at once.
 */
using UnityEngine;

public class AudioHandle : MonoBehaviour {
    private Sound[] _sounds;
    private bool _isSoundOff;

    /// <summary>
    /// Pauses every sound, not just the one matching _index, which is ignored.
    /// </summary>
    public void PauseSound(SoundIndex _index) {
        if (_isSoundOff)
            return;

        for (int length = _sounds.Length, index = 0; index < length; index++) {
            _sounds[index].Pause();
        }
    }

    /// <summary>
    /// Use in Init Game
    /// </summary>

    public void InitAudio(SoundData[] _soundList) {
        // Read only here, so changing the setting after init has no effect on this handle.
        _isSoundOff = !SingletonMono<DataManager>.I.isSoundOn;

        if (_isSoundOff)
            return;

        int length = _soundList.Length;
        _sounds = new Sound[length];

        for (int index = 0; index < length; index++) {
            _sounds[index] = new Sound(_soundList[index]);

            // Each source gets its own object, named from this object's name plus the position,
            // e.g. "Enemy_sound_2" for the third entry.
            GameObject soundObject = new GameObject(gameObject.name + "_sound_" + index);
            _sounds[index].SetSource(soundObject.AddComponent<AudioSource>());
        }
    }

    /// <summary>
    /// Use in chapter to avoid create more object
    /// </summary>
    /// <param name="_soundList"></param>
    public void LoadAudio(SoundData[] _soundList) {
        if (_isSoundOff)
            return;

        // Loops over the new list, so it must have no more entries than InitAudio built. Extra
        // entries throw IndexOutOfRangeException, while fewer leave the last sources with their
        // old data.
        for (int length = _soundList.Length, index = 0; index < length; index++) {
            _sounds[index].SetSoundData(_soundList[index]);
        }
    }

    public void PlaySound(SoundIndex _index) {
        if (_isSoundOff)
            return;

        for (int length = _sounds.Length, index = 0; index < length; index++) {
            // Only the first sound with a matching index plays; later duplicates are never
            // reached.
            if (_sounds[index].soundData.soundIndex == _index) {
                _sounds[index].Play();
                return;
            }
        }
    }

    public void StopSoundSmooth(SoundIndex _index) {
        if (_isSoundOff)
            return;

        for (int length = _sounds.Length, index = 0; index < length; index++) {
            if (_sounds[index].soundData.soundIndex == _index) {
                _sounds[index].StopSmooth();
                return;
            }
        }
    }

    public void ResumeSound(SoundIndex _index) {
        if (_isSoundOff)
            return;

        // Like PauseSound, this resumes all sounds regardless of _index.
        for (int length = _sounds.Length, index = 0; index < length; index++) {
            _sounds[index].Resume();
        }
    }

    public void StopSound(SoundIndex _index) {
        if (_isSoundOff)
            return;

        for (int length = _sounds.Length, index = 0; index < length; index++) {
            if (_sounds[index].soundData.soundIndex == _index) {
                _sounds[index].Stop();
                return;
            }
        }
    }
}
