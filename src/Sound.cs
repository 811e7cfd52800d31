/*
 * Binds one SoundData to an AudioSource and plays, pauses or stops it, using DOTween for a
 * fade-out. SetSource must come before any other call, since each of them uses the source.
 */
using DG.Tweening;
using UnityEngine;

public class Sound {
    public SoundData soundData;
    private AudioSource source;

    public Sound(SoundData _data) {
        soundData = _data;
    }

    public void SetSoundData(SoundData _data) {
        soundData = _data;

        source.clip = soundData.clip;
        source.loop = soundData.isLoop;
    }

    public void SetSource(AudioSource _source) {
        source = _source;

        source.clip = soundData.clip;
        source.loop = soundData.isLoop;
    }

    public void StopSmooth() {
        // Fades to zero over 0.4 seconds and then stops; the volume stays at zero until Play sets
        // it again.
        source.DOFade(0, 0.4f).OnComplete(StopForce);
    }

    public void Stop() {
        source.Stop();
    }

    public void Play() {
        // Cancels any running fade so that its completion cannot stop this new playback.
        source.DOKill();
        source.volume = soundData.volume;
        source.pitch = soundData.pitch;
        source.Play();
    }

    public void Pause() {
        source.Pause();
    }

    public void Resume() {
        source.UnPause();
    }

    private void StopForce() {
        source.Stop();
    }
}
