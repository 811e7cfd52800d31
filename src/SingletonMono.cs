/*
 * Finds and caches the scene's T on the first read of I, and gives null while none exists.
 */
using UnityEngine;

public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T I
    {
        get
        {
            if (instance == null)
                instance = Object.FindObjectOfType<T>();
            return instance;
        }
    }
}
