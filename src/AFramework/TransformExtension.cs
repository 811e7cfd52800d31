/*
 * Depth-first search by name: each child is checked, then its whole subtree, before the next
 * sibling; it returns the first match or null.
 */
using UnityEngine;

namespace AFramework
{
    public static class TransformExtension
    {
        public static Transform FindDeepChild(this Transform parent, string name)
        {
            foreach (Transform child in parent)
            {
                if (child.name == name)
                    return child;
                Transform found = child.FindDeepChild(name);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
