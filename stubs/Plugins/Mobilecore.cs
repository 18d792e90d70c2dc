// Stand-in for the Mobilecore ad plug-in (UnityAndroid): no network is reached. Callbacks go to the
// listener object by message, as the native plug-in sends them, and each is printed. Every listed
// ad unit reports ready once the ad-unit listener is set; a shown interstitial is closed at once.
using UnityEngine;

namespace UnityAndroid
{
	public interface MobilecoreCallbackListener
	{
		void OnConfirmation(string responseString);
	}

	public interface MobilecoreOnAdUnitEventListener
	{
		void OnInterstitialEvent(string eventName);
		void OnStickeezEvent(string eventName);
		void OnDirectToMarketEvent(string eventName);
	}

	public class MobilecoreUserProperties
	{
		public int minAge, maxAge, gender;
		public void setAgeRange(int min, int max) { minAge = min; maxAge = max; }
		public void setGender(int gender) { this.gender = gender; }
	}

	public class MobilecoreAndroid
	{
		readonly GameObject listener;
		readonly string[] adUnits;
		public bool isStickeeShowing { get; private set; }

		public MobilecoreAndroid(string devHash, int mode, GameObject listener, MobilecoreUserProperties properties, string[] adUnits)
		{
			this.listener = listener;
			this.adUnits = adUnits;
			Debug.Log("Mobilecore: set up for ages " + properties.minAge + "-" + properties.maxAge + ", gender " + properties.gender
				+ ", ad units " + string.Join(", ", adUnits));
		}

		public void SetAdUnitEventListener()
		{
			foreach (var unit in adUnits)
			{
				if (unit == "INTERSTITIAL") Report("OnInterstitialEvent", "AD_UNIT_READY");
				else if (unit == "STICKEEZ") Report("OnStickeezEvent", "AD_UNIT_READY");
				else if (unit == "DIRECT_TO_MARKET") Report("OnDirectToMarketEvent", "AD_UNIT_READY");
			}
		}

		public void ShowStickee() { isStickeeShowing = true; Debug.Log("Mobilecore: stickee shown"); }
		public void HideStickee() { isStickeeShowing = false; Debug.Log("Mobilecore: stickee hidden"); }

		public void ShowInterstitial()
		{
			Debug.Log("Mobilecore: interstitial shown and closed");
			Report("OnConfirmation", "INTERSTITIAL_BACK");
		}

		void Report(string method, string value)
		{
			Debug.Log("Mobilecore: " + method + "(" + value + ")");
			if (listener) listener.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
		}
	}
}
