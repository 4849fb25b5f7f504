// Stand-in for the mobile ads SDK (pre-6.0 plugin API): a load fills on the next frame, shows raise their events in order.
using System;

namespace GoogleMobileAds.Api
{
	// Test hooks: only a test's own call sets them (ClickOnShow: a shown ad is clicked).
	public static class AdsStandIn
	{
		public static bool FailLoads;
		public static bool CloseWithoutReward;
		public static bool ClickOnShow;

		public static void Reset ()
		{
			FailLoads = false;
			CloseWithoutReward = false;
			ClickOnShow = false;
			RewardBasedVideoAd.Instance = new RewardBasedVideoAd ();
		}

		// Answers a load on the next frame, as the SDK answers later: filled unless FailLoads.
		internal static void Load (string kind, string id, Action filled, Action<AdFailedToLoadEventArgs> failed)
		{
			bool fill = !FailLoads;
			UnityEngine.Engine.nextFrame.Add (() => {
				Console.WriteLine ("[Ads] " + kind + " " + id + (fill ? " loaded" : " failed to load: stand-in: no fill"));
				if (fill)
					filled ();
				else
					failed (NoFill ());
			});
		}

		internal static AdFailedToLoadEventArgs NoFill ()
		{
			return new AdFailedToLoadEventArgs { Message = "stand-in: no fill" };
		}
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build ()
			{
				return new AdRequest ();
			}
		}
	}

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize ();
	}

	public enum AdPosition { Bottom }

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class MobileAds
	{
		public static void Initialize (string appId)
		{
			// This only prints here; the real call starts the ads SDK for this app id.
			Console.WriteLine ("[Ads] MobileAds.Initialize " + appId);
		}
	}

	public class BannerView
	{
		string adUnitId;

		// Stand-in read-back: true after Show, false after Hide.
		public bool visible;

		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		/// <summary>
		/// This ignores adSize and position; the real banner takes that size and sits at that
		/// screen position.
		/// </summary>
		public BannerView (string adUnitId, AdSize adSize, AdPosition position)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd (AdRequest request)
		{
			AdsStandIn.Load ("banner", adUnitId, () => OnAdLoaded?.Invoke (this, EventArgs.Empty), e => OnAdFailedToLoad?.Invoke (this, e));
		}

		public void Show ()
		{
			visible = true;
			Console.WriteLine ("[Ads] banner " + adUnitId + " shown");
			if (AdsStandIn.ClickOnShow)
				OnAdLeavingApplication?.Invoke (this, EventArgs.Empty);
		}

		public void Hide ()
		{
			visible = false;
			Console.WriteLine ("[Ads] banner " + adUnitId + " hidden");
		}
	}

	public class InterstitialAd
	{
		string adUnitId;
		bool loaded, destroyed;

		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public InterstitialAd (string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd (AdRequest request)
		{
			AdsStandIn.Load ("interstitial", adUnitId, () => {
				if (destroyed)
					return;
				loaded = true;
				OnAdLoaded?.Invoke (this, EventArgs.Empty);
			}, e => OnAdFailedToLoad?.Invoke (this, e));
		}

		public bool IsLoaded ()
		{
			return loaded;
		}

		// A shown interstitial is used up.
		public void Show ()
		{
			if (!loaded)
				return;
			loaded = false;
			Console.WriteLine ("[Ads] interstitial " + adUnitId + " shown");
			// Opening, leaving and closing all fire within this call here; with the real SDK,
			// OnAdClosed comes only once the user dismisses the ad.
			OnAdOpening?.Invoke (this, EventArgs.Empty);
			if (AdsStandIn.ClickOnShow)
				OnAdLeavingApplication?.Invoke (this, EventArgs.Empty);
			OnAdClosed?.Invoke (this, EventArgs.Empty);
		}

		public void Destroy ()
		{
			loaded = false;
			destroyed = true;
		}
	}

	public class RewardBasedVideoAd
	{
		public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd ();

		string adUnitId;
		bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdRewarded, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		internal RewardBasedVideoAd ()
		{
		}

		public void LoadAd (AdRequest request, string adUnitId)
		{
			this.adUnitId = adUnitId;
			AdsStandIn.Load ("rewarded video", adUnitId, () => {
				loaded = true;
				OnAdLoaded?.Invoke (this, EventArgs.Empty);
			}, e => OnAdFailedToLoad?.Invoke (this, e));
		}

		public bool IsLoaded ()
		{
			return loaded;
		}

		public void Show ()
		{
			if (!loaded)
				return;
			loaded = false;
			Console.WriteLine ("[Ads] rewarded video " + adUnitId + " shown" + (AdsStandIn.CloseWithoutReward ? ", closed without reward" : ", rewarded"));
			// As with the interstitial, every event fires inside Show here; the real SDK rewards
			// and closes only as the user watches and dismisses the video.
			OnAdOpening?.Invoke (this, EventArgs.Empty);
			OnAdStarted?.Invoke (this, EventArgs.Empty);
			if (!AdsStandIn.CloseWithoutReward)
				OnAdRewarded?.Invoke (this, EventArgs.Empty);
			if (AdsStandIn.ClickOnShow)
				OnAdLeavingApplication?.Invoke (this, EventArgs.Empty);
			OnAdClosed?.Invoke (this, EventArgs.Empty);
		}
	}

	public class UnifiedNativeAd
	{
		/// <summary>
		/// This body is empty here; the real call releases the native ad's resources.
		/// </summary>
		public void Destroy ()
		{
		}
	}

	public class UnifiedNativeAdEventArgs : EventArgs
	{
		public UnifiedNativeAd nativeAd { get; set; }
	}

	public class AdLoader
	{
		string adUnitId;

		public event EventHandler<UnifiedNativeAdEventArgs> OnUnifiedNativeAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		AdLoader (string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd (AdRequest request)
		{
			AdsStandIn.Load ("native", adUnitId, () => OnUnifiedNativeAdLoaded?.Invoke (this, new UnifiedNativeAdEventArgs { nativeAd = new UnifiedNativeAd () }), e => OnAdFailedToLoad?.Invoke (this, e));
		}

		public class Builder
		{
			string adUnitId;

			public Builder (string adUnitId)
			{
				this.adUnitId = adUnitId;
			}

			public Builder ForUnifiedNativeAd ()
			{
				return this;
			}

			public AdLoader Build ()
			{
				return new AdLoader (adUnitId);
			}
		}
	}
}

namespace GoogleMobileAds.Api.Mediation.AppLovin
{
	public class AppLovin
	{
		public static void Initialize ()
		{
			System.Console.WriteLine ("[Ads] AppLovin.Initialize");
		}
	}
}
