/*
 * Drives the line game through a scripted player: each test resets the world, writes the level and
 * its type to saved prefs, runs setup commands and opens scene "game", then plays touches,
 * triggers, waits and button presses and checks the HUD, dialogs, saved prefs and game objects.
 * The helpers find objects by name through the host, and Play returns the text written by its
 * page, print and prefs commands, which tests search for expected fragments. Static switches set
 * by the commands outlive a test, so Dispose puts them back and rebuilds the level order table
 * after each one.
 */
using System;
using System.Linq;
using Example;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The line-drawing game (scene "game"): level start, ink, win, fail, hints, navigation, level
	/// pieces and the screenshot tool, run through the example's scene builder and player.
	/// </summary>
	public class LineGameTests : IDisposable
	{
		/// <summary>
		/// xUnit calls this after each test; the flags, tool mode and screenshot counters below are
		/// statics that "set" commands and the screenshot tool change, so without the reset they
		/// would carry into the next test.
		/// </summary>
		public void Dispose()
		{
			GlobalConfig.IS_IPHONEX = GlobalConfig.EASY_WIN = false;
			GameController.isDailyChallengeLevelTest = false;
			LineSceneBuilder.ScreenShotTool = 0;
			ScreenShotHelper.isBegin = false;
			ScreenShotHelper.rowCount = 3;
			// Rebuilds the order table from the remote config's level order so every test starts
			// from the same order.
			GameDataManager.InitOrderTable(FirebaseRemoteConfig.instance.getLevelOrder());
		}

		/// <summary>Opens scene "game" on a level ("d": today's daily challenge) after the given
		/// player commands ("novideo": every ad load fails; "noads": no-ads bought).</summary>
		static Player Open(string level = "1_1", params string[] commands)
		{
			// The previous-level markers go to -1 so no earlier level is carried over from another
			// test.
			Player p = World.Reset();
			GameController.preMainLevel = GameController.preLevel = -1;
			PlayerPrefs.SetString("LevelInNewGame", level);
			// Only "d" is saved as type 1, the daily challenge; every other level, 99_1 too, is
			// saved as 0.
			PlayerPrefs.SetInt("LevelType", level == "d" ? 1 : 0);
			// Commands run before the scene opens, so ad failures, a no-ads purchase, prefs and
			// "set" switches are in place when the game starts; any other command goes to the
			// player as is.
			foreach (string c in commands)
				if (c == "novideo") AdsStandIn.FailLoads = true; else if (c == "noads") World.Buy("com.line.physics.collection.noads"); else p.Play(c);
			p.Open("game");
			// One frame lets the scene's start code run before the test looks at it.
			p.Play("frames 1");
			return p;
		}

		static GameUIController UI { get { return GameUIController.instance; } }
		static GameObject Find(string name) { return Host.Find(name); }
		/// <summary>
		/// Checks activeInHierarchy, so an object under a hidden parent counts as hidden; a missing
		/// object counts as not shown.
		/// </summary>
		static bool Shown(string name) { return Find(name) != null && Find(name).activeInHierarchy; }
		static T Get<T>(string name) { return Find(name).GetComponent<T>(); }
		/// <summary>
		/// The winning trigger: the Character touching the Target.
		/// </summary>
		const string Win = "trigger Character Target";

		// ---- level start ----

		[Fact]
		public void LevelStartShowsTheCommonHud()
		{
			// Play returns what "page" and each "print" write, so the HUD is checked as text
			// fragments.
			string hud = Open("1_5").Play("page", "print TopMenu", "print InkContent", "print DifficultyContent");
			Assert.Equal(LevelDes.LevelType.Default, LevelDes.instance.levelType);
			Assert.Equal(5, LevelDes.instance.order);
			// Level 1_5 shows its number, a full ink bar at 100%, its pass rate and the very-hard
			// label and icon.
			foreach (string s in new[] { "page PassLevelBtn", "text=\"Level 5\"", "slider=1", "text=\"100%\"", "text=\"38% Pass\"", "text=\"Very Hard\"", "image=very_hard " })
				Assert.Contains(s, hud);
			Assert.Equal(new Color(1, 72f / 255f, 0, 1), UI.hardText.color);
		}

		/// <summary>
		/// Difficulty label and icon for a chapter level; a LevelStar pref of 2 turns the hard icon
		/// into its passed form.
		/// </summary>
		[Theory]
		[InlineData("1_1", null, null, "easy")]
		[InlineData("1_3", null, "Hard", "hard")]
		[InlineData("1_3", "pref LevelStar_1_3 2", "Hard", "hard_pass")]
		public void DifficultyComesFromTheLineTables(string level, string pref, string label, string icon)
		{
			// "frames 0" is an empty step used when a case has no pref to set.
			Open(level, pref ?? "frames 0");
			Assert.Equal(label != null, Shown("DifficultyLabel"));
			// With no label the text stays empty and the label object is hidden.
			Assert.Equal(label ?? "", UI.difficultyText.text);
			Assert.Equal(icon, UI.hardIcon.sprite.name);
		}

		/// <summary>
		/// The interesting level 99_1 and the daily challenge both drop the difficulty, pass button
		/// and ink bar; "d" loads the first challenge level, d_1_1.
		/// </summary>
		[Theory]
		[InlineData("99_1", "Level 1", LevelDes.LevelType.InterestringLevel, "99_1")]
		[InlineData("d", "Challenge 1", LevelDes.LevelType.DailyChallenge, "d_1_1")]
		public void OtherLevelTypesShowNoDifficultyNorInk(string level, string label, LevelDes.LevelType type, string res)
		{
			Player p = Open(level);
			Assert.Equal(type, LevelDes.instance.levelType);
			Assert.Equal(res, LevelDes.instance.levelResName);
			Assert.Equal(label, UI.levelLable.text);
			Assert.False(Shown("DifficultyContent") || Shown("PassLevelBtn") || Shown("InkBar"));
			Assert.Equal(type == LevelDes.LevelType.DailyChallenge, Shown("ChallengeBanner"));
			// Waits past the banner's 1.5 s and draws a 6-unit line, which on a chapter level
			// would cost 45 ink; here usedInk stays 0.
			p.Play("wait 1.5", "swipe -3 0 3 0 6");
			Assert.False(Shown("ChallengeBanner"));
			Assert.Equal(0, UI.inkController.usedInk);
		}

		/// <summary>
		/// FinishLevelsCount 0 gives a free hint with the plain icon; at 2 the hint needs a video
		/// unless no-ads was bought, and the win and fail buttons show the ad icon only in the
		/// video case.
		/// </summary>
		[Theory]
		[InlineData(0, 1, "hint")]
		[InlineData(2, 1, "hint_video")]
		[InlineData(2, 0, "hint")]
		public void HintIconShowsAVideoOnlyWhenTheHintCostsOne(int finished, int adsValid, string icon)
		{
			Open("1_1", "pref FinishLevelsCount " + finished, adsValid == 1 ? "frames 0" : "noads");
			Assert.Equal(icon, UI.HintIconInTopBar.sprite.name);
			Assert.Equal(icon == "hint_video", UI.adsIconInWinDialogBtn.activeSelf && UI.adsIconInFailDialogBtn.activeSelf);
		}

		[Theory]
		[InlineData(2, false)]
		[InlineData(3, true)]
		public void HintIsHighlightedAfterTheRetries(int restarts, bool highlighted)
		{
			// Each restart through the editor button adds one to retryCount; the hint highlight
			// appears at the third.
			Player p = Open();
			for (int i = 0; i < restarts; i++)
				p.Play("press GameUIController.RestartInEditor", "wait 0.5");
			Assert.Equal(restarts, LevelDes.instance.retryCount);
			Assert.Equal(highlighted, Shown("HighLight"));
		}

		/// <summary>
		/// 1125 x 2436 is taller than 16:9, so both dialogs scale up; 1200 x 1920 is wider than
		/// 16:9 and keeps scale 1.
		/// </summary>
		[Theory]
		[InlineData(1125, 2436, 1.2232f)]
		[InlineData(1200, 1920, 1f)]
		public void DialogsGrowOnScreensTallerThan16By9(int width, int height, float scale)
		{
			Open("1_1", "screen " + width + " " + height);
			// The third argument is the number of decimal places compared.
			Assert.Equal(scale, Find("WinDialog").transform.localScale.x, 3);
			Assert.Equal(scale, Find("FailDialog").transform.localScale.y, 3);
		}

		[Fact]
		public void IPhoneXMovesTheTopUiBelowTheNotch()
		{
			// The notch switch goes in as a setup command so it is set before the scene lays out
			// its UI.
			Open("1_1", "set GlobalConfig.IS_IPHONEX true");
			foreach (string name in new[] { "TopMenu", "InkContent", "DifficultyContent", "PassLevelBtn" })
				Assert.Equal(-105, Find(name).transform.localPosition.y);
			RectTransform coins = (RectTransform)Find("WinDialog/Coins").transform;
			Assert.Equal(new Vector2(0, -105), coins.anchoredPosition);
			Assert.Equal(new Vector2(0, 105), coins.sizeDelta);
		}

		// ---- ink ----

		[Fact]
		public void DrawingALinePreviewsItsInkAndCommitsItOnRelease()
		{
			Player p = Open();
			// Touches are sent one phase per frame so the state can be read between the move and
			// the release.
			Host.Touch(0, Host.WorldToScreen(new Vector2(-2, 0)), TouchPhase.Began);
			Host.Frame();
			Host.Touch(0, Host.WorldToScreen(new Vector2(2, 0)), TouchPhase.Moved);
			Host.Frame();
			// 4 units at 7.5 each: 30 of the 100.
			Assert.Equal("70%", UI.inkNumber.text);
			Assert.Equal(0.7f, UI.inkBar.value, 3);
			// While the finger is down the bar shows the preview, but usedInk has not changed yet.
			Assert.Equal(0, UI.inkController.usedInk);
			Host.Touch(0, Host.WorldToScreen(new Vector2(2, 0)), TouchPhase.Ended);
			Host.Frame();
			Assert.Equal(30, UI.inkController.usedInk, 3);
			// The committed line's collider holds just the start and end points.
			Assert.Equal(2, Get<EdgeCollider2D>("Line").pointCount);
			// A 2-unit stroke costs 15 more: 45 used, 55% left.
			p.Play("swipe 0 -1 0 -3 4");
			Assert.Equal("55%", UI.inkNumber.text);
			Assert.Equal(45, UI.inkController.usedInk, 3);
		}

		[Fact]
		public void DrawingStopsWhenTheInkRunsOut()
		{
			Player p = Open();
			// Two 8-unit strokes would cost 60 each, 120 in all; drawing stops once 100 is
			// reached, so usedInk ends at 100 or just above.
			p.Play("swipe -4 0 4 0 16", "swipe -4 1 4 1 16");
			Assert.True(UI.inkController.usedInk >= 100);
			Assert.Equal("0%", UI.inkNumber.text);
			Assert.Equal(0, UI.inkBar.value);
			// A third stroke with no ink left makes no new Line object.
			p.Play("swipe -4 2 4 2 16");
			Assert.Equal(2, Host.AllObjects().Count(g => g.name == "Line"));
		}

		/// <summary>
		/// usedInkToStars takes the used share of the ink: below 0 gives -1, 0 gives 3 stars, 0.5
		/// gives 2 and 0.8 gives 1.
		/// </summary>
		[Theory]
		[InlineData(-0.1f, -1)]
		[InlineData(0f, 3)]
		[InlineData(0.5f, 2)]
		[InlineData(0.8f, 1)]
		public void StarsComeFromTheInkUsed(float used, int stars)
		{
			Assert.Equal(stars, InkHelper.usedInkToStars(used));
		}

		/// <summary>
		/// A single point has no length; the path (0,0) to (3,4) to (3,8) is 5 + 4 = 9 units, times
		/// 7.5 = 67.5 ink.
		/// </summary>
		[Theory]
		[InlineData(new float[] { 1, 1 }, 0f)]
		[InlineData(new float[] { 0, 0, 3, 4, 3, 8 }, 67.5f)]
		public void InkIsSevenAndAHalfPerUnitOfLength(float[] xy, float ink)
		{
			// Pairs the flat array into points: point i takes xy[2i] and xy[2i+1].
			var points = Enumerable.Range(0, xy.Length / 2).Select(i => new Vector2(xy[2 * i], xy[2 * i + 1])).ToList();
			Assert.Equal(ink, InkHelper.drawingManagerLineToInk(InkHelper.getPointsLength(points)), 3);
		}

		// ---- win ----

		[Fact]
		public void ReachingTheTargetWinsWithTheInkStars()
		{
			Player p = Open("2_1");
			// A 6-unit line costs 45 of the 100 ink, and this win is saved with 2 stars.
			string s = p.Play("swipe -3 0 3 0 6", Win, "wait 1.2", "page", "print WinDialog", "prefs");
			Assert.Contains("page WinDialog", s);
			Assert.Contains("Star2 active", s);
			Assert.Contains("Star3 inactive", s);
			Assert.Contains("LevelStar_2_1 = 2", s);
			Assert.Equal("win", AudioManager.Instance.audioEffect.lastPlayed);
			// On level 2_1 the target's hide effect shows the banana sprite.
			Assert.Equal("banana", Get<SpriteRenderer>("TargetHide(Clone)/Position/Img").sprite.name);
			// Three seconds later the Target object is gone.
			p.Play("wait 3");
			Assert.Null(Find("Target"));
		}

		/// <summary>
		/// Each level style names the target's sprite and the bomb effect spawned on the win.
		/// </summary>
		[Theory]
		[InlineData("1_1", "face_target", "TargetBomb")]
		[InlineData("2_1", "banana", "TargetBomb")]
		[InlineData("3_2", "basket", "TargetBomb2")]
		[InlineData("4_1", "bamboo", "TargetBombBamboo")]
		public void TargetPlaysTheEffectsOfTheLevelsStyle(string level, string sprite, string bomb)
		{
			Player p = Open(level);
			SpriteRenderer target = Get<SpriteRenderer>("Target/Sprite");
			Assert.Equal(sprite, target.sprite.name);
			Assert.Equal("OperationalObject", target.sortingLayerName);
			Assert.Equal(-99, target.sortingOrder);
			// The target sprite starts hidden behind the show effect and appears within 1.5 s; the
			// second show effect is never spawned on these levels.
			Assert.False(target.enabled);
			Assert.NotNull(Find("TargetShow(Clone)"));
			p.Play("wait 1.5");
			Assert.True(target.enabled);
			Assert.Null(Find("TargetShow2(Clone)"));
			p.Play(Win);
			Assert.NotNull(Find(bomb + "(Clone)"));
			Assert.Equal("OperationalObject", Get<ParticleSystemRenderer>(bomb + "(Clone)").sortingLayerName);
		}

		/// <summary>
		/// Each case is a list of key=value prefs set before the win and names the one popup
		/// expected after it, or null for none; "today" becomes today's date string, so that case
		/// has the rating already given today.
		/// </summary>
		[Theory]
		[InlineData("FinishLevelsCount=3", "RatingPanel")]
		[InlineData("FinishLevelsCount=5 HasShowRate=1 ThreeStarCountSinceLastRate=2", "RatingPanel")]
		[InlineData("FinishLevelsCount=5 HasShowRate=1 ThreeStarCountSinceLastRate=2 LastRateDate=today", null)]
		[InlineData("FinishLevelsCount=2", "GoToOthersChapterDialog")]
		[InlineData("FinishLevelsCount=5 HasShowGoOtherChapterDialog=1 GoOtherChapterDialogCounter=2", "GoToOthersChapterDialog")]
		[InlineData("FinishLevelsCount=5 HasShowGoOtherChapterDialog=1 GoOtherChapterDialogCounter=2 LevelStar_2_1=3", null)]
		[InlineData("LevelStar_1_2=150", "GoPandadomPanel")]
		[InlineData("LevelStar_1_2=150 showgotopandadom=1", null)]
		public void WinPopupsFollowTheirRules(string prefs, string popup)
		{
			// Turns each "Key=Value" into a "pref Key Value" command for Open.
			Player p = Open("1_1", prefs.Replace("today", GameDataManager.getDateString()).Split(' ').Select(kv => "pref " + kv.Replace('=', ' ')).ToArray());
			// At 3.6 s the input blocker is up only when a popup is coming; 0.3 s later the popup
			// is shown and the blocker is gone.
			p.Play(Win, "wait 3.6");
			Assert.Equal(popup != null, Shown("InputObstacle"));
			p.Play("wait 0.3");
			foreach (string name in new[] { "RatingPanel", "GoToOthersChapterDialog", "GoPandadomPanel" })
				Assert.Equal(name == popup, Shown(name));
			Assert.False(Shown("InputObstacle"));
		}

		[Fact]
		public void AChapterPopupAfterARetryCountsTheWinInstead()
		{
			Player p = Open("1_1", "pref FinishLevelsCount 5", "pref HasShowGoOtherChapterDialog 1", "pref GoOtherChapterDialogCounter 2");
			// With a retry on the level the chapter popup is skipped, and its counter goes from 2
			// to 3 instead.
			p.Play("press GameUIController.RestartInEditor", "wait 0.5", Win, "wait 4");
			Assert.False(Shown("GoToOthersChapterDialog"));
			Assert.Equal(3, PlayerPrefs.GetInt("GoOtherChapterDialogCounter"));
		}

		/// <summary>
		/// Closing the rating or giving four stars leaves NeedRate at 1, two or five stars set it
		/// to 0, and only five opens the app store page; each way the chapter popup follows.
		/// </summary>
		[Theory]
		[InlineData(0, 1, false)]
		[InlineData(2, 0, false)]
		[InlineData(4, 1, false)]
		[InlineData(5, 0, true)]
		public void RatingFromTheWinLeadsToTheNextPopup(int stars, int needRate, bool store)
		{
			// The slicing game's first level passed: the rating and the chapter popup come together.
			Player p = Open("1_1", "pref FinishLevelsCount 2", "pref CutLevelStar_11_1 3");
			// Both popups are due after this win and the rating comes first; the chapter popup
			// waits until the rating closes.
			p.Play(Win, "wait 3.9");
			Assert.True(Shown("RatingPanel"));
			Assert.False(Shown("GoToOthersChapterDialog"));
			p.Play(stars == 0 ? "press RatingPanelManager.OnCloseBtnClick" : "press RatingPanelManager.OnStarBtnClick " + stars, "wait 0.3");
			Assert.False(Shown("RatingPanel"));
			Assert.True(Shown("GoToOthersChapterDialog"));
			Assert.Equal(needRate, PlayerPrefs.GetInt("NeedRate", 1));
			Assert.Equal(store, Host.OpenedUrls.Contains(GameConfig.GAME_APPSTORE_URL));
			p.Play("click CloseBtn");
			Assert.False(Shown("GoToOthersChapterDialog"));
		}

		[Fact]
		public void DailyChallengeWinShowsItsOwnDialog()
		{
			// The first challenge win shows 1/10, has no restart, takes one of today's tries,
			// leaving 2, and leaves the chapter finish count at 0.
			string s = Open("d").Play(Win, "wait 1.2", "page", "print DailyChallengeWinDialog");
			Assert.Contains("page DailyChallengeWinDialog", s);
			Assert.DoesNotContain("page WinDialog", s);
			Assert.Contains("text=\"1/10\"", s);
			Assert.False(Shown("RestartBtn"));
			Assert.Equal(2, DailyChallengeDataManager.Instance.TodayDCTimeLeft);
			Assert.Equal(0, GameDataManager.instance.getFinishLevelsCount());
		}

		/// <summary>
		/// Group 2 at level 5 moves on to 6; group 3 at level 15, its last, starts over at 1.
		/// </summary>
		[Theory]
		[InlineData(2, 5, 6)]
		[InlineData(3, 15, 1)]
		public void AWonChallengeMovesItsGroupOnAndAGroupStartsOverAfterItsOwnLastLevel(int group, int level, int next)
		{
			// Saving today's date with the group and its level makes the challenge open
			// d_group_level, as the next assert checks.
			Open("d", "pref DCDate " + GameDataManager.getDateString(), "pref DCGroup " + group, "pref DCLevel_" + group + " " + level).Play(Win, "wait 1.2");
			Assert.Equal("d_" + group + "_" + level, LevelDes.instance.levelResName);
			Assert.Equal(next, PlayerPrefs.GetInt("DCLevel_" + group));
		}

		/// <summary>
		/// easyWin wins at once with 3 stars when the switch is on and does nothing when it is off.
		/// </summary>
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void EasyWinOnlyWithTheSwitch(bool on)
		{
			Player p = Open("1_1", "set GlobalConfig.EASY_WIN " + on);
			p.Play("press GameUIController.easyWin", "wait 1.2");
			Assert.Equal(on, Shown("WinDialog"));
			Assert.Equal(on ? 3 : -1, PlayerPrefs.GetInt("LevelStar_1_1", -1));
		}

		[Fact]
		public void InterestingLevelWinIsSavedApartFromChapterOne()
		{
			// Level 99_1 keeps its own LevelStar key and the 1 star saved for 1_1 is left alone;
			// the win gives 3 stars because no ink was used.
			Open("99_1", "pref LevelStar_1_1 1").Play(Win, "wait 1.2");
			Assert.True(Shown("WinDialog"));
			Assert.Equal(3, PlayerPrefs.GetInt("LevelStar_99_1", -1));
			Assert.Equal(1, PlayerPrefs.GetInt("LevelStar_1_1", -1));
		}

		// ---- fail ----

		[Theory]
		[InlineData("1_1", "FailDialog")]
		[InlineData("d", "DailyChallengeFailDialog")]
		public void TouchingTheEdgesFails(string level, string dialog)
		{
			Player p = Open(level);
			// The edges touching the target does not fail; only the Character touching them does.
			string s = p.Play("collide Edges Target", "page");
			Assert.DoesNotContain("Fail", s);
			// The fail comes first, so the later win trigger is ignored and drawing is turned off.
			s = p.Play("collide Edges Character", Win, "wait 1.2", "page");
			Assert.Contains("page " + dialog, s);
			Assert.DoesNotContain("WinDialog", s);
			Assert.False(Get<DrawingManager>("Ink").enabled);
		}

		// ---- hints and purchases ----

		[Fact]
		public void FreeHintShowsTheTutorial()
		{
			// With no finished levels the hint is free: pressing it shows the dashed path and pen
			// at once, hides the hint button and flags the level as hinted.
			Player p = Open();
			Assert.False(Shown("Dashed1") || Shown("Pen"));
			p.Play("press GameUIController.getHintViaVideoAdsInGame");
			Assert.True(Shown("Dashed1") && Shown("Dashed2") && Shown("Pen"));
			Assert.False(Shown("HintBtn"));
			Assert.True(LevelDes.instance.needShowHint);
		}

		[Theory]
		[InlineData(1, 1)]
		[InlineData(0, 1)]
		public void HintByVideoMutesTheGameWhileItPlays(int sound, int music)
		{
			// From FinishLevelsCount 2 the hint needs a video; each source is muted only if its
			// pref is 1, and the video ends in the next frame, which unmutes both and shows the
			// hint.
			Open("1_1", "pref FinishLevelsCount 2", "pref GameSound " + sound, "pref GameMusic " + music);
			AudioSource effect = AudioManager.Instance.audioEffect, bg = AudioManager.Instance.audioBG;
			UI.getHintViaVideoAdsInGame();
			Assert.Equal(sound == 1, effect.mute);
			Assert.Equal(music == 1, bg.mute);
			Assert.False(Shown("Dashed1"));
			Host.Frame();
			Assert.False(effect.mute || bg.mute);
			Assert.True(Shown("Dashed1"));
		}

		[Fact]
		public void HintWithoutAVideoShowsTheToast()
		{
			// With every ad load failing there is no video, so the toast shows and disappears
			// within 2 s, and no hint is given.
			Player p = Open("1_1", "novideo", "pref FinishLevelsCount 2");
			string s = p.Play("press GameUIController.getHintViaVideoAdsInGame", "print Toast");
			Assert.Contains("text=\"There is no rewarded video.\"", s);
			Assert.False(Shown("Dashed1"));
			p.Play("wait 2");
			Assert.False(Shown("Toast"));
		}

		/// <summary>
		/// From the fail dialog the hint reloads the level under a new GameController, already
		/// showing the hint, with one retry counted, whether the hint was free or by video.
		/// </summary>
		[Theory]
		[InlineData(0)]
		[InlineData(2)]
		public void HintFromTheFailDialogReloadsTheLevelWithIt(int finished)
		{
			Player p = Open("1_1", "pref FinishLevelsCount " + finished);
			GameController before = GameController.instance;
			p.Play("collide Edges Character", "press GameUIController.getHintViaVideoAdsInFailDialog", "frames 2");
			Assert.NotSame(before, GameController.instance);
			Assert.False(Shown("FailDialog"));
			Assert.True(Shown("Dashed1") && Shown("Pen"));
			Assert.False(Shown("HintBtn") || Shown("HighLight"));
			Assert.Equal(1, LevelDes.instance.retryCount);
		}

		[Fact]
		public void RemoveAdsFromTheWinDialogOpensThePurchasePanel()
		{
			Open().Play(Win, "wait 1.2", "press GameUIController.getRemoveADsInWinDialog");
			Assert.True(Shown("PurchasePanel(Clone)"));
		}

		// ---- navigation ----

		[Theory]
		[InlineData("2_2", "demoOnHomeClick", "Start", 2)]
		[InlineData("d", "demoOnHomeClick", "Start", 3)]
		[InlineData("test", "demoOnHomeClick", "demo_menu", 0)]
		[InlineData("2_2", "gotoCupUI", "Start", 3)]
		[InlineData("2_2", "gotoShop", "Start", 4)]
		[InlineData("2_2", "goToOthersChapter", "Start", 1)]
		public void LeavingTheGameOpensItsPage(string level, string button, string scene, int mode)
		{
			// The test mode plays a daily challenge level named in the save.
			Player p = level == "test" ? Open("d_2_3", "pref LevelType 1", "set GameController.isDailyChallengeLevelTest true") : Open(level);
			// Set so the test can check that leaving clears it.
			LevelDes.instance.needShowHint = true;
			// Home saves LoadStartSceneMode 2 from a chapter level and 3 from a challenge, cups 3,
			// shop 4, other chapters 1; the challenge test mode goes to demo_menu and leaves the
			// mode at 0.
			p.Play("press GameUIController." + button, "frames 1");
			Assert.Equal(scene, Host.ActiveScene);
			Assert.Equal(mode, PlayerPrefs.GetInt("LoadStartSceneMode", 0));
			Assert.False(LevelDes.instance.needShowHint);
			// Home from level 2_2 also saves chapter 2 as the current one.
			if (mode == 2)
				Assert.Equal(2, PlayerPrefs.GetInt("CurrentChapterIndex"));
		}

		[Fact]
		public void LeavingAfterAWinOffersTheSubscription()
		{
			Open().Play(Win, "wait 1.2", "press GameUIController.demoOnHomeClick", "frames 1");
			Assert.True(Shown("SubsPanel"));
		}

		[Fact]
		public void OtherChaptersAfterTheChapterPopupHighlightChapterTwo()
		{
			Player p = Open("1_1", "pref FinishLevelsCount 2");
			// Other chapters from the chapter popup also sets IsChapterScaling to 1 along with
			// chapter index 2.
			p.Play(Win, "wait 3.9", "press GameUIController.goToOthersChapter", "frames 1");
			Assert.Equal("Start", Host.ActiveScene);
			Assert.Equal(2, PlayerPrefs.GetInt("CurrentChapterIndex"));
			Assert.Equal(1, PlayerPrefs.GetInt("IsChapterScaling"));
		}

		[Fact]
		public void RestartIsIgnoredBetweenTheWinAndTheAfterWin()
		{
			Player p = Open();
			GameController before = GameController.instance;
			// A restart pressed right after the win and still 0.5 s later is dropped: same
			// controller, no fade.
			p.Play(Win, "press GameUIController.RestartInEditor", "wait 0.5");
			Assert.Same(before, GameController.instance);
			Assert.Equal(0, Get<UnityEngine.UI.Image>("FadeImg").color.a);
			// At 1.2 s after the win a restart is taken: the fade rises within 5 frames, and 0.5 s
			// later a new controller runs the level with one retry and the fade cleared.
			p.Play("wait 0.7", "press GameUIController.RestartInEditor", "frames 5");
			Assert.True(Get<UnityEngine.UI.Image>("FadeImg").color.a > 0);
			p.Play("wait 0.5");
			Assert.NotSame(before, GameController.instance);
			Assert.Equal(0, Get<UnityEngine.UI.Image>("FadeImg").color.a);
			Assert.Equal(1, LevelDes.instance.retryCount);
			Assert.False(Shown("WinDialog"));
		}

		/// <summary>
		/// nextLevel before a win stays on 1_2; after a win it goes to 1_3, and from 1_5 it returns
		/// to Start with mode 1; retryCount is 0 each way.
		/// </summary>
		[Theory]
		[InlineData("1_2", false, "1_2")]
		[InlineData("1_2", true, "1_3")]
		[InlineData("1_5", true, "Start")]
		public void NextLevelOnlyFromAFinishedLevel(string level, bool win, string next)
		{
			Player p = Open(level);
			p.Play(win ? Win : "frames 0", "wait 1.2", "press GameUIController.nextLevel", "frames 1");
			if (next == "Start")
				Assert.Equal(1, PlayerPrefs.GetInt("LoadStartSceneMode"));
			else
				Assert.Equal(next, LevelDes.instance.levelResName);
			Assert.Equal(next == "Start" ? "Start" : "game", Host.ActiveScene);
			Assert.Equal(0, LevelDes.instance.retryCount);
		}

		/// <summary>
		/// With 200 coins the dialog offers coins and passing spends all 200; without them it
		/// offers a video, and with no video loaded it shows the loading icon, a toast and no pass.
		/// </summary>
		[Theory]
		[InlineData("pref TotalCoin 200", null, 0)]
		[InlineData("frames 0", null, 0)]
		[InlineData("novideo", "There is no rewarded video.", 0)]
		public void PassLevelDialogPassesWithCoinsOrAVideo(string setup, string toast, int coinsLeft)
		{
			Player p = Open("1_1", setup);
			string s = p.Play("press GameUIController.onPlayerClickPassLevel", "print PassLevelDialog");
			Assert.Contains("anim=show", s);
			// The coin row shows only in the case set up with a TotalCoin pref.
			Assert.Equal(setup.StartsWith("pref"), Shown("PassLevelDialog/Coins"));
			Assert.Equal(setup == "novideo" ? "loading" : "video_ads", UI.passLevelDialog.icon.sprite.name);
			p.Play("press PassLevelDialog.onPlayerClickPassLevelInDialog", "frames 1", "wait 1.2");
			Assert.Equal(toast ?? "", Shown("Toast") ? UI.toast.infoText.text : "");
			Assert.Equal(toast == null, Shown("WinDialog"));
			Assert.Equal(toast == null, !Shown("PassLevelDialog"));
			Assert.Equal(coinsLeft, SkinShopDataManager.Instance.GetTotalCoin());
		}

		// ---- level pieces ----

		[Fact]
		public void StarsCountDownToTheLevelsCompletion()
		{
			// Level 3_1 has two stars; each counts only on the collector of its own colour.
			Player p = Open("3_1");
			Assert.Equal(2, GameManager._gameManager.starinlevelcount);
			// A pink star on the blue collector is not counted.
			p.Play("collide PinkStar blueCollector");
			Assert.Equal(2, GameManager._gameManager.starinlevelcount);
			// A star counts once, though its collector touches it again before it goes.
			p.Play("collide Star blueCollector", "collide Star blueCollector");
			Assert.Equal(1, GameManager._gameManager.starinlevelcount);
			Assert.False(GameManager._gameManager.LevelComplete);
			p.Play("collide PinkStar pinkCollector");
			Assert.Equal(0, GameManager._gameManager.starinlevelcount);
			// The last star hides its collector, then over 28 frames grows past 1.2 and shrinks
			// again while turning; about 0.1 s later it is switched off and the level counts as
			// complete.
			Assert.False(Shown("pinkCollector"));
			Transform star = Find("PinkStar").transform;
			float biggest = 0;
			for (int i = 0; i < 28; i++) {
				p.Play("frames 1");
				biggest = Math.Max(biggest, star.localScale.x);
			}
			Assert.True(biggest > 1.2f && star.localScale.x < biggest);
			Assert.NotEqual(0, star.eulerAngles.z);
			p.Play("wait 0.1");
			Assert.False(star.gameObject.activeSelf);
			Assert.True(GameManager._gameManager.LevelComplete);
		}

		[Fact]
		public void TutorialPenWalksEachStepInTurn()
		{
			// The pen runs step 0 along y = 1 from about x = -1.5 towards 0, then step 1 down from
			// x = 0, then starts over at step 0 after about 2.2 s.
			Player p = Open();
			p.Play("press GameUIController.getHintViaVideoAdsInGame");
			Transform pen = Find("Pen").transform;
			p.Play("wait 0.5");
			Assert.Equal(0, TutorialSetting.currentAniIndex);
			Assert.True(pen.position.x > -1.5f && pen.position.x < -0.5f && pen.position.y == 1);
			p.Play("wait 0.6");
			Assert.Equal(1, TutorialSetting.currentAniIndex);
			Assert.True(pen.position.x == 0 && pen.position.y < 1);
			p.Play("wait 1.1");
			Assert.Equal(0, TutorialSetting.currentAniIndex);
			Assert.True(pen.position.x < 0 && pen.position.y == 1);
		}

		[Fact]
		public void SliderRidesItsTrack()
		{
			// The slider's huge mass and zero gravity keep it on its track; after 1 s it is at x
			// 0.8 to 1.1 and y = 4, with more than 20 path points laid out.
			Player p = Open("3_1");
			Rigidbody2D slider = Get<Rigidbody2D>("Slider");
			Assert.Equal(9999, slider.mass);
			Assert.Equal(0, slider.gravityScale);
			p.Play("wait 1");
			Assert.InRange(slider.position.x, 0.8f, 1.1f);
			Assert.Equal(4, slider.position.y, 3);
			Assert.True(Find("PathPointContainer").transform.childCount > 20);
		}

		[Fact]
		public void SpringAndYellowObstaclesTakeTheirLayersAndMass()
		{
			// The spring box uses continuous collision and mass 10; the spring parts draw at order
			// 16 and Yellow at 0, all on CommonObstacle.
			Player p = Open("3_1");
			Assert.Equal(CollisionDetectionMode2D.Continuous, Get<Rigidbody2D>("Spring/Box").collisionDetectionMode);
			Assert.Equal(10, Get<Rigidbody2D>("Spring/Box").mass);
			foreach (string name in new[] { "Spring/Texture", "Spring/Bg", "Yellow" }) {
				Assert.Equal("CommonObstacle", Get<SpriteRenderer>(name).sortingLayerName);
				Assert.Equal(name == "Yellow" ? 0 : 16, Get<SpriteRenderer>(name).sortingOrder);
			}
			Assert.Equal("YellowObstacle", Find("Yellow").tag);
			// "press Method@Object" runs config on that object after the mass factor is set to 2.
			p.Play("set Adjustment.yellowObstacleMass 2", "press YellowObstacle.config@Yellow", "press YellowObstacle.config@YellowImage");
			// Area 2 x 0.5 times the factor; image shapes keep their own mass.
			Assert.Equal(2, Get<Rigidbody2D>("Yellow").mass, 3);
			Assert.Equal(5, Get<Rigidbody2D>("YellowImage").mass);
		}

		[Fact]
		public void TransferFlagClearsAndTheMoverSwings()
		{
			Player p = Open("3_1");
			// The flag set by hand stays on at 1.9 s and is cleared by 2.1 s.
			Get<TransferObject>("Character").IsTransfering = true;
			p.Play("wait 1.9");
			Assert.True(Get<TransferObject>("Character").IsTransfering);
			p.Play("wait 0.2");
			Assert.False(Get<TransferObject>("Character").IsTransfering);
			// 2.13 s after the level loaded: sin(2 x 2.13).
			Assert.Equal(-0.902f, Find("Mover").transform.position.x, 3);
			Assert.Equal(1, Find("Mover").transform.position.y);
			// Reaching the screenshot region does not win.
			p.Play("trigger Character ScreenShotRegion", "wait 1.2");
			Assert.False(Shown("WinDialog"));
		}

		// ---- screenshot tool ----

		[Theory]
		[InlineData(1, 20, "1_1", "4_5")]
		[InlineData(2, 162, "d_1_1", "d_4_38")]
		public void ScreenShotToolShootsEveryLevel(int tool, int count, string first, string last)
		{
			// Tool 1 shoots the 20 chapter levels 1_1 to 4_5, tool 2 the 162 challenge levels
			// d_1_1 to d_4_38; at 0.22 s per shot that is 4.4 s and 35.64 s.
			Player p = Open("2_2", "pref TotalCoin 50", "set LineSceneBuilder.ScreenShotTool " + tool);
			p.Play("wait " + count * 0.22f);
			Assert.Equal(count, Host.Screenshots.Count);
			string dir = System.IO.Path.Combine(Host.DataPath, "Resources/line_physics/LevelScreenShots") + "/";
			Assert.Equal(dir + first + ".png", Host.Screenshots[0]);
			Assert.Equal(dir + last + ".png", Host.Screenshots[count - 1]);
			// Running the tool deletes TotalCoin and shows no hint, and tool 1 hides the top menu.
			Assert.False(PlayerPrefs.HasKey("TotalCoin"));
			Assert.False(Shown("Dashed1") || Shown("Pen"));
			Assert.Equal(tool == 1, !Shown("TopMenu"));
		}
	}
}
