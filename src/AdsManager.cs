/*
 * Wraps the Google Mobile Ads plugin in a persistent singleton that loads, retries, shows and
 * reports banner, interstitial, rewarded video and native ads. Every load, load result, show and
 * click is reported to the statistics singleton with a format code: 1 banner, 2 interstitial, 3
 * native, 4 rewarded video. SDK callbacks only raise flags through onAdsFinish and onAdsFail, and
 * Update later runs the stored caller delegate once and clears it. An interstitial id must be
 * added with addInterstitialId before it can be checked or shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdsManager : MonoBehaviour
{
	/// <summary>
	/// The static constructor creates this, so reading AdsManager.instance is enough to bring the
	/// component into existence.
	/// </summary>
	public static AdsManager instance;

	public const string TAG = "AdsManager ";

	public delegate void OnAdsFail ();

	public delegate void OnAdsFinish ();

	//广告显示完成的委托，用于接受广告播放完毕通知后释放相应的内存
	public OnAdsFinish onAdsFinishDelegate;
	//广告失败的委托，用于接受广告播放完毕通知后释放相应的内存
	public OnAdsFail onAdsFailDelegate;  

	/// <summary>
	/// When true, isInterstitialValid reports false and the banner stays hidden on load and after
	/// setBannerVisiable(true). The rewarded video path does not read it.
	/// </summary>
	public bool userTurnOffAds = false;
	/// <summary>
	/// Time of the last finished ad, set by onAdsFinish. AppStatusController compares it with the
	/// current time to skip a resume interstitial shortly after another ad.
	/// </summary>
	[HideInInspector]
	public long adsFinishTime;

	/// <summary>
	/// Set by the rewarded event and read on close to choose between finish and fail. rewardedVideo
	/// clears it before each show.
	/// </summary>
	private bool needRewardWhenVideoClose = false;
	private bool rewardedVideoHandlersAdded = false;

	/// <summary>
	/// One live InterstitialAd per ad unit id. The failure and close handlers replace the entry
	/// with a fresh object and destroy the old one.
	/// </summary>
	private Dictionary<string, InterstitialAd> interstitials = new Dictionary<string, InterstitialAd> ();
	
	/// <summary>
	/// Runs on first access to the type and builds a GameObject that hosts the single component.
	/// DontDestroyOnLoad keeps that object, and with it the coroutines and Update, across scene
	/// loads.
	/// </summary>
	static AdsManager ()
	{
		GameObject gameObject = new GameObject ("AdsManager");
		instance = gameObject.AddComponent<AdsManager> ();
		DontDestroyOnLoad (gameObject);
	}

	/// <summary>
	/// These flags are raised from SDK callbacks. Update consumes them, so caller delegates run
	/// inside Unity's frame loop rather than inside the plugin's event handlers.
	/// </summary>
	bool needRunOnAdsFinish = false;
	bool needRunOnAdsFail = false;

	// Update is called once per frame
	void Update ()
	{
		// Each delegate fires at most once per show, because it is cleared after running. If no
		// delegate was set, the flag is still cleared and the notification is dropped.
		if (needRunOnAdsFinish) {
			needRunOnAdsFinish = false;
			if (onAdsFinishDelegate != null) {
				//回调委托，通知外界广告显示完毕
				onAdsFinishDelegate ();
				//销毁回调委托
				onAdsFinishDelegate = null;
			}
		}

		if (needRunOnAdsFail) {
			needRunOnAdsFail = false;
			if (onAdsFailDelegate != null) {
				//回调委托，通知外界广告显示失败
				onAdsFailDelegate ();
				//销毁回调委托
				onAdsFailDelegate = null;
			}
		}
	}

	/// <summary>
	/// 初始化Admob。
	/// </summary>
	public void init (string appid)
	{
		//Admob
		MobileAds.Initialize (appid);

		GoogleMobileAds.Api.Mediation.AppLovin.AppLovin.Initialize ();
	}

	BannerView bannerView;
	private string bannerID;
	private bool bannerShown = false;

	public void initBanner (string adid)
	{
		Log.i (TAG + "initBanner " + adid);

		// A standard-size banner anchored at the bottom. Its id is kept in bannerID so
		// setBannerVisiable can report shows.
		bannerView = new BannerView (adid, AdSize.Banner, AdPosition.Bottom);
		bannerID = adid;
		bannerView.LoadAd (getBannerAdRequest ());
		//统计广告请求事件
		BELVERIOStatistics.instance.onAdRequst (adid, "1","Admob");

		bannerView.OnAdLoaded += (sender, args) => {
			Log.i (TAG + "bannerView.OnAdLoaded");
			// A loaded banner stays hidden until setBannerVisiable shows it, and a reload keeps it shown.
			if (!bannerShown || userTurnOffAds) {
				bannerView.Hide();
			}
			//统计广告请求完成事件
			BELVERIOStatistics.instance.onAdRequstFinish (adid, "1", true,"Admob");
		};

		bannerView.OnAdFailedToLoad += (sender, args) => {
			Log.i (TAG + "bannerView.OnAdFailedToLoad");
			// Retries after 6 seconds. The retry reuses this bannerView and its handlers, so a
			// banner that keeps failing is requested again every 6 seconds.
			StartCoroutine(loadBannerAdDelay(6, adid));
			//统计广告请求完成事件
			BELVERIOStatistics.instance.onAdRequstFinish (adid, "1", false,"Admob");
		};

		bannerView.OnAdOpening += (sender, args) => {
			Log.i (TAG + "bannerView.OnAdOpening");
		};

		bannerView.OnAdClosed += (sender, args) => {
			Log.i (TAG + "bannerView.OnAdClosed");
		};

		bannerView.OnAdLeavingApplication += (sender, args) => {
			Log.i (TAG + "bannerView.OnAdLeavingApplication");
			//统计广告点击
			BELVERIOStatistics.instance.onAdClick(adid, "1", "Admob");
		};
	}

	private IEnumerator loadBannerAdDelay(float time, string adid)
	{
		yield return new WaitForSeconds(time);
		// Reloads the existing bannerView, so the handlers attached in initBanner still apply.
		bannerView.LoadAd(getBannerAdRequest());
		//统计广告请求事件
		BELVERIOStatistics.instance.onAdRequst (adid, "1","Admob");
	}

	private AdRequest getBannerAdRequest ()
	{
		AdRequest request = new AdRequest.Builder ().Build ();
		return request;
	}

	/// <summary>
	/// 添加插页式广告。
	/// </summary>
	public void addInterstitialId (string adid)
	{
		Log.i (TAG + "addInterstitialId " + adid);
		// A duplicate id is ignored, so adding the same id twice neither reloads nor reports a
		// second request.
		if (!interstitials.ContainsKey(adid)) {
			var newInterstitial = getNewInterstitialAd (adid);
			interstitials.Add (adid, newInterstitial);
			newInterstitial.LoadAd (getInterstitialAdAdRequest ());
			//统计广告请求事件
			BELVERIOStatistics.instance.onAdRequst (adid, "2", "Admob");
		}
	}

	/// <summary>
	/// Builds a new interstitial and attaches its handlers, but neither stores nor loads it.
	/// Callers add it to interstitials and call LoadAd.
	/// </summary>
	private InterstitialAd getNewInterstitialAd (string adid)
	{
		var newInterstitial = new InterstitialAd (adid);
		newInterstitial.OnAdLoaded += (sender, args) => {
			Log.i(TAG + "interstitial.OnAdLoaded");
			//统计广告请求完成事件
			BELVERIOStatistics.instance.onAdRequstFinish (adid, "2", true, "Admob");
		};

		newInterstitial.OnAdFailedToLoad += (sender, args) => {
			Log.i (TAG + "interstitial.OnAdFailedToLoad");
			// After 6 seconds loadInterstitialAdDelay swaps in a fresh object for the same id, so
			// repeated failures retry every 6 seconds.
			StartCoroutine(loadInterstitialAdDelay(6, adid));
			//统计广告请求完成事件
			BELVERIOStatistics.instance.onAdRequstFinish (adid, "2", false, "Admob");
		};

		newInterstitial.OnAdOpening += (sender, args) => {
			Log.i (TAG + "interstitial.OnAdOpening");
		};

		newInterstitial.OnAdClosed += (sender, args) => {
			Log.i (TAG + "interstitial.OnAdClosed");
			// On close the used object is replaced. The fresh object is created first, the old
			// entry is destroyed and removed, then the new one is stored and loaded so the next
			// show has an ad ready.
			var newInterstitial_memory_save = getNewInterstitialAd (adid);
			if (interstitials.ContainsKey(adid)) {
				interstitials[adid].Destroy();
				interstitials.Remove(adid);
			}
			interstitials.Add(adid, newInterstitial_memory_save);
			newInterstitial_memory_save.LoadAd (getInterstitialAdAdRequest ());
			//统计广告请求事件
			BELVERIOStatistics.instance.onAdRequst (adid, "2", "Admob");
			// Closing an interstitial always counts as finished. The stored delegate runs on the
			// next Update.
			onAdsFinish ();
		};

		newInterstitial.OnAdLeavingApplication += (sender, args) => {
			Log.i (TAG + "interstitial.OnAdLeavingApplication");
			//统计广告点击
			BELVERIOStatistics.instance.onAdClick(adid, "2", "Admob");
		};

		return newInterstitial;
	}


	private IEnumerator loadInterstitialAdDelay(float time, string adid)
	{
		yield return new WaitForSeconds(time);
		InterstitialAd newInterstitial = getNewInterstitialAd (adid);
		// Removing the old entry before Add keeps Dictionary.Add from throwing on an existing key.
		if (interstitials.ContainsKey(adid)) {
			interstitials[adid].Destroy();
			interstitials.Remove(adid);
		}
		interstitials.Add(adid, newInterstitial);
		newInterstitial.LoadAd (getInterstitialAdAdRequest ());
		//统计广告请求事件
		BELVERIOStatistics.instance.onAdRequst (adid, "2", "Admob");
	}

	private AdRequest getInterstitialAdAdRequest ()
	{
		AdRequest request = new AdRequest.Builder ().Build ();
		return request;
	}

	/// <summary>
	/// 添加奖励视频
	/// </summary>
	public void addRewardedVideoId (string adid)
	{
		Log.i (TAG + "addRewardedVideoId " + adid);

		// The rewarded video is one shared SDK object. Every call loads it with this id; only the
		// first adds the handlers, so a failed load schedules one retry.
		RewardBasedVideoAd.Instance.LoadAd(getRewardedVideoAdRequest (), adid);
		//统计广告请求事件
		BELVERIOStatistics.instance.onAdRequst(adid, "4", "Admob");
		if (rewardedVideoHandlersAdded) {
			return;
		}
		rewardedVideoHandlersAdded = true;
		
		RewardBasedVideoAd.Instance.OnAdLoaded += (sender, args) => {
			Log.i (TAG + "RewardBasedVideoAd.Instance.OnAdLoaded");
			//统计广告请求完成事件
			BELVERIOStatistics.instance.onAdRequstFinish (adid, "4", true, "Admob");
		};

		RewardBasedVideoAd.Instance.OnAdFailedToLoad += (sender, args) => {
			Log.i (TAG + "RewardBasedVideoAd.Instance.OnAdFailedToLoad " + args.Message);
			// The retry reloads with the adid captured by the first addRewardedVideoId call.
			StartCoroutine(loadRewardedVideoDelay(6, adid));
			//统计广告请求完成事件
			BELVERIOStatistics.instance.onAdRequstFinish (adid, "4", false, "Admob");
		};

		RewardBasedVideoAd.Instance.OnAdOpening += (sender, args) => {
			Log.i (TAG + "RewardBasedVideoAd.Instance.OnAdOpening");
		};

		RewardBasedVideoAd.Instance.OnAdStarted += (sender, args) => {
			Log.i("RewardBasedVideoAd.Instance.OnAdStarted");
		};

		RewardBasedVideoAd.Instance.OnAdRewarded += (sender, args) => {
			Log.i (TAG + "RewardBasedVideoAd.Instance.OnAdRewarded");
			needRewardWhenVideoClose = true;
		};

		RewardBasedVideoAd.Instance.OnAdClosed += (sender, args) => {
			Log.i (TAG + "RewardBasedVideoAd.Instance.OnAdClosed");
			// Reloads right after close, so a new video is already loading before the caller's
			// delegate runs.
			RewardBasedVideoAd.Instance.LoadAd (getRewardedVideoAdRequest (), adid);
			//统计广告请求事件
			BELVERIOStatistics.instance.onAdRequst (adid, "4", "Admob");
			// Example: if the user closes before the rewarded event fires, the flag is still false
			// from rewardedVideo, so the fail delegate runs instead of the finish delegate.
			if (needRewardWhenVideoClose) {
				onAdsFinish ();
			} else {
				onAdsFail ();
			}

		};

		RewardBasedVideoAd.Instance.OnAdLeavingApplication += (sender, args) => {
			Log.i (TAG + "RewardBasedVideoAd.Instance.OnAdLeavingApplication");
			//统计广告点击
			BELVERIOStatistics.instance.onAdClick(adid, "4", "Admob");
		};
	}

	private IEnumerator loadRewardedVideoDelay(float time, string adid)
	{
		yield return new WaitForSeconds(time);
		
		RewardBasedVideoAd.Instance.LoadAd(getRewardedVideoAdRequest (), adid);
		//统计广告请求事件
		BELVERIOStatistics.instance.onAdRequst (adid, "4", "Admob");
	}

	private AdRequest getRewardedVideoAdRequest ()
	{
		AdRequest request = new AdRequest.Builder ().Build ();
		return request;
	}

	/// <summary>
	/// 插页式广告是否准备好了。
	/// </summary>
	/// <returns><c>true</c>, if the interstitial is loaded, <c>false</c> otherwise.</returns>
	public bool isInterstitialValid (string adid)
	{
		if (userTurnOffAds) {
			return false;
		}
		// For the primary id, a loaded primary or a loaded backup counts as valid, because
		// interstitialAds falls back to the backup.
		if (AdsHelper.ADMOB_INTERSTITIAL_ID.Equals (adid)) {
			return interstitials[AdsHelper.ADMOB_INTERSTITIAL_ID].IsLoaded () || interstitials[AdsHelper.ADMOB_BACK_UP_INTERSTITIAL_ID].IsLoaded ();
		}else{
			if (interstitials.ContainsKey (adid)) {
				return interstitials[adid].IsLoaded ();
			}
		}
		return false;
	}

	/// <summary>
	/// 播放插页式广告。
	/// </summary>
	public void interstitialAds (string adid, OnAdsFinish onAdsFinishDelegate)
	{
		if (AdsHelper.ADMOB_INTERSTITIAL_ID.Equals (adid)) {
			// The delegate is stored before the checks. If neither ad is loaded, it stays stored
			// and does not run.
			this.onAdsFinishDelegate = onAdsFinishDelegate;
			// isInterstitialValid can be true only because of the backup, so the primary's own
			// IsLoaded decides which ad shows. Example: primary not loaded and backup loaded means
			// this branch is skipped and the backup is shown.
			if (isInterstitialValid(AdsHelper.ADMOB_INTERSTITIAL_ID) && interstitials[AdsHelper.ADMOB_INTERSTITIAL_ID].IsLoaded ()) {
				interstitials[AdsHelper.ADMOB_INTERSTITIAL_ID].Show ();
				//统计广告展示事件
				BELVERIOStatistics.instance.onAdShow (AdsHelper.ADMOB_INTERSTITIAL_ID, "2", "Admob");
				return;
			}
			if (isInterstitialValid(AdsHelper.ADMOB_BACK_UP_INTERSTITIAL_ID)) {
				interstitials[AdsHelper.ADMOB_BACK_UP_INTERSTITIAL_ID].Show ();
				//统计广告展示事件
				BELVERIOStatistics.instance.onAdShow (AdsHelper.ADMOB_BACK_UP_INTERSTITIAL_ID, "2", "Admob");
				return;
			}
		} else {
			// Other ids show their stored entry directly. An unknown id does nothing and leaves
			// the previous delegate in place.
			if (interstitials.ContainsKey(adid)) {
				this.onAdsFinishDelegate = onAdsFinishDelegate;
				interstitials[adid].Show ();
				BELVERIOStatistics.instance.onAdShow (adid, "2", "Admob");
			}
		}
	}

	/// <summary>
	/// 奖励视频是否准备好了。
	/// </summary>
	/// <returns><c>true</c>, if the rewarded video is loaded, <c>false</c> otherwise.</returns>
	public bool isRewardedVideoValid (string adid)
	{
		// adid is not consulted. Readiness is that of the single shared rewarded object.
		return RewardBasedVideoAd.Instance.IsLoaded();
	}

	/// <summary>
	/// 播放奖励视频。
	/// </summary>
	public void rewardedVideo (string adid, OnAdsFinish onAdsFinishDelegate, OnAdsFail onAdsFailDelegate = null)
	{
		// Clearing the flag first stops a reward from an earlier video counting for this one. If
		// no video is loaded, the delegates are stored but nothing is shown.
		needRewardWhenVideoClose = false;
		this.onAdsFinishDelegate = onAdsFinishDelegate;
		this.onAdsFailDelegate = onAdsFailDelegate;
		
		if (RewardBasedVideoAd.Instance.IsLoaded()) {
			RewardBasedVideoAd.Instance.Show ();
			//统计广告展示事件
			BELVERIOStatistics.instance.onAdShow (adid, "4", "Admob");
		}
	}

	/// <summary>
	/// 设置底部广告显示隐藏
	/// </summary>
	/// <param name="visiable"></param>
	public void setBannerVisiable (bool visiable)
	{
		Log.i (TAG + "setBannerVisiable " + visiable);
		if (bannerView == null) {
			return;
		}
		// Example: setBannerVisiable(true) with userTurnOffAds true gives bannerShown false, so
		// the banner is hidden and no show is reported. The OnAdLoaded handler reads the same flag
		// after each reload.
		bannerShown = visiable && !userTurnOffAds;
		if (bannerShown) {
			//统计广告展示事件
			BELVERIOStatistics.instance.onAdShow (bannerID, "1", "Admob");
			bannerView.Show ();
		} else {
			bannerView.Hide ();
		}
	}

	/// <summary>
	/// 广告显示完成
	/// </summary>
	public void onAdsFinish ()
	{
		// The time is taken when the SDK callback arrives, before the delegate runs on the next
		// Update.
		adsFinishTime = Timestamp.getTimestamp ();
		needRunOnAdsFinish = true;
	}

	/// <summary>
	/// 广告检测是否失败
	/// </summary>
	public void onAdsFail ()
	{
		needRunOnAdsFail = true;
	}


	/*************Admob Native Ads *****************/
	private string admonNativeAdsId;
	public UnifiedNativeAd admobNativeAd;
	public bool unifiedNativeAdLoaded = false;

	public void addAdmobNativeAd (string id)
	{
		Log.i ("AdsManager addAdmobNativeAd " + id);
		admonNativeAdsId = id;
		requestAdmobNativeAd ();
	}

	private void onIOSNativeAdRequestFail ()
	{
		StartCoroutine (CoroutineHelper.StartCoroutineDelay (32f, delegate() {
			AdmobNativeAdIOSInterfaces.instance.requestNativeAds ();
		}));
	}

	public void requestAdmobNativeAd ()
	{
		//统计广告请求
		BELVERIOStatistics.instance.onAdRequst(admonNativeAdsId, "3", "Admob");
		Log.i ("AdsManager AdmobNative RequestNativeAd");
		// The flag is cleared and the previous ad destroyed before the request, so callers cannot
		// use the old ad while a new one loads.
		unifiedNativeAdLoaded = false;
		
		if (admobNativeAd != null) {
			admobNativeAd.Destroy();
			admobNativeAd = null;
		}
		
		// Each request builds a new AdLoader, and the handlers below are attached for this request
		// only.
		AdLoader adLoader = new AdLoader.Builder(admonNativeAdsId).ForUnifiedNativeAd().Build();
		adLoader.OnUnifiedNativeAdLoaded += this.HandleUnifiedNativeAdLoaded;
		adLoader.OnAdFailedToLoad += this.HandleNativeAdFailedToLoad;
		adLoader.LoadAd(new AdRequest.Builder().Build());
	}

	private void HandleNativeAdFailedToLoad (object sender, AdFailedToLoadEventArgs args)
	{
		Log.i ("AdsManager AdmobNative Native ad failed to load: " + args.Message);
		BELVERIOStatistics.instance.onAdRequstFinish(admonNativeAdsId, "3", false, "Admob");

		// Retries the whole request after 6 seconds, which reports a new request each time.
		StartCoroutine (CoroutineHelper.StartCoroutineDelay (6, delegate() {
			requestAdmobNativeAd ();
		}));
	}

	private void HandleUnifiedNativeAdLoaded (object sender, UnifiedNativeAdEventArgs args)
	{
		Log.i ("AdsManager AdmobNative Unified Native ad loaded.");
        BELVERIOStatistics.instance.onAdRequstFinish(admonNativeAdsId, "3", true, "Admob");
		// The ad is exposed publicly for display code. unifiedNativeAdLoaded tells that code the
		// field is ready.
		admobNativeAd = args.nativeAd;
		unifiedNativeAdLoaded = true;
	}
}
