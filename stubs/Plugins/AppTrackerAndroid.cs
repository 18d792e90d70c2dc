// Stand-in for the Leadbolt AppTracker ad network plug-in: no network is reached. A module asked
// for the cache is cached at once (the cached event), and a module asked to load is shown (the
// loaded event).
using System;
using UnityEngine;

public static class AppTrackerAndroid
{
	public static event Action<string> onModuleClosedEvent;
	public static event Action<string, string, bool> onModuleFailedEvent;
	public static event Action<string> onModuleLoadedEvent;
	public static event Action<string> onModuleCachedEvent;

	public static void startSession(string apiKey) => Debug.Log("AppTracker: session started with key " + apiKey);

	public static void loadModuleToCache(string placement) => onModuleCachedEvent?.Invoke(placement);

	public static void loadModule(string placement)
	{
		Debug.Log("AppTracker: module " + placement + " shown");
		onModuleLoadedEvent?.Invoke(placement);
	}
}
