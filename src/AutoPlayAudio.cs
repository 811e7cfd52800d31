using UnityEngine;
using PathologicalGames;

/// <summary>
/// Auto despawn audio after spawned.  Example usage = Foot step audio.
/// </summary>
[RequireComponent (typeof(AudioSource))]
public class AutoPlayAudio : MonoBehaviour
{
    public AudioSource source;
    public float lifeTime;

    void OnSpawned(SpawnPool pool)
    {
        // When muted, nothing plays, but the despawn below is still scheduled.
        if (!SingletonMono<InGameManager>.I.isMute)
        {
            source.Play();
        }

        // Waits for the longer of lifeTime and the clip, e.g. lifeTime 0.5 with a 2 s clip waits 2
        // s.
        if(lifeTime < source.clip.length)
        {
            pool.Despawn(transform, source.clip.length);
        }
        else
        {
            pool.Despawn(transform, lifeTime);
        }
    }

}
