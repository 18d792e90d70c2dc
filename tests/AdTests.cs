/*
 * Checks the two ad plug-ins through counts of their messages: the Leadbolt session starts once
 * and its module is shown once despite scene loads and a repeat cache request, and the Mobilecore
 * stickee appears when ready while the example's buttons keep working after a load.
 */
using GlobalInfo;
using Xunit;

public class AdTests : GameTest
{
	[Fact]
	public void LeadboltModuleIsCachedAndShownOnceWhateverTheReportsOrAdObjects()
	{
		Assert.Equal(1, Count("AppTracker: session started"));
		Assert.True(Count("onModuleCached:inapp") >= 1 && Count("onModuleLoaded:inapp") >= 1);
		Do("load 1", "load 0");
		AppTrackerAndroid.loadModuleToCache("inapp");
		Assert.Equal(1, Count("AppTracker: module inapp shown"));
		Assert.True(MainGameInfo.leadboltFlag);
	}

	[Fact]
	public void MobilecoreShowsTheStickeeWhenReadyAndItsButtonsWorkInLaterScenes()
	{
		Assert.Equal(1, Count("set up for ages 20-40, gender 1, ad units INTERSTITIAL, DIRECT_TO_MARKET, STICKEEZ"));
		Assert.Equal(1, Count("OnStickeezEvent(AD_UNIT_READY)"));
		Assert.Equal(1, Count("stickee shown"));
		Do("load 1", "click MobilecoreExample HideBanner");
		Assert.Equal(1, Count("stickee hidden"));
		Do("click MobilecoreExample ShowBanner");
		Assert.Equal(2, Count("stickee shown"));
		Do("click MobilecoreExample ShowIntersatial");
		Assert.Equal(1, Count("OnConfirmation, CallbackEvent.INTERSTITIAL_BACK"));
	}
}
