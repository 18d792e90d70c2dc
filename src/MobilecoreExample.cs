/*
 * Sets up the Mobilecore Android ad plugin with interstitial, direct-to-market and stickee units
 * and age and gender properties. It keeps its object, which is handed to the plugin, alive across
 * scene loads. Public methods show interstitials and show or hide the stickee banner. The plugin
 * callbacks store the last event name of each unit, log interstitial confirmations and show the
 * stickee as soon as it reports ready.
 */
using UnityEngine;
using UnityAndroid;

public class MobilecoreExample : MonoBehaviour, MobilecoreCallbackListener, MobilecoreOnAdUnitEventListener {
	public string DEV_HASH = "INSERT_YOU_DEV_HASH_HERE";
	
	/// <summary>
	/// Static, so every copy of this component shares one plugin instance, and Awake replaces it
	/// each time a copy wakes.
	/// </summary>
	private static MobilecoreAndroid mMobilecoreAndroid;
	private string offerwallCallbackString = "-";
	
	private string isDirectToMarketReadyString = "-";
	private string isStickeeShowingString 	= "-";
	private string isStickeeShowingOffersString 	= "-";
	
	private string eventStringInterstitial = "-";
	private string eventStringStickeez = "-";
	private string eventStringDTM = "-";

	void Awake()
	{
		MobilecoreUserProperties prop = new MobilecoreUserProperties();     //*optional user properties
		prop.setAgeRange(20,40);
		prop.setGender(1);
		
		mMobilecoreAndroid = new MobilecoreAndroid(DEV_HASH, 0, gameObject, prop, new string[]{"INTERSTITIAL", "DIRECT_TO_MARKET", "STICKEEZ"});       //*gameObject can be NULL
		mMobilecoreAndroid.SetAdUnitEventListener();                        //*optional
        DontDestroyOnLoad(this.gameObject);
	}
    void Update()
    {
        
    }

    public void ShowIntersatial()
    {
        mMobilecoreAndroid.ShowInterstitial();
    }


    public void ShowBanner()
    {
        mMobilecoreAndroid.ShowStickee();
    }
    public void HideBanner()
    {
        mMobilecoreAndroid.HideStickee();
    }
	void OnGUI()
	{
	}
    public void OnConfirmation(string responseString)
	{
		// Stored for every response, including ones the switch does not match, which pass without
		// a log.
		offerwallCallbackString  = responseString;
		switch (responseString)
        {
            case "INTERSTITIAL_BACK": 
                print("OnConfirmation, CallbackEvent.INTERSTITIAL_BACK");
                break;
			case "INTERSTITIAL_NO_CONNECTION": 
                print("OnConfirmation, CallbackEvent.INTERSTITIAL_NO_CONNECTION");
                break;
			case "INTERSTITIAL_QUIT": 
                print("OnConfirmation, CallbackEvent.INTERSTITIAL_INTERSTITIAL_QUIT");
                break;
        }
	}	

	//from MobilecoreOnAdUnitEventListener
	public void OnInterstitialEvent(string eventName)
	{
		eventStringInterstitial = "OnInterstitialEvent_"+eventName;
	}
	public void OnStickeezEvent(string eventName)
	{
		eventStringStickeez = "OnStickeezEvent_"+eventName;
        // Shows the banner automatically once the plugin reports the unit ready.
        if (eventName.Equals("AD_UNIT_READY"))
        {
            mMobilecoreAndroid.ShowStickee();
        }
	}
	public void OnDirectToMarketEvent(string eventName)
	{
		eventStringDTM = "OnDirectToMarketEvent_"+eventName;
	}	
}
