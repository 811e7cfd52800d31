// Stand-in for MoreMountains NiceVibrations: no device to vibrate here, the haptic is logged.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { LightImpact }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type) { Debug.Log("Vibration: " + type); }
    }
}
