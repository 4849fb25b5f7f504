/*
 * Persistent singleton that runs a check 0.25 seconds after the app resumes from pause. It shows
 * the static interstitial if one is loaded, enough levels are finished and the last ad finished
 * more than 3000 timestamp units ago.
 */
using UnityEngine;

public class AppStatusController : MonoBehaviour
{
	public static AppStatusController instance;

	static AppStatusController ()
	{
		GameObject gameObject = new GameObject ("AppStatusController");
		instance = gameObject.AddComponent<AppStatusController> ();
		DontDestroyOnLoad (gameObject);
	}

	// Use this for initialization
	void Start ()
	{
		
	}

	private void OnApplicationPause (bool pauseStatus)
	{
		Log.i ("OnApplicationPause " + pauseStatus);
		if (!pauseStatus) {
			StartCoroutine(CoroutineHelper.StartCoroutineDelay (0.25F, delegate() {
				long intervalTime = Timestamp.getTimestamp() - AdsManager.instance.adsFinishTime;
				// Example: adsFinishTime 10000 and a current time of 12500 give 2500, which is not
				// above 3000, so no ad is shown.
				if (intervalTime > 3000 && GameDataManager.instance.getFinishLevelsCount() >= GameConfig.show_ad_min_level) {
					if(AdsManager.instance.isInterstitialValid(AdsHelper.ADMOB_STATIC_INTERSTITIAL_ID)){
						AdsManager.instance.interstitialAds(AdsHelper.ADMOB_STATIC_INTERSTITIAL_ID, null);
					}
				}
			}));
		}
	}
}
