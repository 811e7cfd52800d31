using System;
using System.IO;
using AFramework;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, in a fresh world with its own PlayerPrefs file.</summary>
public static class Game
{
    public static string PrefsFile;

    /// <summary>A first start (no save), or a start over the prefs file of the last one.</summary>
    public static void Start(bool keepSave = false)
    {
        if (!keepSave)
        {
            PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", PrefsFile);
        }
        Reset<AdsIronSource>();
        Reset<NoelGiftManager>();
        Reset<SaveGameManager>();
        Scenes.Boot();
        Host.Wait(2f);
        // Firebase's dependency check ends on a background thread, as on a device: wait for it.
        var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
        var analytics = (System.Collections.IEnumerable)typeof(TrackingManager).GetField("aAnalytic", flags).GetValue(SingletonMono<TrackingManager>.I);
        var firebase = System.Linq.Enumerable.First(System.Linq.Enumerable.OfType<AFramework.Analytics.FirebaseAnalytics>(analytics));
        System.Threading.SpinWait.SpinUntil(() => firebase.GetType().GetField("app", flags).GetValue(firebase) != null, 5000);
    }

    static void Reset<T>() where T : class, new() =>
        typeof(Singleton<T>).GetField("instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);

    public static DataManager Data => SingletonMono<DataManager>.I;
    public static GameSaveData Save => Data.saveData;

    /// <summary>Taps a handler as the user does, then lets the frames run.</summary>
    public static void Tap(string method, object arg = null, float wait = 0.5f)
    {
        Host.Tap(method, arg?.ToString());
        Host.Wait(wait);
    }

    public static string Screen => Host.Screen();
}
