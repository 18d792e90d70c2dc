/*
 * Starts an ad session when the object starts, subscribes four logging handlers to the
 * AppTrackerAndroid events and requests that the "inapp" module be cached. When the cached event
 * arrives, the module is loaded only while GlobalInfo.MainGameInfo.leadboltFlag is false, and the
 * flag is then set. OnDestroy removes the same four handlers.
 */
using UnityEngine;

public class Ad : MonoBehaviour {
	private float xCentre = Screen.width/2;
	private float yCentre = Screen.height/2;
	void Start () {
		Screen.orientation = ScreenOrientation.AutoRotation;
		
		AppTrackerAndroid.startSession("YOUR_APPTRACKER_API_KEY");
		
		AppTrackerAndroid.onModuleClosedEvent += onModuleClosedEvent;
		AppTrackerAndroid.onModuleFailedEvent += onModuleFailedEvent;
		AppTrackerAndroid.onModuleLoadedEvent += onModuleLoadedEvent;
		AppTrackerAndroid.onModuleCachedEvent += onModuleCachedEvent;
		AppTrackerAndroid.loadModuleToCache("inapp");
	}
	/// <summary>
	/// Unsubscribing mirrors Start, so the static events hold no handlers belonging to a destroyed
	/// component.
	/// </summary>
	void OnDestroy () {
		AppTrackerAndroid.onModuleClosedEvent -= onModuleClosedEvent;
		AppTrackerAndroid.onModuleFailedEvent -= onModuleFailedEvent;
		AppTrackerAndroid.onModuleLoadedEvent -= onModuleLoadedEvent;
		AppTrackerAndroid.onModuleCachedEvent -= onModuleCachedEvent;
	}
	void onModuleClosedEvent(string placement)
	{
		print("onModuleClosed:" + placement);
	}
	
	void onModuleFailedEvent(string placement, string error, bool cached)
	{
		print("onModuleFailed:" + placement + ":" + error + ":" + cached);
	}
	
	void onModuleLoadedEvent(string placement)
	{
		print("onModuleLoaded:" + placement);
	}
	
	void onModuleCachedEvent(string placement)
	{
		print("onModuleCached:" + placement);
		
		// The flag lives in shared game info, so a later cache event, even one handled by another
		// Ad component, does not load the module again.
		if(GlobalInfo.MainGameInfo.leadboltFlag == false )
		{
			AppTrackerAndroid.loadModule("inapp");
			GlobalInfo.MainGameInfo.leadboltFlag = true; 
		}

	}
}
