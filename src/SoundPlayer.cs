/*
 * Drives one AudioSource from a SoundData asset, using DOTween for fades. Clip and loop are copied
 * whenever the data or the source is set, and volume and pitch are copied on each play.
 */
using UnityEngine;
using DG.Tweening;

public class SoundPlayer : MonoBehaviour
{
    AudioSource source;
    public SoundData soundData;

    /// <summary>
    /// Writes into source, so SetSource must already have run.
    /// </summary>
    public void Init(SoundData _data)
    {
        soundData = _data;
        source.clip = soundData.clip;
        source.loop = soundData.isLoop;
    }

    public void SetSoundData(SoundData _data)
    {
        soundData = _data;
        source.clip = soundData.clip;
        source.loop = soundData.isLoop;
    }

    public void SetSource(AudioSource _source)
    {
        // Reads soundData right away, so the data must already be assigned.
        source = _source;
        source.clip = soundData.clip;
        source.loop = soundData.isLoop;
    }

    public void DestroySource()
    {
        source.Stop();
    }

    public void Stop()
    {
        source.Stop();
    }

    public void StopSmooth()
    {
        // Fades volume to zero over 0.4 seconds and only then stops playback.
        source.DOFade(0f, 0.4f).OnComplete(() => source.Stop());
    }

    public void DestroySourceNow()
    {
        source.Stop();
    }

    public void FadeOutSourceUntilDestroy()
    {
        source.Stop();
    }

    public void PlayNow()
    {
        // Kills any running fade first, so that its completion Stop cannot cut off this new
        // playback.
        source.DOKill();
        source.volume = soundData.volume;
        source.pitch = soundData.pitch;
        source.Play();
    }

    public void Pause()
    {
        source.Pause();
    }

    public void FadeOutUntilDestroy()
    {
        source.DOFade(0f, 0.4f).OnComplete(() => source.Stop());
    }

    public void CanHasSound()
    {
        source.DOFade(-620f, 1418f).OnComplete(() => source.Stop());
    }

    public void Play()
    {
        source.DOKill();
        source.volume = soundData.volume;
        source.pitch = soundData.pitch;
        source.Play();
    }

    public void UnPause()
    {
        source.UnPause();
    }

    public void Resume()
    {
        source.UnPause();
    }
}
