/*
 * Checks the ad, push, native panel, saved settings and event services under the Start scene by
 * reading two outputs: analytics design events, counted by event, ad type and unit id, and console
 * text, which the constructor sends into a buffer that Log hands back and empties. Ad type codes
 * in the events are 1 for the banner, 2 for interstitials, 3 for the native ad and 4 for the
 * rewarded video. Start resets the world, clears the events and sets whether every ad load fails
 * before opening the scene; AdsStandIn switches then make shown ads report a click or close
 * without a reward.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EasyMessageSystem;
using Example;
using GameAnalyticsSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The services: ads, the resume ad, push messages, the native ad panel, saved settings and
	/// events, run under the start script in the Start scene. The services log to the console, which
	/// each test reads back.
	/// </summary>
	public class ServicesTests : IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance per test, so each test logs into its own buffer.
		/// </summary>
		readonly StringWriter log = new StringWriter();
		/// <summary>
		/// The console writer at construction, put back in Dispose.
		/// </summary>
		readonly TextWriter console = Console.Out;
		/// <summary>
		/// Unit ids of the six ads the start script loads.
		/// </summary>
		static string Banner = AdsHelper.ADMOB_BANNER_ID, Main = AdsHelper.ADMOB_INTERSTITIAL_ID, Backup = AdsHelper.ADMOB_BACK_UP_INTERSTITIAL_ID,
			Static = AdsHelper.ADMOB_STATIC_INTERSTITIAL_ID, Video = AdsHelper.ADMOB_REWARDVIDEO_ID, Native = AdsHelper.ADMOB_NATIVE_ID;

		public ServicesTests()
		{
			Console.SetOut(log);
		}

		public void Dispose()
		{
			Console.SetOut(console);
		}

		static AdsManager Ads { get { return AdsManager.instance; } }

		/// <summary>A fresh world with the Start scene open: the start script has set the services going.</summary>
		Player Start(bool failLoads = false)
		{
			Player p = World.Reset();
			GameAnalytics.Events.Clear();
			AdsStandIn.FailLoads = failLoads;
			p.Open("Start");
			return p;
		}

		static int Count(string adEvent, string type, string id)
		{
			// Events read "design event:type:Admob:id", so the count matches one event, ad type
			// and unit exactly.
			return GameAnalytics.Events.Count(e => e == "design " + adEvent + ":" + type + ":Admob:" + id);
		}

		string Log()
		{
			string s = log.ToString();
			// Clearing after each read means the next call returns only what was logged since.
			log.GetStringBuilder().Clear();
			return s;
		}

		// ---- Ads ----

		[Fact]
		public void StartLoadsEveryAdAndTheBannerShowsOnlyWhenAsked()
		{
			Player p = Start();
			// Each of the six ads is requested once and loads once at start.
			foreach (string[] ad in new[] { new[] { "1", Banner }, new[] { "2", Main }, new[] { "2", Backup }, new[] { "2", Static }, new[] { "4", Video }, new[] { "3", Native } }) {
				Assert.Equal(1, Count("ad_request", ad[0], ad[1]));
				Assert.Equal(1, Count("ad_request_success", ad[0], ad[1]));
			}
			// The banner loads hidden until setBannerVisiable true is pressed.
			Assert.Contains("banner " + Banner + " hidden", Log());
			Assert.True(Ads.isInterstitialValid(Main) && Ads.isInterstitialValid(Static) && Ads.isRewardedVideoValid(Video));
			Assert.True(Ads.unifiedNativeAdLoaded && Ads.admobNativeAd != null);

			// With ClickOnShow every shown ad also reports a click.
			AdsStandIn.ClickOnShow = true;
			p.Play("press AdsManager.setBannerVisiable true");
			Assert.Contains("banner " + Banner + " shown", Log());
			Assert.Equal(1, Count("ad_show", "1", Banner));
			Assert.Equal(1, Count("ad_click", "1", Banner));
		}

		[Fact]
		public void BannerStaysHiddenWhenAdsAreOff()
		{
			Player p = Start();
			// Buying no-ads after start keeps the banner hidden even when asked to show.
			World.Buy("com.line.physics.collection.noads");
			// Empties the start log so the hidden line found next comes from the press.
			Log();
			p.Play("press AdsManager.setBannerVisiable true");
			Assert.Contains("banner " + Banner + " hidden", Log());
			Assert.Equal(0, Count("ad_show", "1", Banner));
		}

		// Banner, interstitials, video and native ad: each failed load is requested again 6 s later.
		[Theory]
		[InlineData("1", "1000000001")]
		[InlineData("2", "1000000002")]
		[InlineData("4", "1000000005")]
		[InlineData("3", "1000000006")]
		public void FailedLoadIsRequestedAgainAfterSixSeconds(string type, string id)
		{
			Player p = Start(failLoads: true);
			// Builds the unit id from the shared prefix and the case's number.
			id = "ca-app-pub-0000000000000000/" + id;
			Assert.Equal(1, Count("ad_request_fail", type, id));
			// No retry by 5.9 s; loads work again before the retry at 6 s, which then succeeds.
			p.Play("wait 5.9");
			Assert.Equal(1, Count("ad_request", type, id));
			AdsStandIn.FailLoads = false;
			p.Play("wait 0.2", "frames 1");
			Assert.Equal(2, Count("ad_request", type, id));
			Assert.Equal(1, Count("ad_request_success", type, id));
		}

		[Fact]
		public void AVideoAddedTwiceRetriesEachFailedLoadOnce()
		{
			Player p = Start(failLoads: true);
			Ads.addRewardedVideoId(Video);
			// The second add starts a second load, so both fail at start and each retries at 6 s
			// and 12 s: 2 + 2 + 2 = 6 requests by 12.1 s.
			p.Play("wait 12.1");
			Assert.Equal(6, Count("ad_request", "4", Video));
		}

		[Fact]
		public void AShownBannerStaysShownWhenItsRetryLoads()
		{
			Player p = Start(failLoads: true);
			// The banner is asked to show while its load has failed.
			p.Play("press AdsManager.setBannerVisiable true");
			AdsStandIn.FailLoads = false;
			Log();
			p.Play("wait 6.1");
			// The retry loads the banner without hiding it again.
			string s = Log();
			Assert.Contains("banner " + Banner + " loaded", s);
			Assert.DoesNotContain("banner " + Banner + " hidden", s);
		}

		[Fact]
		public void FailedAdsAreNotReadyUntilTheirRetryLoads()
		{
			Player p = Start(failLoads: true);
			Assert.False(Ads.isInterstitialValid(Main) || Ads.isInterstitialValid(Static) || Ads.isRewardedVideoValid(Video));
			Assert.False(Ads.unifiedNativeAdLoaded);
			Assert.Null(Ads.admobNativeAd);
			AdsStandIn.FailLoads = false;
			p.Play("wait 6.1");
			Assert.True(Ads.isInterstitialValid(Main) && Ads.isInterstitialValid(Static) && Ads.isRewardedVideoValid(Video));
			Assert.True(Ads.unifiedNativeAdLoaded && Ads.admobNativeAd != null);
		}

		// The main id shows the main ad, or the backup while the main one reloads; the static id its own.
		// Closing counts as a finished ad: the callback runs once, in the next frame, and a fresh ad loads.
		[Theory]
		[InlineData("main", "1000000002")]
		[InlineData("main again", "1000000003")]
		[InlineData("static", "1000000004")]
		public void InterstitialShowsItsAdAndFinishesOnClose(string which, string shown)
		{
			Start();
			string id = which == "static" ? Static : Main;
			// Showing the main ad first sets it reloading, so the second main call gets the
			// backup.
			if (which == "main again")
				Ads.interstitialAds(Main, null);
			AdsStandIn.ClickOnShow = true;
			int finished = 0;
			long before = Timestamp.getTimestamp();
			Ads.interstitialAds(id, () => finished++);
			string shownId = "ca-app-pub-0000000000000000/" + shown;
			Assert.Contains("interstitial " + shownId + " shown", Log());
			Assert.Equal(1, Count("ad_show", "2", shownId));
			Assert.Equal(1, Count("ad_click", "2", shownId));
			Assert.Equal(0, finished);
			// The finish callback waits for the next frame, and later frames do not call it again.
			Host.Frame();
			Assert.Equal(1, finished);
			Host.RunFrames(2);
			Assert.Equal(1, finished);
			Assert.True(Ads.adsFinishTime >= before);
			// Two successful loads: the one at start and the reload after the close.
			Assert.Equal(2, Count("ad_request_success", "2", shownId));
			Assert.True(Ads.isInterstitialValid(shownId));
		}

		[Theory]
		[InlineData(false, "finish")]
		[InlineData(true, "fail")]
		public void RewardedVideoFinishesOnlyIfItRewardedBeforeClosing(bool closeWithoutReward, string result)
		{
			Start();
			AdsStandIn.CloseWithoutReward = closeWithoutReward;
			AdsStandIn.ClickOnShow = true;
			List<string> calls = new List<string>();
			// finish runs when the video rewarded before closing, fail otherwise; either runs
			// once, in the next frame.
			Ads.rewardedVideo(Video, () => calls.Add("finish"), () => calls.Add("fail"));
			Assert.Empty(calls);
			Assert.Equal(1, Count("ad_show", "4", Video));
			Assert.Equal(1, Count("ad_click", "4", Video));
			Host.Frame();
			Assert.Equal(new[] { result }, calls);
			Host.RunFrames(2);
			Assert.Equal(new[] { result }, calls);
			// A new video is loaded after either outcome.
			Assert.True(Ads.isRewardedVideoValid(Video));
		}

		// ---- Resume ad ----

		[Fact]
		public void ResumeShowsTheStaticInterstitial()
		{
			Player p = Start();
			// Two finished levels make the resume ad due; it shows between 0.2 and 0.3 s after
			// resuming.
			GameDataManager.instance.finishLevel(1, 1, 3);
			GameDataManager.instance.finishLevel(1, 2, 3);
			p.Play("pause", "resume", "wait 0.2");
			Assert.Equal(0, Count("ad_show", "2", Static));
			p.Play("wait 0.1");
			Assert.Equal(1, Count("ad_show", "2", Static));
			Assert.Contains("interstitial " + Static + " shown", Log());
		}

		[Theory]
		[InlineData(1, 10000)]
		[InlineData(2, 2000)]
		public void NoResumeAdBeforeEnoughLevelsOrRightAfterAnotherAd(int levels, int msSinceLastAd)
		{
			Player p = Start();
			for (int i = 1; i <= levels; i++)
				GameDataManager.instance.finishLevel(1, i, 3);
			// Dates the last ad msSinceLastAd before now; one finished level, or an ad 2000
			// before, holds the resume ad back.
			Ads.adsFinishTime = Timestamp.getTimestamp() - msSinceLastAd;
			p.Play("pause", "resume", "wait 0.3");
			Assert.Equal(0, Count("ad_show", "2", Static));
		}

		// ---- Push messages ----

		[Fact]
		public void PushTokenAndMessagesAreLogged()
		{
			Player p = Start();
			Assert.Equal(Firebase.LogLevel.Debug, Firebase.FirebaseApp.LogLevel);
			// The message command gives sender, id, then title, body and badge; with only sender
			// and id no notification lines are logged.
			p.Play("token tok123", "message sender1 m1 Hello Body 3");
			string s = Log();
			Assert.Contains("FirebaseManager Received Registration Token: tok123", s);
			Assert.Contains("FirebaseManager Message ID: m1", s);
			Assert.Contains("FirebaseManager Message Badge: 3", s);
			Assert.Contains("FirebaseManager Message Title: Hello", s);
			Assert.Contains("FirebaseManager Message Body: Body", s);

			p.Play("message sender2 m2");
			s = Log();
			Assert.Contains("FirebaseManager Received a new message from: sender2", s);
			Assert.DoesNotContain("Title", s);
		}

		// ---- Native ad panel ----

		[Fact]
		public void NativeAdPanelShowsHidesAndStaysOneAcrossScenes()
		{
			Player p = Start();
			FBNativePanel panel = FBNativePanel.instance;
			p.Play("press FBNativePanel.show");
			Assert.True(panel.panel.activeSelf);
			p.Play("press FBNativePanel.hide");
			Assert.False(panel.panel.activeSelf);
			// After leaving Start and coming back exactly one FBNativePanel exists, the same
			// instance.
			Assert.Contains("FBNativePanel x1", p.Play("scene demo_menu", "scene Start", "frames 1", "count FBNativePanel"));
			Assert.Same(panel, FBNativePanel.instance);
		}

		// ---- Saved settings and events ----

		[Fact]
		public void SettingsSavedInOneRunAreReadBackInTheNext()
		{
			Player p = Start();
			// One star from the rating panel clears NeedRate.
			p.Play("press UICanvasManager.OnRatingClick", "press RatingPanelManager.OnStarBtnClick 1");
			// The same data path is set after Quit, so the reads that follow come from what the
			// first run saved.
			Host.Quit();
			Host.PersistentDataPath = Host.PersistentDataPath;
			Assert.False(GameDataManager.instance.needRate());
			Assert.Contains("NeedRate = 0", p.Play("prefs"));
		}

		[Fact]
		public void CustomPlayerPrefsKeepsEachKindAndDeletes()
		{
			World.Reset();
			CustomPlayerPrefs.SetFloat("f", 1.5f);
			CustomPlayerPrefs.SetString("s", "text");
			CustomPlayerPrefs.SetInt("gone", 1);
			CustomPlayerPrefs.DeleteKey("gone");
			Host.Quit();
			Host.PersistentDataPath = Host.PersistentDataPath;
			Assert.Equal(1.5f, CustomPlayerPrefs.GetFloat("f"));
			Assert.Equal("text", CustomPlayerPrefs.GetString("s"));
			// A deleted int reads as 0, or as the default passed in.
			Assert.Equal(0, CustomPlayerPrefs.GetInt("gone"));
			Assert.Equal(-1, CustomPlayerPrefs.GetInt("gone", -1));
			CustomPlayerPrefs.DeleteAll();
			// DeleteAll clears strings too, so s falls back to its default.
			Assert.Equal("none", CustomPlayerPrefs.GetString("s", "none"));
		}

		[Fact]
		public void EventListenerRunsOnceHoweverOftenItRegistered()
		{
			int runs = 0;
			object got = null;
			Action<EventMessage> listener = m => { runs++; got = m.getParam<string>(); };
			EventManager.instance.register("services_test", listener);
			// Registering the same listener twice still runs it once per notify.
			EventManager.instance.register("services_test", listener);
			EventManager.instance.notify("services_test", new EventMessage { param = "p" });
			Assert.Equal(1, runs);
			Assert.Equal("p", got);
			EventManager.instance.unregister("services_test", listener);
			// After unregistering, a notify with no message runs nothing, and an event nobody
			// registered does not throw.
			EventManager.instance.notify("services_test");
			EventManager.instance.notify("services_test_unknown");
			Assert.Equal(1, runs);
		}
	}
}
