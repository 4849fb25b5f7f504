using UnityEngine;

/// <summary>
/// Sets the services going once: ads (banner, the main, backup and static interstitials, the
/// rewarded video and the native ad), the resume ad, push messages and the store. It sits in the
/// Start scene and is kept across scenes; the copy in a reloaded Start scene destroys itself.
/// </summary>
public class AppStarter : MonoBehaviour
{
	static AppStarter instance;

	void Awake ()
	{
		if (instance != null) {
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);

		// A no-ads purchase saved in an earlier run keeps the ads off.
		AdsManager.instance.userTurnOffAds = !GameDataManager.instance.adsValid ();
		AdsManager.instance.init (AdsHelper.ADMOB_APP_ID);
		AdsManager.instance.initBanner (AdsHelper.ADMOB_BANNER_ID);
		AdsManager.instance.addInterstitialId (AdsHelper.ADMOB_INTERSTITIAL_ID);
		AdsManager.instance.addInterstitialId (AdsHelper.ADMOB_BACK_UP_INTERSTITIAL_ID);
		AdsManager.instance.addInterstitialId (AdsHelper.ADMOB_STATIC_INTERSTITIAL_ID);
		AdsManager.instance.addRewardedVideoId (AdsHelper.ADMOB_REWARDVIDEO_ID);
		AdsManager.instance.addAdmobNativeAd (AdsHelper.ADMOB_NATIVE_ID);
		// The first use of the class creates its kept object, which shows the resume ad.
		Log.i ("AppStarter " + AppStatusController.instance.name);
		FirebaseManager.instance.init ();
		IAPManager.instance.init ();
		SubsManager.instance.init ();
	}
}
