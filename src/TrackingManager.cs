/*
 * Singleton that fans analytics out to the Facebook and Firebase back ends: Start creates and
 * initializes both, then each tracking call and application pause is forwarded to them in that
 * order.
 */
using System.Collections.Generic;
using AFramework.Analytics;
public class TrackingManager : SingletonMono<TrackingManager> {
    /// <summary>
    /// Empty until Start runs, so calls made earlier reach no back end.
    /// </summary>
    List<IAnalytic> aAnalytic = new List<IAnalytic>();

    public TrackingManager() {
    }

    private void Start() {
        aAnalytic.Add(new FacebookAnalytics());
		aAnalytic.Add(new FirebaseAnalytics());
        foreach (var item in aAnalytic)
            item.Init();
    }

    public void TrackEvent(string eventName) {

        foreach (var item in aAnalytic)
            item.TrackEvent(eventName);
    }

    public void TrackEvent(string eventName, string Key, string value) {
        // Wraps a single key-value pair into a dictionary for the parameterized overload.
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        parameters[Key] = value;
        TrackEvent(eventName, parameters);
    }

    public void TrackEvent(string eventName, Dictionary<string, object> parameters) {
        foreach (var item in aAnalytic)
            item.TrackEvent(eventName, parameters);
    }

    private void OnApplicationPause(bool pauseStatus) {
        foreach (var item in aAnalytic)
            item.ApplicationOnPause(pauseStatus);
    }

    private void OnApplicationQuit() {
    }
}
