/*
 * Leaves a trail of fading copies of a sprite while ghosting is on. Update spawns a copy from the
 * "InGameEffect" pool every third frame, and each copy is despawned after about ghostLifeFrames
 * frames. On every frame the listed copies are faded from the newest down to the oldest.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class GhostEffect : MonoBehaviour
{
    #region Variables
    public Transform ghostPrefabs;

    private SpawnPool prefabPool;
    public SpriteRenderer spriteRenderer;
    private bool isGhosting;
    private Transform thisTransform;
    private Color color = new Color(255f, 255f, 255f, 100f);
    private List<SpriteRenderer> listGhosts = new List<SpriteRenderer>();
    private float startAlpha;
    /// <summary>
    /// Frames left until the next ghost. It is reset to 2 after each spawn, so one ghost appears
    /// every third frame.
    /// </summary>
    private int count;
    /// <summary>
    /// Life of each ghost in frames, turned into seconds using the duration of the frame it spawns
    /// on.
    /// </summary>
    private int ghostLifeFrames = 15;
    #endregion

    void Start()
    {
        thisTransform = transform;
        prefabPool = PoolManager.Pools["InGameEffect"];
        startAlpha = color.a;

    }
    public void SetSprSortingOrder(int order)
    {
        spriteRenderer.sortingOrder = order;
    }

    public void RunGhostFx(Color _color)
    {
        isGhosting = true;
        color = _color;
        // The given colour's alpha becomes the base that the fade steps down from.
        startAlpha = color.a;
    }

    public void StopGhostFx()
    {
        // Ghosts already shown keep their current alpha and disappear when their timed despawn
        // runs.
        isGhosting = false;
    }

    void Update()   // use for camera
    {
        // While paused, no ghosts spawn and fades stay as they are.
        if (Time.timeScale == 0)
        {
            return;
        }
        if (isGhosting)
        {
            if (count <= 0)
            {
                AddGhost();
                count = 2;
            }
            else
            {
                count--;
            }

            float alpha = startAlpha;
            // The list cannot be empty here. The first ghosting frame has count at 0 and adds a
            // ghost, and entries are removed only inside AddGhost right before one is added.
            float alphaAmount = startAlpha / listGhosts.Count;

            // Walks from newest to oldest, lowering alpha one step each time. For example, 3
            // ghosts with startAlpha 0.9 get 0.6, 0.3 and 0, so the oldest is invisible.
            for (int i = listGhosts.Count - 1; i >= 0; i--)
            {
                alpha -= alphaAmount;
                color.a = alpha;
                listGhosts[i].color = color;
            }
        }
    }

    // A copy of the body sprite where it stands now, drawn behind it, gone after ghostLifeFrames frames.
    void AddGhost()
    {
        // Drops entries whose instance the pool has already despawned, so a respawned instance is
        // not listed twice.
        listGhosts.RemoveAll(g => !prefabPool.IsSpawned(g.transform));
        Transform ghost = prefabPool.Spawn(ghostPrefabs);
        ghost.position = spriteRenderer.transform.position;
        ghost.rotation = spriteRenderer.transform.rotation;
        ghost.localScale = spriteRenderer.transform.lossyScale;
        SpriteRenderer ghostSprite = ghost.GetComponent<SpriteRenderer>();
        ghostSprite.sprite = spriteRenderer.sprite;
        ghostSprite.sortingOrder = spriteRenderer.sortingOrder - 1;
        listGhosts.Add(ghostSprite);
        // The delay is ghostLifeFrames times this frame's duration, so the life in frames is exact
        // only at a steady frame rate.
        prefabPool.Despawn(ghost, ghostLifeFrames * Time.deltaTime);
    }
}
