/*
 * Exercises the Start scene through a player that opens it with chosen prefs and then presses
 * buttons, clicks objects, drags and waits. Console output is captured for the whole run: the
 * constructor points Console at log, and Dispose restores the earlier writer and resets the two
 * global flags some cases change. Because xUnit builds a new instance for each test and disposes
 * it afterwards, each test starts with an empty log. Open resets the world, applies the ad load
 * setting and the prefs, opens the scene and drops whatever the opening logged. Log then returns
 * the ad and store lines printed since the last read.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using StartScene;
using GoogleMobileAds.Api;
using Store;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The Start scene, each part run in the example's Start scene through the player.
	/// The services log to the console, which the tests read back for ads and the store.
	/// </summary>
	public class StartSceneTests : IDisposable
	{
		/// <summary>
		/// The toast text shown when the store is not ready; several cases compare toasts against
		/// it.
		/// </summary>
		const string Initializing = "In App Purchase is initializing ,try again later";
		/// <summary>
		/// Product ids for removing ads, unlocking slice mode and the yearly subscription.
		/// </summary>
		const string NoAds = "com.line.physics.collection.noads", Slice = "com.line.physics.collection.slice", Yearly = "com.line.physics.collection.yearly";
		// Today's challenges already counted, so the saved challenge prefs stand.
		static readonly string Today = "DCDate " + GameDataManager.getDateString();
		readonly StringWriter log = new StringWriter();
		/// <summary>
		/// The writer Console had before, kept so Dispose can put it back.
		/// </summary>
		readonly TextWriter console = Console.Out;
		Player p;
		/// <summary>
		/// Open copies this into the ad load-failure switch, so it must be set before Open is
		/// called.
		/// </summary>
		bool failAds;

		public StartSceneTests()
		{
			Console.SetOut(log);
		}

		public void Dispose()
		{
			Console.SetOut(console);
			GlobalConfig.CAN_SUBS = true;
			GlobalConfig.IS_IPHONEX = false;
		}

		/// <summary>A fresh world with the given prefs ("key value"), then the Start scene opened.</summary>
		void Open(params string[] prefs)
		{
			p = World.Reset();
			// The load setting and the prefs are applied before the scene opens, so the scene
			// reads them as it starts.
			AdsStandIn.FailLoads = failAds;
			Pref(prefs);
			p.Open("Start");
			// Clears whatever the opening printed, so Log sees only output from later steps.
			log.GetStringBuilder().Clear();
		}

		static void Pref(params string[] prefs)
		{
			// Each entry splits on spaces into a key and a value. A value that parses as an int
			// becomes an int pref and anything else becomes a string pref, so "LoadStartSceneMode
			// 4" sets 4 and "DCDate 2000-01-01" sets a string. An entry without a space throws on
			// kv[1].
			foreach (string[] kv in prefs.Select(s => s.Split(' ')))
				if (int.TryParse(kv[1], out int n)) PlayerPrefs.SetInt(kv[0], n); else PlayerPrefs.SetString(kv[0], kv[1]);
		}

		string Log()
		{
			string s = log.ToString();
			// Emptying the buffer means each call returns only what was printed since the previous
			// call.
			log.GetStringBuilder().Clear();
			return s;
		}

		static GameObject Go(string name) { return Host.Find(name); }
		/// <summary>
		/// Uses activeInHierarchy, so an object under an inactive parent counts as off.
		/// </summary>
		static bool On(string name) { return Go(name).activeInHierarchy; }
		static string Text(string name) { return Go(name).GetComponent<Text>().text; }
		/// <summary>
		/// Uses Color32's text form, e.g. RGBA(11, 153, 199, 255), so colours compare as 0–255
		/// channels.
		/// </summary>
		static string Rgb(string image) { return ((Color32)Go(image).GetComponent<Image>().color).ToString(); }
		/// <summary>
		/// Keeps the lines printed by the page command that start with "page " and returns the
		/// names after that prefix.
		/// </summary>
		static string[] Pages(string output) { return output.Split('\n').Where(l => l.StartsWith("page ")).Select(l => l.Substring(5).Trim()).ToArray(); }
		static TurnTablePanelController Wheel { get { return Go("LotteryPanel").GetComponent<TurnTablePanelController>(); } }

		// ---- Opening the scene ----

		[Theory]
		[InlineData(0, 0, "StartPage", "RGBA(11, 153, 199, 255)")]
		[InlineData(1, 0, "SelectedPage", "RGBA(11, 153, 199, 255)")]
		[InlineData(2, 11, "SelectedPage", "RGBA(127, 0, 220, 255)")]
		[InlineData(2, 3, "SelectedPage", "RGBA(176, 25, 0, 255)")]
		[InlineData(2, 7, "SelectedPage", "RGBA(11, 153, 199, 255)")]
		[InlineData(3, 0, "TrophyChestPage", "RGBA(11, 153, 199, 255)")]
		[InlineData(4, 0, "ShopPage", "RGBA(255, 255, 255, 255)")]
		[InlineData(9, 0, "StartPage", "RGBA(11, 153, 199, 255)")]
		public void OpeningShowsTheSavedPageInItsChapterColour(int mode, int chapter, string page, string bar)
		{
			// Modes 0 and 9 open the start page, 1 and 2 the chapter pages (2 also shows the level
			// page), 3 the trophy chest and 4 the shop. Chapters 11 and 3 recolour both bars,
			// while chapter 7 and chapter 0 keep the blue; the shop mode turns the bars white.
			Open("LoadStartSceneMode " + mode, "CurrentChapterIndex " + chapter);
			Assert.Equal(new[] { "Background", page }, Pages(p.Play("page")));
			Assert.Equal(mode == 2, On("LevelPage"));
			Assert.Equal(bar, Rgb("TopBar"));
			Assert.Equal(bar, Rgb("LevelBar"));
			Assert.Equal("3", Text("DCLevelLeft"));
			// Quitting resets the saved mode to 0.
			Host.Quit();
			Assert.Equal(0, PlayerPrefs.GetInt("LoadStartSceneMode", -1));
		}

		[Theory]
		[InlineData(5, true)]
		[InlineData(1, false)]
		public void ChapterPageOpeningShowsTheStaticInterstitialThenThePendingSubscriptionPopup(int finished, bool interstitial)
		{
			// Today's popup date is saved first. The pending flag, mode 1 and the finished count
			// are set after the first open and take effect when the scene reloads. Five finished
			// levels show the static interstitial and one does not, but the subscription panel
			// opens either way and the pending flag clears.
			Open("SubsPopupDate " + GameDataManager.getDateString());
			GameSubsUI.instance.NeedShowInStartScene = true;
			Pref("LoadStartSceneMode 1", "FinishLevelsCount " + finished);
			p.Play("scene Start");
			Assert.Equal(interstitial, Log().Contains("interstitial " + AdsHelper.ADMOB_STATIC_INTERSTITIAL_ID + " shown"));
			Assert.True(On("SubsPanel"));
			Assert.False(GameSubsUI.instance.NeedShowInStartScene);
		}

		[Fact]
		public void NoChallengeLeftHidesTheBadgeAndTheSubscriptionPopupComesOnceADayAfterOneSecond()
		{
			// With today's challenges counted and none left, the badge hides. The daily
			// subscription popup opens between 0.9 and 1.1 s and records today's date. A reload on
			// the same day does not show it again.
			Open(Today, "DCTimeLeft 0");
			Assert.False(On("Badge"));
			p.Play("wait 0.9");
			Assert.False(On("SubsPanel"));
			p.Play("wait 0.2");
			Assert.True(On("SubsPanel") && GameSubsUI.instance.DidThisTimeLoginShowSubsUI);
			Assert.Equal(GameDataManager.getDateString(), PlayerPrefs.GetString("SubsPopupDate"));
			GameSubsUI.instance.SetUIVisiable(false, true);
			p.Play("scene Start", "wait 1.1");
			Assert.False(On("SubsPanel"));
		}

		// ---- Page buttons ----

		[Theory]
		[InlineData("OnStartBtnClick", "SelectedPage", "shown")]
		[InlineData("ShowSelectedPage", "SelectedPage", "shown")]
		[InlineData("ShowStartPage", "StartPage", "hidden")]
		[InlineData("ShowTrophyChestPage", "TrophyChestPage", "hidden")]
		[InlineData("ShowShopPage", "ShopPage", "hidden")]
		public void PageButtonsOpenTheirPageWithItsBannerStateAndTheClickSound(string button, string page, string banner)
		{
			// Starting from the shop page, the buttons that open the chapter list show the banner
			// and the others hide it; every button plays the button sound.
			Open("LoadStartSceneMode 4");
			string output = p.Play("press UICanvasManager." + button, "page");
			Assert.Equal(new[] { "Background", page }, Pages(output));
			Assert.Contains("banner " + AdsHelper.ADMOB_BANNER_ID + " " + banner, Log());
			Assert.Equal("button", AudioManager.Instance.audioEffect.lastPlayed);
		}

		[Theory]
		[InlineData(2, false, true)]
		[InlineData(1, false, false)]
		[InlineData(2, true, false)]
		public void TheNcaImageOpensTheChapterPageWithTheInterstitialOnceEnoughLevelsAreFinished(int finished, bool adsOff, bool interstitial)
		{
			// Two finished levels show the interstitial, one does not, and owning no-ads
			// suppresses it. Each time the chapter list opens rather than a level page.
			Open("FinishLevelsCount " + finished, "LoadStartSceneMode 3");
			if (adsOff)
				World.Buy(NoAds);
			string output = p.Play("click NCAImg", "page");
			Assert.Equal(new[] { "Background", "SelectedPage" }, Pages(output));
			Assert.True(On("ChapterPage") && !On("LevelPage"));
			Assert.Equal(interstitial, Log().Contains("interstitial " + AdsHelper.ADMOB_STATIC_INTERSTITIAL_ID + " shown"));
		}

		// ---- Chest button ----

		[Theory]
		[InlineData(true, true, "SubsPanel")]
		[InlineData(true, false, "Toast")]
		[InlineData(false, true, "ShopPage")]
		public void ChestButtonOpensTheSubscriptionUiOrTheShop(bool canSubs, bool queried, string shown)
		{
			Open();
			// CAN_SUBS and the query flag are set after opening and before the click. With
			// subscriptions on and purchases queried, the subscription panel opens; with the query
			// not yet done, the store-not-ready toast shows; with subscriptions off, the shop page
			// opens.
			GlobalConfig.CAN_SUBS = canSubs;
			SubsManager.instance.DidQueryAllSubsPurchases = queried;
			p.Play("press UICanvasManager.OnChestBtnInMenuClick");
			Assert.True(On(shown));
			if (shown == "Toast")
				Assert.Equal(Initializing, Text("Canvas/Toast/Text"));
		}

		// ---- Daily challenge button ----

		[Theory]
		[InlineData(1, 3, "LotteryPanel")]
		[InlineData(1, 0, "LotteryPanel")]
		[InlineData(0, 0, "TrophyChestPage")]
		[InlineData(0, 2, "game")]
		public void DailyChallengeButtonOpensTheLotteryTheTrophyChestOrAChallenge(int firstTime, int left, string shown)
		{
			// A first open always shows the lottery. After that, no challenges left opens the
			// trophy chest, while challenges left start one in the game scene with level type 1
			// and reset the continue count from 5 to 0. FirstTimeOpen ends at 0 in every case.
			Open(Today, "FirstTimeOpen " + firstTime, "DCTimeLeft " + left);
			GameController.continueDailyChallengeCount = 5;
			p.Play("press UICanvasManager.DailyChallengeBtnClick");
			Assert.Equal(0, PlayerPrefs.GetInt("FirstTimeOpen"));
			if (shown == "game") {
				Assert.Equal("game", Host.ActiveScene);
				Assert.Equal(1, GameDataManager.instance.getLevelType());
				Assert.Equal(0, GameController.continueDailyChallengeCount);
			} else {
				Assert.Equal("Start", Host.ActiveScene);
				Assert.True(On(shown));
			}
		}

		// ---- Enter a level ----

		[Theory]
		[InlineData("1_2", "background")]
		[InlineData("2_1", "background2")]
		[InlineData("3_5", "background3")]
		[InlineData("4_1", "background4")]
		[InlineData("11_1", "")]
		public void EnteringALevelPlaysItsChapterMusicAndOpensTheGame(string level, string music)
		{
			// Chapters 1 to 4 play their own background music and chapter 11 plays none. The level
			// type, set to 1 beforehand, returns to 0.
			Open("LevelInNewGame " + level, "LevelType 1");
			AudioSource bg = AudioManager.Instance.audioBG;
			p.Play("press UICanvasManager.EnterGameScene");
			Assert.Equal(music, bg.lastPlayed);
			Assert.Equal(0, GameDataManager.instance.getLevelType());
			Assert.Equal("game", Host.ActiveScene);
		}

		// ---- Rate ----

		[Theory]
		[InlineData(1, false)]
		[InlineData(3, true)]
		[InlineData(5, false)]
		public void RatingStopsPromptsAtOneTwoOrFiveStarsAndFiveOpensTheStore(int stars, bool needRate)
		{
			Open();
			// Ratings of 1 and 5 stars stop further prompts and 3 keeps them; only 5 opens the
			// store URL.
			p.Play("press UICanvasManager.OnRatingClick");
			Assert.True(On("RatingPanel"));
			p.Play("press RatingPanelManager.OnStarBtnClick " + stars);
			Assert.False(Go("RatingPanel").activeSelf);
			Assert.Equal(needRate, GameDataManager.instance.needRate());
			Assert.Equal(stars == 5 ? new[] { GameConfig.GAME_APPSTORE_URL } : new string[0], Host.OpenedUrls.ToArray());
		}

		// ---- Remove ads and restore ----

		[Theory]
		[InlineData(false, false)]
		[InlineData(false, true)]
		[InlineData(true, false)]
		[InlineData(true, true)]
		public void RemovingAdsGoesThroughTheStoreWhichOnlyATestMakesPay(bool fromPanel, bool paid)
		{
			Open();
			// Both the button and the purchase panel send the purchase to the store, but it
			// succeeds only with a grant made beforehand, which turns ads off and saves the IAP
			// pref. On success a toast confirms it and the panel closes; on failure the panel
			// stays open and no toast shows.
			if (paid)
				StoreService.GrantForTest(NoAds);
			if (fromPanel)
				p.Play("press RatingPlugins.ShowPurchasePanel", "press ShowPurchasePanel.OnPurchaseClick");
			else
				p.Play("press UICanvasManager.buyNoAds");
			Assert.Contains("[Store] purchase " + NoAds, Log());
			Assert.Equal(!paid, GameDataManager.instance.adsValid());
			Assert.Equal(paid, AdsManager.instance.userTurnOffAds);
			Assert.Equal(paid ? 1 : 0, PlayerPrefs.GetInt("IAP_" + NoAds));
			Assert.Equal(fromPanel && !paid, Go("PurchasePanel(Clone)") != null);
			GameObject toast = fromPanel ? Go("Toast(Clone)") : Go("Canvas/Toast");
			Assert.Equal(paid, toast != null && toast.activeSelf);
			if (paid)
				Assert.Equal("Successfully Purchased！", toast.GetComponentInChildren<Text>().text);
		}

		[Theory]
		[InlineData(false, false, true, "You Bought It!")]
		[InlineData(false, true, false, Initializing)]
		[InlineData(false, false, false, Initializing)]
		[InlineData(true, false, false, "You Bought It!")]
		[InlineData(true, true, false, Initializing)]
		public void RemovingAdsAgainOrBeforeTheStoreIsReadyOnlyShowsAToast(bool fromPanel, bool adsOn, bool ready, string toast)
		{
			Open();
			if (!adsOn)
				World.Buy(NoAds);
			// No purchase reaches the store here. The button checks readiness first, so a store
			// that is not ready gives the initializing toast even when ads are already off. The
			// panel checks ownership first, so ads already off gives "You Bought It!" even when
			// the store is not ready.
			IAPManager.instance.initialized = ready;
			if (fromPanel)
				p.Play("press RatingPlugins.ShowPurchasePanel", "press ShowPurchasePanel.OnPurchaseClick");
			else
				p.Play("press UICanvasManager.buyNoAds");
			Assert.DoesNotContain("[Store] purchase", Log());
			Assert.Equal(toast, Text(fromPanel ? "Toast(Clone)/Text" : "Canvas/Toast/Text"));
		}

		[Theory]
		[InlineData(null, true, "Restore Finish")]
		[InlineData(NoAds, true, "Restore Finish")]
		[InlineData(Slice, true, "Restore Finish")]
		[InlineData(null, false, Initializing)]
		public void RestoreRecordsWhatTheStoreFinds(string owned, bool ready, string toast)
		{
			Open();
			if (owned != null)
				StoreService.GrantForTest(owned);
			// A ready store finishes the restore and records what it was granted. No-ads and slice
			// both turn ads off, and only slice unlocks slice mode. A store that is not ready
			// shows the initializing toast instead, and in every case the toast is gone by 2.1 s.
			IAPManager.instance.initialized = ready;
			p.Play("press UICanvasManager.restore");
			Assert.Equal(toast, Text("Canvas/Toast/Text"));
			Assert.Equal(owned == null, GameDataManager.instance.adsValid());
			Assert.Equal(owned == Slice, GameDataManager.instance.didUnlockSliceMode());
			p.Play("wait 2.1");
			Assert.False(On("Canvas/Toast"));
		}

		[Fact]
		public void APersonsCommandsPassNoPurchaseAndReachNoStandInHook()
		{
			Open();
			string output = p.Play("pref SliceModeUnlocked 1", "pref AdsValid 0", "pref IAP_" + Slice + " 1", "set AdsManager.userTurnOffAds True",
				"set GoogleMobileAds.Api.AdsStandIn.FailLoads True", "press UnlockSlicePanelController.Unlock", "scene CutGameMenu", "click Level11_2");
			// Each of the eight commands prints a refused line. None of them sets a pref, changes
			// the ad or purchase state, or leaves the Start scene.
			Assert.Equal(8, output.Split('\n').Count(l => l.StartsWith("refused: ")));
			Assert.False(GameDataManager.instance.didUnlockSliceMode() || !GameDataManager.instance.adsValid() || AdsManager.instance.userTurnOffAds);
			Assert.False(AdsStandIn.FailLoads || PlayerPrefs.HasKey("IAP_" + Slice));
			Assert.Equal("Start", Host.ActiveScene);
		}

		// ---- Start page setting ----

		[Theory]
		[InlineData(27, 2, 3, true, false, true)]
		[InlineData(27, 3, 3, false, true, true)]
		[InlineData(30, 0, 0, false, false, false)]
		public void TheDailyChallengeButtonUnlocksAtThirtyStarsAndTheShopButtonShowsTheSubscription(int lineStars, int sliceStars, int left, bool locked, bool circle, bool canSubs)
		{
			// Subscriptions are set before Open because the scene reads them when it opens.
			GlobalConfig.CAN_SUBS = canSubs;
			// Saves lineStars / 3 chapter levels at 3 stars each, five per chapter, so 27 covers
			// levels 1_1 to 1_5 and 2_1 to 2_4. Adding the slice stars, a total of 29 keeps the
			// challenge button locked and 30 unlocks it. The circle shows only in the case that is
			// unlocked with challenges left.
			Open(Enumerable.Range(0, lineStars / 3).Select(i => "LevelStar_" + (1 + i / 5) + "_" + (1 + i % 5) + " 3")
				.Concat(new[] { Today, "CutLevelStar_11_1 " + sliceStars, "DCTimeLeft " + left }).ToArray());
			Assert.Equal(locked, !Go("DCBtn").GetComponent<Button>().interactable);
			Assert.Equal(locked, On("DCBtn/LockImg"));
			Assert.Equal(circle, On("Circle"));
			// The shop button carries the subscription sprites only when subscriptions are on;
			// otherwise it has no sprite.
			Assert.Equal(canSubs ? "menu_subs" : null, Go("ShopBtn").GetComponent<Image>().sprite?.name);
			Assert.Equal(canSubs ? "menu_subs_pressed" : null, Go("ShopBtn").GetComponent<Button>().spriteState.pressedSprite?.name);
		}

		// ---- Slice chapter card ----

		[Theory]
		[InlineData(2, "2/5")]
		[InlineData(5, "5/5")]
		public void TheSliceCardShowsPassedLevelsAndFollowsTheUnlockEachFrame(int passed, string text)
		{
			Open("LoadStartSceneMode 1");
			// The stars are saved after the scene opens, so the card reads them when the chapter
			// page is shown again.
			for (int level = 1; level <= passed; level++)
				PlayerPrefs.SetInt("CutLevelStar_11_" + level, 1);
			p.Play("press UICanvasManager.ShowStartPage", "press UICanvasManager.ShowChapterPage");
			Assert.Equal(text, Text("LevelPass"));
			// The locked card shows its lock and animation and hides the count. Buying slice flips
			// all three within one frame, without a reload.
			Assert.True(On("Chapter_11/LockImg") && On("Ani") && !On("LevelPass"));
			World.Buy(Slice);
			p.Play("frames 1");
			Assert.True(!On("Chapter_11/LockImg") && !On("Ani") && On("LevelPass"));
		}

		[Fact]
		public void TheBoughtSliceCardLeadsThroughItsLevelPageIntoTheSlicingGame()
		{
			Open("LoadStartSceneMode 1");
			World.Buy(Slice);
			// Clicking the bought card saves chapter 11 and opens its level page in the purple
			// bar. From there, Level11_2 starts that level in CutGame.
			p.Play("click Click");
			Assert.Equal(11, PlayerPrefs.GetInt("CurrentChapterIndex"));
			Assert.True(On("LevelPage") && !On("ChapterPage"));
			Assert.Equal("RGBA(127, 0, 220, 255)", Rgb("LevelBar"));
			p.Play("click Level11_2", "frames 2");
			Assert.Equal("CutGame", Host.ActiveScene);
			Assert.Equal("11_2", LevelDes.instance.levelResName);
			Assert.Equal("Level 2", Text("LevelLabel"));
		}

		[Theory]
		[InlineData(true, "SubsPanel")]
		[InlineData(false, "UnlockSlicePanel")]
		public void ClickingTheLockedSliceCardOffersTheSubscriptionOrTheUnlockPanel(bool canSubs, string shown)
		{
			Open("LoadStartSceneMode 1");
			GlobalConfig.CAN_SUBS = canSubs;
			p.Play("click Click");
			Assert.True(On(shown));
			Assert.False(On(canSubs ? "UnlockSlicePanel" : "SubsPanel"));
		}

		[Theory]
		[InlineData(false, true)]
		[InlineData(true, true)]
		[InlineData(false, false)]
		public void BuyingSliceModeUnlocksTheCardOnlyWhenPaid(bool paid, bool ready)
		{
			Open("LoadStartSceneMode 1");
			// Subscriptions are off so that the unlock panel opens. A granted purchase unlocks
			// slice mode, turns ads off and clears the card's lock. An unpaid purchase on a ready
			// store leaves the panel open, while a store that is not ready closes it and shows the
			// initializing toast.
			GlobalConfig.CAN_SUBS = false;
			if (paid)
				StoreService.GrantForTest(Slice);
			IAPManager.instance.initialized = ready;
			p.Play("click Click", "press UnlockSlicePanelController.PuchaseSliceClick");
			Assert.Equal(paid, GameDataManager.instance.didUnlockSliceMode());
			Assert.Equal(!paid, GameDataManager.instance.adsValid());
			Assert.Equal(paid, AdsManager.instance.userTurnOffAds);
			Assert.Equal(paid, !On("Chapter_11/LockImg"));
			Assert.Equal(!paid && ready, On("UnlockSlicePanel"));
			Assert.Equal(!ready, On("Canvas/Toast") && Text("Canvas/Toast/Text") == Initializing);
		}

		// ---- Trophy chest ----

		[Theory]
		[InlineData(13, 2, "13/20", 0.65f, "Collect 20 trophies to open.")]
		[InlineData(0, 0, "0/10", 0f, "Collect 10 trophies to open.")]
		[InlineData(35, 1, "35/30", 1f, "Collect 30 trophies to open.")]
		public void TheTrophyChestShowsProgressAndTheCountdownOnceNoChallengeIsLeft(int trophies, int left, string count, float fill, string notice)
		{
			// The goal follows the trophy count: 0 needs 10, 13 needs 20 and 35 needs 30. The fill
			// is count / goal capped at 1, e.g. 13 / 20 = 0.65. With no challenge left the
			// countdown and home button show, otherwise the entrance shows; in every case the
			// countdown text reads h : mm : ss under 24 hours.
			Open(Today, "DCTrophyCount " + trophies, "DCTimeLeft " + left);
			p.Play("press UICanvasManager.ShowTrophyChestPage", "frames 1");
			Assert.Equal(count, Text("TrophyCount"));
			Assert.Equal(fill, Go("TrophyFill").GetComponent<Image>().fillAmount, 3);
			Assert.Equal(notice, Text("TrophyNotice"));
			Assert.Equal(left == 0, On("CountdownText") && On("HomeBtn"));
			Assert.Equal(left != 0, On("DCEntrance"));
			Assert.Matches(@"^([0-9]|1[0-9]|2[0-3]) : [0-5][0-9] : [0-5][0-9]$", Text("CountdownText"));
		}

		[Fact]
		public void ANewDayReplacesTheCountdownWithTheReloginNotice()
		{
			Open(Today, "DCTimeLeft 0", "LoadStartSceneMode 3");
			// DCDate is moved to a past day while the scene runs. The countdown still shows at 9
			// s, and by about 10 s the re-login notice has replaced it.
			p.Play("frames 1", "pref DCDate 2000-01-01", "wait 9");
			Assert.True(On("CountdownText"));
			p.Play("wait 1.1");
			Assert.Equal("  Re-login Please", Text("NCAText"));
			Assert.False(On("CountdownText"));
			// Leaving the scene lets go of the page: the next new day reaches no destroyed text.
			p.Play("scene demo_menu");
			Assert.Null(DailyChallengeDataManager.Instance.EnterAnotherDay);
		}

		[Theory]
		[InlineData(false, 0, 0, 1)]
		[InlineData(true, -133, 133, 1.2f)]
		public void OnIPhoneXTheTrophyPageMovesDownAndItsBarUp(bool iPhoneX, float pageY, float barY, float scale)
		{
			// IS_IPHONEX is read when the scene opens, so it is set before Open, and Dispose
			// resets it.
			GlobalConfig.IS_IPHONEX = iPhoneX;
			Open("LoadStartSceneMode 3");
			Assert.Equal(pageY, Go("TrophyChestPage").GetComponent<RectTransform>().anchoredPosition.y);
			Assert.Equal(barY, Go("Bar").GetComponent<RectTransform>().anchoredPosition.y);
			Assert.Equal(scale, Go("Bar").transform.localScale.x, 3);
		}

		// ---- Reward panel ----

		[Theory]
		[InlineData(9, "")]
		[InlineData(10, "Classic")]
		[InlineData(29, "Classic Monkey")]
		[InlineData(30, "Classic Monkey Panda")]
		public void TheRewardPanelHoldsTheUnlockedCryEmojis(int trophies, string emojis)
		{
			Open("DCTrophyCount " + trophies, "LoadStartSceneMode 3");
			// At 9 trophies the holders are empty, 10 adds Classic, 29 adds Monkey and 30 adds
			// Panda. Holders fill in order from 0, and the two frames let the panel fill.
			p.Play("frames 2");
			string[] held = Enumerable.Range(0, 3).Select(i => Go("Holder" + i).transform).Where(h => h.childCount > 0)
				.Select(h => h.GetChild(0).GetComponent<CryEmojiBase>().emojiName).ToArray();
			Assert.Equal(emojis, string.Join(" ", held));
		}

		[Fact]
		public void TappingAnEmojiPlaysItAndShowsItsDescriptionUntilTappedAgainOrFiveSeconds()
		{
			Open("DCTrophyCount 30", "LoadStartSceneMode 3");
			// Tapping an emoji plays its animation and sound, marks it selected and shows its
			// description.
			p.Play("frames 2", "click Monkey_Cry(Clone)/Face");
			Assert.Equal("Brown", Go("Monkey_Cry(Clone)/Anim").GetComponent<Animator>().playedState);
			Assert.Equal("shout2", AudioManager.Instance.audioEffect.lastPlayed);
			Assert.True(On("Monkey_Cry(Clone)/Selected") && On("RewardDescription"));
			Assert.Equal("Scared emoji will be triggered when falling from high places.", Text("RewardDescription/Text"));
			// Tapping another emoji moves the selection, and tapping the selected one again clears
			// both the selection and the description.
			p.Play("click Classic_Cry(Clone)/Face");
			Assert.True(On("Classic_Cry(Clone)/Selected") && !On("Monkey_Cry(Clone)/Selected"));
			p.Play("click Classic_Cry(Clone)/Face");
			Assert.False(On("Classic_Cry(Clone)/Selected") || On("RewardDescription"));
			// Left alone, the description stays through 4.9 s and is gone by 5.1 s.
			p.Play("click Panda_Cry(Clone)/Face", "wait 4.9");
			Assert.Equal("Green", Go("Panda_Cry(Clone)/Anim").GetComponent<Animator>().playedState);
			Assert.True(On("RewardDescription"));
			p.Play("wait 0.2");
			Assert.False(On("Panda_Cry(Clone)/Selected") || On("RewardDescription"));
		}

		// ---- Lottery wheel ----

		[Fact]
		public void TheFirstTapSpinsTheGuaranteedPrizeAndAVideoSpinsAgain()
		{
			Open("CurrentChapterIndex 2");
			// Seed 3 fixes the draw. The wheel offers six prizes covering grades 1 to 4, each slot
			// shows its prize's content, and the credit starts at 10.
			p.Play("seed 3", "press UICanvasManager.DailyChallengeBtnClick");
			TurnTablePanelController wheel = Wheel;
			Assert.Equal(6, wheel.RandomSelectedPrizes.Count);
			Assert.Equal(new[] { 1, 2, 3, 4 }, wheel.RandomSelectedPrizes.Select(x => x.grade).Distinct().OrderBy(g => g));
			for (int i = 0; i < 6; i++)
				Assert.Equal(wheel.RandomSelectedPrizes[i].content, Text("Slot" + (i + 1) + "/Text"));
			Assert.Equal(10, PlayerPrefs.GetInt("TURNTABLECREDIT"));

			// Clicking the dial and dragging spends the free spin. It wins a grade-4 prize, drops
			// the credit to 0 and hides the free notice. After 4.1 s the skin or coin panel and
			// the spin-again button are showing.
			p.Play("click Dial", "drag 0 0 0 0 1");
			Prize first = wheel.CurrenAward;
			Assert.Equal(4, first.grade);
			Assert.False(On("FreeNotice"));
			Assert.Equal(0, PlayerPrefs.GetInt("TURNTABLECREDIT"));
			p.Play("wait 4.1");
			Assert.True(On(first.type == AwardType.Skin ? "SkinPanel" : "CoinPanel"));
			Assert.True(On("SpinAgainBtn"));

			// Spinning again shows a rewarded video and wins a different prize. The credit becomes
			// 4 minus that prize's grade, and the first prize's slot is masked.
			p.Play("drag 0 0 0 0 1", "press TurnTablePanelController.OnSpinAgainClick");
			Assert.Contains("rewarded video " + AdsHelper.ADMOB_REWARDVIDEO_ID + " shown", Log());
			Prize second = wheel.CurrenAward;
			Assert.NotSame(first, second);
			Assert.Equal(4 - second.grade, PlayerPrefs.GetInt("TURNTABLECREDIT"));
			Assert.True(On("Slot" + (wheel.RandomSelectedPrizes.IndexOf(first) + 1) + "/Mask"));
			// Skins won are unlocked, and coins won add up to TotalCoin.
			foreach (Prize won in new[] { first, second }.Where(x => x.type == AwardType.Skin))
				Assert.Equal(1, PlayerPrefs.GetInt("SkinUnlock_" + won.content));
			Assert.Equal(new[] { first, second }.Where(x => x.type == AwardType.Coin).Sum(x => int.Parse(x.content)), PlayerPrefs.GetInt("TotalCoin"));

			// Closing destroys the lottery panel within a frame.
			p.Play("wait 4.1", "press TurnTablePanelController.OnClosedClick", "frames 1");
			Assert.Null(Go("LotteryPanel"));
		}

		// After one prize of each grade the filler slots draw 25/50/15/10 percent of grades 1 to 4.
		[Fact]
		public void TheFillerSlotsDrawEachGradeByItsShare()
		{
			// Index 0 stays unused so grades 1 to 4 are counted in place; 20 seeds give 120 prizes
			// in all.
			int[] grades = new int[5];
			for (int seed = 0; seed < 20; seed++) {
				Open();
				p.Play("seed " + seed, "press UICanvasManager.DailyChallengeBtnClick");
				foreach (Prize prize in Wheel.RandomSelectedPrizes)
					grades[prize.grade]++;
			}
			Assert.True(grades[3] > 20 && grades[2] > grades[4], string.Join(" ", grades));
		}

		[Theory]
		[InlineData("CloseBtn")]
		[InlineData("Pointer")]
		public void ATapOnTheCloseButtonOrPointerDoesNotSpendTheFreeSpin(string selected)
		{
			Open();
			// A tap on either of these does not spin, so there is no award and the free notice
			// stays.
			p.Play("press UICanvasManager.DailyChallengeBtnClick", "click " + selected, "drag 0 0 0 0 1");
			Assert.Null(Wheel.CurrenAward);
			Assert.True(On("FreeNotice"));
		}

		[Theory]
		[InlineData(1, 0, false)]
		[InlineData(11, 0, false)]
		[InlineData(1, 30, true)]
		public void ProgressBeyondTheChaptersUnlockedSkinsAddsADuplicateGradeFourPrize(int chapter, int passed, bool duplicate)
		{
			// chapterAndLevels is static, so its original count is saved and restored in finally,
			// and it is widened to 30 levels when needed. Passing all 30 chapter-1 levels while on
			// chapter 1 adds two grade-4 repeat prizes with the same content. With no progress,
			// chapter 1 and chapter 11 add none, and there are six prizes in every case.
			int levels = GameDataManager.chapterAndLevels[1];
			try {
				GameDataManager.chapterAndLevels[1] = Math.Max(levels, passed);
				Open("CurrentChapterIndex " + chapter);
				for (int level = 1; level <= passed; level++)
					PlayerPrefs.SetInt("LevelStar_1_" + level, 1);
				p.Play("press UICanvasManager.DailyChallengeBtnClick");
				Prize[] repeats = Wheel.RandomSelectedPrizes.Where(x => x.isRepeatPrize).ToArray();
				Assert.Equal(6, Wheel.RandomSelectedPrizes.Count);
				Assert.Equal(duplicate ? 2 : 0, repeats.Length);
				Assert.True(repeats.All(x => x.grade == 4 && x.content == repeats[0].content));
			} finally {
				GameDataManager.chapterAndLevels[1] = levels;
			}
		}

		[Theory]
		[InlineData(7)]
		[InlineData(12)]
		public void AnOrdinarySpinAddsFourMinusTheGradeToTheCreditAndTenOrMoreGuaranteesGradeFour(int credit)
		{
			// ISFIRSTLOTTERY 1 makes this an ordinary spin. Below 10 the credit grows by 4 minus
			// the grade won, so 7 with a grade-2 win gives 9. At 12 the win is grade 4 and the
			// credit resets to 0.
			Open("ISFIRSTLOTTERY 1", "TURNTABLECREDIT " + credit);
			p.Play("seed 5", "press UICanvasManager.DailyChallengeBtnClick", "drag 0 0 0 0 1");
			Prize won = Wheel.CurrenAward;
			if (credit >= 10)
				Assert.Equal(4, won.grade);
			Assert.Equal(credit >= 10 ? 0 : credit + 4 - won.grade, PlayerPrefs.GetInt("TURNTABLECREDIT"));
		}

		[Theory]
		[InlineData(false, false, "NoVideoToast")]
		[InlineData(false, true, "spin")]
		[InlineData(true, false, "spin")]
		public void SpinAgainNeedsAVideoUnlessSubscribed(bool subscribed, bool video, string result)
		{
			// Set before Open so failed loads apply from the start.
			failAds = !video;
			Open();
			if (subscribed) {
				StoreService.GrantForTest(Yearly);
				// Calling init makes the subscription manager pick up the granted yearly
				// subscription.
				SubsManager.instance.init();
			}
			p.Play("press UICanvasManager.DailyChallengeBtnClick", "drag 0 0 0 0 1", "wait 4.1");
			// Without a subscription, the spin-again button shows its image when a video is loaded
			// and a loading sign when none is; with a subscription it shows neither.
			Assert.Equal(!subscribed && video, On("SpinAgainBtn/Image"));
			Assert.Equal(!subscribed && !video, On("SpinAgainBtn/Loading"));
			// Drops earlier output so that only the spin-again click is checked below.
			Log();
			Prize first = Wheel.CurrenAward;
			p.Play("press TurnTablePanelController.OnSpinAgainClick");
			// A loaded video or a subscription spins again, while neither shows the no-video toast
			// instead. The video is shown only for the unsubscribed spin.
			Assert.Equal(result == "spin", Wheel.CurrenAward != first);
			Assert.Equal(result == "NoVideoToast", On("NoVideoToast"));
			Assert.Equal(video && !subscribed, Log().Contains("rewarded video " + AdsHelper.ADMOB_REWARDVIDEO_ID + " shown"));
		}

		// ---- The camera's chapter ----

		[Fact]
		public void TheCameraFollowsTheSavedChapter()
		{
			Open("CurrentChapterIndex 3");
			// The chapter field is private, so it is read through reflection. One frame after the
			// pref changes, the camera's skin manager holds the new chapter.
			FieldInfo chapter = typeof(StartSceneSkinManager).GetField("currentChapterIndex", BindingFlags.Instance | BindingFlags.NonPublic);
			StartSceneSkinManager skin = Go("MainCamera").GetComponent<StartSceneSkinManager>();
			Assert.Equal(3, chapter.GetValue(skin));
			p.Play("pref CurrentChapterIndex 11", "frames 1");
			Assert.Equal(11, chapter.GetValue(skin));
		}
	}
}
