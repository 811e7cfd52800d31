using System.Collections.Generic;
using UnityEngine;

/// <summary>The shop, IAP shop, casino and offer prefabs.</summary>
public static class Shop
{
    public static IEnumerable<Component> Views()
    {
        yield break;
    }

    public static IEnumerable<Component> Dialogs()
    {
        yield break;
    }
}
