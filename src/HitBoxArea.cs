/*
 * Stores the nearest BaseCharacter up this object's hierarchy, found once in Awake.
 */
using UnityEngine;

public class HitboxArea : MonoBehaviour
{
    [HideInInspector]
    public BaseCharacter parent;

    void Awake()
    {
        parent = GetComponentInParent<BaseCharacter>();
    }
}
