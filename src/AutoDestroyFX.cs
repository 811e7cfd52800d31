/*
 * Returns each spawned instance to its pool lifeTime seconds after spawning.
 */
using UnityEngine;
using PathologicalGames;

public class AutoDestroyFX : MonoBehaviour
{

	public float lifeTime = 1.0f;

	void OnSpawned(SpawnPool pool)
	{
		pool.Despawn(transform, lifeTime);
	}

}
