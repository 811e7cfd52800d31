// Stand-in for the Firebase SDK (Firebase, Firebase.Analytics): dependencies resolve as available, events are logged.
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    /// <summary>
    /// Firebase's DependencyStatus also has several Unavailable values. Here Available is the only
    /// value, so the dependency check can never fail.
    /// </summary>
    public enum DependencyStatus { Available }

    public class FirebaseApp
    {
        public static FirebaseApp DefaultInstance { get; } = new FirebaseApp();

        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}

namespace Firebase.Analytics
{
    public class Parameter
    {
        readonly string name, value;
        public Parameter(string name, string value) { this.name = name; this.value = value; }
        public override string ToString() { return name + "=" + value; }
    }

    public static class FirebaseAnalytics
    {
        public const string EventLogin = "login";

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Debug.Log("Firebase: " + name + " {" + string.Join(", ", parameters.Select(p => p.ToString())) + "}");
        }
    }
}
