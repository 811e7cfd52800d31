/*
 * Forwards analytics to the Facebook SDK: Init and every resume from pause call ActivateApp, first
 * running FB.Init with an activation callback when the SDK isn't initialized yet.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

namespace AFramework.Analytics {
	public class FacebookAnalytics : IAnalytic {
		/// <summary>
		/// Static, so it is shared by every instance, and each uninitialized Init or resume
		/// overwrites it.
		/// </summary>
		static InitDelegate OnInitComplete;


		public void Init(){
			if(FB.IsInitialized) {
				FB.ActivateApp();
			} else {
				OnInitComplete = ()=>{
					FB.ActivateApp();
				};
				FB.Init(OnInitComplete);
			}
		}
		public void TrackEvent(string eventName){
			FB.LogAppEvent(eventName);
		}

		public void ApplicationOnPause(bool Paused){
			if(!Paused) {
				//app resume
				if(FB.IsInitialized) {
					FB.ActivateApp();
				} else {
					//Handle FB.Init
					OnInitComplete = ()=>{
						FB.ActivateApp();
					};
					FB.Init(OnInitComplete);
				}
			}
		}

		public void TrackEvent(string eventName, Dictionary<string, object> parameters){
			// The null value-to-sum logs the event with parameters only.
			FB.LogAppEvent(eventName, null, parameters);
		}
	}
}
