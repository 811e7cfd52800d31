/*
 * Sends analytics events to Firebase once its dependencies are verified. Init starts an
 * asynchronous dependency check, and only a result of Available stores the default app and logs a
 * login event; until then, tracking and pause calls return without effect.
 */
using System.Collections.Generic;
using UnityEngine;
using Firebase;
using Firebase.Analytics;
namespace AFramework.Analytics {
	public class FirebaseAnalytics : IAnalytic {
		FirebaseApp app;
		public void TrackEvent(string eventName){
			if(app == null) return;
			Firebase.Analytics.FirebaseAnalytics.LogEvent (eventName);
		}

		public void Init(){
			// The app field stays null until this continuation runs, so events tracked earlier are
			// dropped.
			FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
				var dependencyStatus = task.Result;
				if (dependencyStatus != DependencyStatus.Available) {
					Debug.LogError (string.Format (
							"Could not resolve all Firebase dependencies: {0}",
							dependencyStatus));
				} else {
					app = FirebaseApp.DefaultInstance;
					Firebase.Analytics.FirebaseAnalytics.LogEvent(Firebase.Analytics.FirebaseAnalytics.EventLogin);
				}
			});
		}

		public void ApplicationOnPause(bool Paused){
			if(app == null) return;
			if(!Paused){

			}
		}

		public void TrackEvent(string eventName, Dictionary<string, object> parameters){
			if(app == null) return;
			Parameter[] aParameter = new Parameter[parameters.Count];
			int i = 0;
			foreach (KeyValuePair<string, object> pair in parameters) {
				// Each value is sent as its ToString form, keeping the dictionary's enumeration
				// order.
				aParameter [i++] = new Parameter (pair.Key, pair.Value.ToString ());
			}
			Firebase.Analytics.FirebaseAnalytics.LogEvent(eventName, aParameter);
		}
	}

}
