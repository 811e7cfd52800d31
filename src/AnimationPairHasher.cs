/*
 * Keeps one shared instance, built by the static constructor, that folds the hash codes of a
 * pair's two members into a single int.
 */
using UnityEngine;
using Spine;

internal partial class AnimationPairHasher
{
    internal static AnimationPairHasher Instance;
    static AnimationPairHasher()
    {
        Instance = new AnimationPairHasher();
    }

    int GetPairHash(Spine.AnimationStateData.AnimationPair pair)
    {
        var hash = pair.a1.GetHashCode();
        // Multiplies the first hash by 33 (shift by 5 plus itself) and then XORs the second, so a1
        // hash 2 and a2 hash 3 give 66 ^ 3 = 65.
        return ((hash << 5) + hash) ^ pair.a2.GetHashCode();
    }
}
