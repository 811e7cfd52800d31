/*
 * Analytics backend contract: setup, named events with optional parameters, and app pause changes.
 */
using System.Collections.Generic;

namespace AFramework.Analytics
{
    public interface IAnalytic
    {
        void Init();
        void TrackEvent(string eventName);
        void TrackEvent(string eventName, Dictionary<string, object> parameters);
        void ApplicationOnPause(bool Paused);
    }
}
