// Stand-in for the game's ad plug-in interface (rewarded videos and Admob interstitials): no ad
// network is reached. It holds at most one loaded video, which the host or a test loads by setting
// videoLoaded; showing it plays it to the end at once and sets videoFinished.
using UnityEngine;

namespace PluginInterface
{
	public static class UnityAdsInstance
	{
		public static bool videoLoaded;
		public static bool videoFinished;

		public static bool VideoAvailable(string placement) => videoLoaded;

		public static void ShowVideo(string placement)
		{
			if (!videoLoaded) return;
			videoLoaded = false;
			Debug.Log("Ads: video " + placement + " shown to the end");
			videoFinished = true;
		}
	}

	public static class AdmobInstance
	{
		public static void ShowIntersitial() => Debug.Log("Ads: Admob interstitial shown");
	}
}
