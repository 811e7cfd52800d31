// Stand-in for the Facebook Unity SDK (Facebook.Unity): Init completes at once, app events are logged.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            Debug.Log("Facebook: initialized");
            onInitComplete?.Invoke();
        }

        /// <summary>
        /// This is only logged here; the Facebook SDK records an app activation event.
        /// </summary>
        public static void ActivateApp() { Debug.Log("Facebook: app activated"); }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string p = parameters == null ? "" : string.Join(", ", parameters.Select(kv => kv.Key + "=" + kv.Value));
            Debug.Log("Facebook: " + logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : "") + " {" + p + "}");
        }
    }
}
