/*
 * Checks the slicing levels by scripting a player against a reset world and then reading scene
 * objects, player prefs and singleton state back. Every test enters through Open, which buys the
 * slice product, runs any setup commands and then opens a level from the CutGameMenu list, so
 * prefs or a screen size set there are already in place when the level loads. Player commands such
 * as swipe, trigger, collide, press and wait move the game on, while Host advances frames or
 * seconds directly where timing matters. Count looks at every object with a given name, because a
 * cut leaves several pieces that share one name.
 */
using System.IO;
using System.Linq;
using Example;
using PolygonCut;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	using GameController = PolygonCut.GameController;
	using GameUIController = PolygonCut.GameUIController;

	/// <summary>
	/// The slicing game, played through the example's CutGameMenu and CutGame scenes.
	/// </summary>
	public class SliceTests
	{
		/// <summary>
		/// Resets the world and buys the slice product first, so every level starts with slice mode
		/// owned. The setup commands in before run next, ahead of the menu scene, so a pref or
		/// screen size they set is seen when the level starts. The two frames after the click let
		/// the CutGame scene finish starting.
		/// </summary>
		static Player Open(string level, params string[] before)
		{
			Player p = World.Reset();
			World.Buy("com.line.physics.collection.slice");
			p.Play(before);
			p.Play("scene CutGameMenu", "click Level" + level, "frames 2");
			return p;
		}

		static GameObject Find(string name) { return Host.Find(name); }
		static T Get<T>(string name) { return Find(name).GetComponent<T>(); }
		static int Count(string name) { return Host.AllObjects().Count(g => g.name == name); }
		/// <summary>
		/// Reads the saved stars of the level now loaded, keyed by its order in chapter 11, with -1
		/// when nothing is saved; for level 11_2 this reads CutLevelStar_11_2.
		/// </summary>
		static int Stars() { return PlayerPrefs.GetInt("CutLevelStar_11_" + LevelDes.instance.order, -1); }

		// ---- level list ----

		[Fact]
		public void ClickingALevelButtonPlaysThatLevelAndTheGameGoesBackToTheList()
		{
			Player p = Open("11_2");
			Assert.Equal("CutGame", Host.ActiveScene);
			Assert.Equal("11_2", LevelDes.instance.levelResName);
			// Pressing InitCutGame leaves the level: the page command's output names the LevelList
			// page and the menu scene is active again.
			Assert.Contains("page LevelList", p.Play("press PolygonCut.GameController.InitCutGame", "page"));
			Assert.Equal("CutGameMenu", Host.ActiveScene);
		}

		// ---- level start ----

		[Fact]
		public void ALevelStartsFromItsNameTablesAndPrefab()
		{
			Open("11_3");
			LevelDes d = LevelDes.instance;
			// The name 11_3 yields chapter 11 and level 3, and both order values match those
			// indices for this level.
			Assert.Equal((11, 3, 11, 3), (d.mainLevelIndex, d.levelIndex, d.mainOrder, d.order));
			// Level 11_3 asks for 2 cuts. The CharacterPosition object is gone once the level
			// starts, and the character sits at (0, 1.5, 0) with a kinematic body of mass 1.5
			// until a cut releases it.
			Assert.Equal(2, GameController.Instance.standardNum);
			Assert.Null(Find("CharacterPosition"));
			Assert.Equal(new Vector3(0, 1.5f, 0), Find("Character").transform.position);
			Assert.Equal(RigidbodyType2D.Kinematic, Get<Rigidbody2D>("Character").bodyType);
			Assert.Equal(1.5f, Get<Rigidbody2D>("Character").mass);
			Assert.Same(Adjustment.instance, GameController.Instance.adjustmentManager.AdjustmentDefault);
			// The camera, the top bar and the win dialog's texture all take their colours from
			// chapter 11's skin entries.
			Assert.Equal(GameSkinManager.UISkinConfig[11]["bgColor"], Camera.main.backgroundColor);
			Assert.Equal(GameSkinManager.UISkinConfig[11]["topBarBg"], Get<Image>("TopBar").color);
			Assert.Equal(GameSkinManager.UISkinConfig[11]["gameBg"], Get<Image>("WinDialog/Texture").color);
			Assert.Equal("Level 3", Get<Text>("LevelLabel").text);
			// Level 3 is labelled Hard at a 63% pass rate, and unlike level 1 it shows the hint
			// button and keeps the guide hidden.
			Assert.Equal("63% Pass", Get<Text>("DifficultyPassText").text);
			Assert.Equal("Hard", Get<Text>("DifficultyText").text);
			Assert.True(Find("DifficultyLabel").activeSelf && Find("HintButton").activeSelf && !Find("UIGuide").activeSelf);
			// Standard 2 cuts: five bar steps of 120, the last star two steps on.
			Assert.Equal(-180f, Find("Flag/Star2").transform.localPosition.x, 3);
			Assert.Equal(60f, Find("Flag/Star3").transform.localPosition.x, 3);
			Assert.Equal("game_UI_FX_3stars_2", Get<Image>("CutNum/Background").sprite.name);
			// The target appears: its sprite hides under the effects for 1.5 s.
			Assert.False(Get<SpriteRenderer>("Target/Sprite").enabled);
			// One target-show effect plays while the sprite is hidden. By 1.6 s the drumstick
			// sprite is visible and the effect has removed itself.
			Assert.Equal(1, Count("Effect_TargetShow(Clone)"));
			Host.RunSeconds(1.6f);
			Assert.True(Get<SpriteRenderer>("Target/Sprite").enabled);
			Assert.Equal("drumstick", Get<SpriteRenderer>("Target/Sprite").sprite.name);
			Assert.Equal(0, Count("Effect_TargetShow(Clone)"));
		}

		/// <summary>
		/// The expected camera sizes are fixed values for three screen shapes. The edge collider's
		/// third point is the bottom-right corner at (size × width / height, −size), and the first
		/// point mirrors its x; for 1080×1920 that corner is x ≈ 4.1065 × 0.5625 ≈ 2.3099.
		/// </summary>
		[Theory]
		[InlineData(1080, 1920, 4.1064816f)]
		[InlineData(1080, 2340, 5.004774f)]
		[InlineData(1536, 2048, 4.2068253f)]
		public void TheCameraAndEdgeWallsFitTheScreen(int width, int height, float size)
		{
			Open("11_1", "screen " + width + " " + height);
			Assert.Equal(size, Camera.main.orthographicSize, 4);
			Vector2[] edges = GameController.Instance.gameEdges.points;
			Assert.Equal(size * width / height, edges[2].x, 4);
			Assert.Equal(-size, edges[2].y, 4);
			Assert.Equal(-edges[2].x, edges[0].x, 4);
		}

		[Theory]
		[InlineData("11_1", false, "difficulty_1", 1f)]
		[InlineData("11_5", false, "difficulty_3", 0.28235295f)]
		[InlineData("11_5", true, "difficulty_pass_3", 0.28235295f)]
		public void TheHudShowsTheDifficulty(string level, bool passed, string icon, float green)
		{
			// The passed case saves one star for 11_5 before the menu opens. That swaps the
			// difficulty icon for its passed form and leaves the text colour unchanged. Level 1's
			// text is fully green and its difficulty label is hidden; level 5 shows its label,
			// reading Very Hard.
			Open(level, passed ? "pref CutLevelStar_11_5 1" : "#");
			Assert.Equal(icon, Get<Image>("HardIcon").sprite.name);
			Assert.Equal(green, Get<Text>("HardText").color.g, 4);
			Assert.Equal(level == "11_5", Find("DifficultyLabel").activeSelf);
			if (level == "11_5")
				Assert.Equal("Very Hard", Get<Text>("DifficultyText").text);
		}

		[Fact]
		public void RetriesCountOnTheSameLevelAndHighlightTheHint()
		{
			Player p = Open("11_2");
			// Each reload of CutGame counts one retry on the same level. The hint highlight stays
			// off until the count reaches GameConfig.retry, and going on to the next level resets
			// the count to 0.
			for (int i = 1; i <= GameConfig.retry; i++)
			{
				Assert.False(Find("HighLightHint").activeSelf);
				p.Play("scene CutGame");
				Assert.Equal(i, LevelDes.instance.retryCount);
			}
			Assert.True(Find("HighLightHint").activeSelf);
			p.Play("press PolygonCut.GameController.GotoNextLevel");
			Assert.Equal(0, LevelDes.instance.retryCount);
		}

		[Fact]
		public void TheFirstLevelShowsTheGuideUntilItIsWon()
		{
			Player p = Open("11_1");
			Assert.True(Find("UIGuide").activeSelf);
			Assert.False(Find("HintButton").activeSelf);
			RectTransform area = (RectTransform)Find("HighLightArea").transform;
			// The highlight area shrinks over time: it is between 1300 and 1500 wide at 1 s and
			// 500 wide by 2.6 s. At that point the game is paused at time scale 0 and the first
			// finger shows.
			Host.RunSeconds(1);
			Assert.InRange(area.sizeDelta.x, 1300, 1500);
			Host.RunSeconds(1.6f);
			Assert.Equal(500, area.sizeDelta.x);
			Assert.Equal(0, Time.timeScale);
			Assert.True(Find("Line1/Finger").activeSelf);
			// Tapping the highlighted area hides the finger and resumes time at scale 1.
			p.Play("press ClickHighLightArea.ClickArea");
			Assert.False(Find("Line1/Finger").activeSelf);
			Assert.Equal(1, Time.timeScale);
			// Winning and then reloading the level turns the guide off and brings the hint button
			// back.
			p.Play("trigger Character Target", "scene CutGame");
			Assert.False(Find("UIGuide").activeSelf);
			Assert.True(Find("HintButton").activeSelf);
		}

		[Theory]
		[InlineData(1, 1, 3)]
		[InlineData(1, 2, 2)]
		[InlineData(1, 3, 1)]
		[InlineData(2, 2, 3)]
		[InlineData(2, 4, 2)]
		[InlineData(2, 5, 1)]
		[InlineData(3, 3, 3)]
		[InlineData(3, 5, 2)]
		[InlineData(3, 6, 1)]
		[InlineData(4, 1, 0)]
		public void CutsGiveStarsByTheStandardNumber(int standard, int cuts, int stars)
		{
			// A standard gets 3 stars up to its own cut count; standard 2, for example, gives 3
			// stars at 2 cuts, 2 at 4 and 1 at 5. Standard 4 gives 0 stars and has no piece table,
			// while standards 1 to 3 each have one.
			Assert.Equal(stars, CutNumHelper.CutNumToStar(standard, cuts));
			Assert.Equal(standard > 3, CutNumHelper.GetTotalPiece(standard) == null);
		}

		// ---- cutting ----

		[Fact]
		public void ALineCutsEveryShapeItCrossesAndEachCutCosts()
		{
			Player p = Open("11_2");
			// A horizontal swipe at y = 0.6 across level 11_2 splits BlockA and BlockB into two
			// pieces each, yet counts as only one cut.
			p.Play("swipe -2.2 0.6 2.2 0.6 8");
			Assert.Equal((2, 2), (Count("BlockA"), Count("BlockB")));
			Assert.Equal(1, GameController.Instance.playerCutNum);
			// In this level the cut slider falls by a third per cut, to 2/3 after one cut and 1/3
			// after two. The third star changes sprite only at the second cut.
			Assert.Equal(2f / 3, Get<Slider>("CutNum").value, 4);
			Rigidbody2D body = Get<Rigidbody2D>("Character");
			// The first cut releases the character: its body turns dynamic, its collider stops
			// being a trigger, and every BlockA piece moves to the right.
			Assert.Equal(RigidbodyType2D.Dynamic, body.bodyType);
			Assert.False(Get<CircleCollider2D>("Character").isTrigger);
			Assert.All(Host.AllObjects().Where(g => g.name == "BlockA"), g => Assert.True(g.GetComponent<Rigidbody2D>().velocity.x > 0));
			Assert.Equal("game_UI_stars", Get<Image>("Flag/Star3").sprite.name);
			p.Play("swipe -2.2 0.2 2.2 0.2 8");
			Assert.Equal(1f / 3, Get<Slider>("CutNum").value, 4);
			Assert.Equal("game_UI_stars_1", Get<Image>("Flag/Star3").sprite.name);
			// A tap crosses nothing: no cut is counted.
			p.Play("swipe 0 -3 0 -3 1");
			Assert.Equal(2, GameController.Instance.playerCutNum);
		}

		[Fact]
		public void TheCutHappensWhenTheFingerIsLifted()
		{
			Open("11_1");
			Vector2 from = new Vector2(0, 2), to = new Vector2(0, -0.5f);
			// Touch and mouse input are both fed each frame, moving from (0, 2) down to (0, −0.5)
			// in six steps. The block stays whole through every Moved phase and splits only after
			// the Ended phase has run for two frames.
			Host.Touch(0, Host.WorldToScreen(from), TouchPhase.Began);
			Host.MouseMove(Host.WorldToScreen(from));
			Host.Frame();
			for (int i = 1; i <= 6; i++)
			{
				Host.Touch(0, Host.WorldToScreen(Vector2.Lerp(from, to, i / 6f)), TouchPhase.Moved);
				Host.MouseMove(Host.WorldToScreen(Vector2.Lerp(from, to, i / 6f)));
				Host.Frame();
				Assert.Equal(1, Count("Block"));
			}
			Host.Touch(0, Host.WorldToScreen(to), TouchPhase.Ended);
			Host.RunFrames(2);
			Assert.Equal(2, Count("Block"));
		}

		[Fact]
		public void CutYellowPiecesTakeTheirAreasMassAndAJointFollowsItsAnchor()
		{
			Player p = Open("11_3");
			// One short horizontal swipe near the top of level 11_3, then one vertical swipe down
			// the middle.
			p.Play("swipe 0.5 2.2 2.1 2.2 6", "swipe 0 2.8 0 -0.5 6");
			float[] masses = Host.AllObjects().Where(g => g.name == "CutYellowObstacle").Select(g => g.GetComponent<Rigidbody2D>().mass).OrderBy(m => m).ToArray();
			// The two yellow pieces' masses, sorted and rounded to three places, are 0.3 and 0.7,
			// so together they still total 1.
			Assert.Equal(new[] { 0.3f, 0.7f }, masses.Select(m => (float)System.Math.Round(m, 3)));
			// After the cut, the pin's fixed joint holds the Plank piece that contains the world
			// point (−1, 0.5).
			Rigidbody2D held = Get<FixedJoint2D>("Pin").connectedBody;
			Assert.True(held != null && held.name == "Plank");
			Assert.True(Polygon.CreateFromCollider(held.gameObject).ToWorldSpace(held.transform).PointInPoly(new Vector2f(new Vector2(-1, 0.5f))));
		}

		// ---- win ----

		[Fact]
		public void TheCharacterInTheTargetWinsAndSavesTheStars()
		{
			Player p = Open("11_2");
			// Two cuts and then reaching the target win the level. The win sound and a lion
			// animation play, the target hide and bomb effects spawn once each, 2 stars are saved,
			// and the level counts as passed this time.
			p.Play("swipe -2.2 0.6 2.2 0.6 8", "swipe -2.2 0.2 2.2 0.2 8", "trigger Character Target");
			Assert.Equal("win", AudioManager.Instance.audioEffect.lastPlayed);
			Assert.Equal("Ai_Lion_2", Get<Animator>("Character/Lion").playedState);
			Assert.Equal((1, 1), (Count("Effect_TargetHide(Clone)"), Count("Effect_TargetBomb(Clone)")));
			Assert.Equal(2, Stars());
			Assert.True(LevelDes.instance.thisTimePassLevel);
			// The win dialog waits: it is hidden at 1 s and open by 1.2 s, with its first two
			// stars lit.
			Host.RunSeconds(1);
			Assert.False(Find("WinDialog").activeSelf);
			Host.RunSeconds(0.2f);
			Assert.True(Find("WinDialog").activeSelf);
			Assert.Equal(new[] { true, true, false }, Get<WinDialog>("WinDialog").stars.Select(s => s.activeSelf));
		}

		[Theory]
		[InlineData(3, 2, 3)]
		[InlineData(1, 2, 2)]
		public void AReplayOnlyRaisesTheSavedStars(int saved, int cuts, int kept)
		{
			// A saved record is replaced only by more stars. A saved 3 followed by a 2-star run
			// keeps 3, while a saved 1 becomes 2. Since the level was passed before in both cases,
			// it does not count as passed this time.
			Player p = Open("11_2", "pref CutLevelStar_11_2 " + saved);
			// Cut i runs along y = 0.6 − 0.4i, so at 0.6 and then 0.2, the same lines as in the
			// win test.
			for (int i = 0; i < cuts; i++)
				p.Play("swipe -2.2 " + (0.6f - 0.4f * i) + " 2.2 " + (0.6f - 0.4f * i) + " 8");
			p.Play("trigger Character Target");
			Assert.Equal(kept, Stars());
			Assert.False(LevelDes.instance.thisTimePassLevel);
		}

		[Theory]
		[InlineData(false, false)]
		[InlineData(true, true)]
		public void ACutYellowObstacleWinsOnlyWhereAllowed(bool allowed, bool wins)
		{
			Player p = Open("11_3");
			// The flag is set after the level loads and before the obstacle reaches the target,
			// and isFinish follows it in both cases.
			GameController.Instance.allowObstacleWin = allowed;
			p.Play("trigger CutYellowObstacle Target");
			Assert.Equal(wins, GameController.Instance.isFinish);
		}

		[Fact]
		public void AfterTheWinTheRateAndPromotionPopupsQueue()
		{
			// These saved records set up the popups that follow the win on level 11_4: three
			// chapter-11 levels at 3 stars, plus 150 on LevelStar_1_1.
			Player p = Open("11_4", "pref CutLevelStar_11_1 3", "pref CutLevelStar_11_2 3", "pref CutLevelStar_11_3 3", "pref LevelStar_1_1 150");
			p.Play("swipe 0 2 0 -0.5 6", "trigger Character Target", "wait 1.2");
			// After the win an input blocker is up. About 2.2 s later the rating panel replaces
			// it, and closing that panel brings GoGarmedexPanel 0.3 s later; both popups are then
			// marked as shown in prefs.
			Assert.True(Find("InputObstacle").activeSelf);
			Host.RunSeconds(2.2f);
			Assert.True(Find("RatingPanel").activeSelf);
			Assert.False(Find("InputObstacle").activeSelf || Find("GoGarmedexPanel").activeSelf);
			p.Play("press RatingPanelManager.OnCloseBtnClick", "wait 0.3");
			Assert.True(Find("GoGarmedexPanel").activeSelf);
			Assert.Equal((1, 1), (PlayerPrefs.GetInt("HasShowRate"), PlayerPrefs.GetInt("showgotogarmedex")));
		}

		[Theory]
		[InlineData(2, 0, false)]
		[InlineData(4, 1, false)]
		[InlineData(5, 0, true)]
		public void RatingDecidesWhetherToAskAgain(int stars, int needRate, bool store)
		{
			// Ratings of 2 and 5 stars stop further prompts while 4 keeps them, and only 5 opens
			// the store URL.
			Open("11_1");
			Find("RatingPanel").SetActive(true);
			GameUIController.Instance.onRate(stars);
			Assert.False(Find("RatingPanel").activeSelf);
			Assert.Equal(needRate == 1, GameDataManager.instance.needRate());
			Assert.Equal(store, Host.OpenedUrls.Contains(GameConfig.GAME_APPSTORE_URL));
		}

		// ---- fail ----

		[Fact]
		public void TouchingTheEdgesExplodesAndReloadsTheLevel()
		{
			Player p = Open("11_2");
			// Hitting an edge destroys the character with a bomb effect and the fail sound, and it
			// starts the fade. Eleven frames later the level has reloaded with one retry and the
			// fade-in flag set to 1. After 0.3 s more the fade is clear and the flag is back at 0.
			p.Play("collide Character GameEdges");
			Assert.Null(Find("Character"));
			Assert.Equal(1, Count("Effect_CharacterBomb(Clone)"));
			Assert.Equal("fail", AudioManager.Instance.audioEffect.lastPlayed);
			Assert.True(Get<Image>("FadeImg").color.a > 0);
			Host.RunFrames(11);
			Assert.Equal(1, LevelDes.instance.retryCount);
			Assert.Equal(1, PlayerPrefs.GetInt(PolygonCut.FadeImgController.NEED_FADEIN));
			Assert.True(Get<Image>("FadeImg").color.a > 0.5f);
			Host.RunSeconds(0.3f);
			Assert.Equal(0, Get<Image>("FadeImg").color.a, 3);
			Assert.Equal(0, PlayerPrefs.GetInt(PolygonCut.FadeImgController.NEED_FADEIN));
		}

		[Fact]
		public void TheEdgesNoLongerFailAfterAWin()
		{
			Player p = Open("11_2");
			// After the win, an edge collision neither removes the character nor reloads the level
			// within 20 frames.
			p.Play("trigger Character Target", "collide Character GameEdges", "frames 20");
			Assert.NotNull(Find("Character"));
			Assert.Equal(0, LevelDes.instance.retryCount);
		}

		// ---- hint ----

		[Fact]
		public void TheHintReloadsAndWalksThroughTheTutorialLines()
		{
			Player p = Open("11_2");
			// Asking for the hint reloads the level within 12 frames with useHint set and the hint
			// button hidden. Time stays paused while the first finger appears at 0.8 s and slides
			// to the right.
			p.Play("press PolygonCut.GameUIController.NeedShowHint", "frames 12");
			Assert.True(GameController.Instance.useHint);
			Assert.False(Find("HintButton").activeSelf);
			Assert.Equal(0, Time.timeScale);
			Host.RunSeconds(0.8f);
			Transform finger = Find("Line1/Finger").transform;
			Assert.True(finger.gameObject.activeSelf);
			Assert.Equal(0, Time.timeScale);
			Vector3 start = finger.position;
			Host.RunSeconds(0.5f);
			Assert.True(finger.position.x > start.x);
			// A tap hides the first finger, and the second finger appears about 1.1 s later.
			p.Play("swipe 0 -3 0 -3 1");
			Assert.False(finger.gameObject.activeSelf);
			Assert.False(Find("Line2/Finger").activeSelf);
			Host.RunSeconds(1.1f);
			Assert.True(Find("Line2/Finger").activeSelf);
			// A reload without asking clears the hint.
			p.Play("scene CutGame");
			Assert.False(GameController.Instance.useHint);
		}

		// ---- skip a level ----

		[Theory]
		[InlineData(250, false, 50)]
		[InlineData(100, true, 100)]
		public void SkippingPaysWithCoinsOrAVideo(int coins, bool video, int left)
		{
			// With 250 coins the skip costs 200 and leaves 50. With 100 coins and a rewarded video
			// loaded, the coins stay at 100 and the skip still goes through.
			Player p = Open("11_2", "pref TotalCoin " + coins);
			if (video)
				AdsManager.instance.addRewardedVideoId(AdsHelper.ADMOB_REWARDVIDEO_ID);
			p.Play("frames 2", "press PolygonCut.GameUIController.onPlayerClickPassLevel", "press PassLevelDialog.onPlayerClickPassLevelInDialog", "frames 2");
			Assert.Equal(left, SkinShopDataManager.Instance.GetTotalCoin());
			// In both cases the level finishes and 11_2 is recorded as finished, and by 1.2 s the
			// win dialog has replaced the skip dialog.
			Assert.True(GameController.Instance.isFinish);
			Assert.True(GameDataManager.instance.isCutLevelFinish(11, 2));
			Host.RunSeconds(1.2f);
			Assert.True(Find("WinDialog").activeSelf);
			Assert.False(Find("PassLevelDialog").activeSelf);
		}

		[Fact]
		public void WithoutCoinsOrAVideoAToastSaysSo()
		{
			Player p = Open("11_2");
			// With no coin pref set and no video loaded, the skip is refused with a toast that
			// hides itself by 2.1 s.
			p.Play("press PolygonCut.GameUIController.onPlayerClickPassLevel", "press PassLevelDialog.onPlayerClickPassLevelInDialog");
			Assert.Equal("There is no rewarded video.", Get<Text>("Toast/Info").text);
			Assert.True(Find("Toast").activeSelf);
			Assert.False(GameController.Instance.isFinish);
			Host.RunSeconds(2.1f);
			Assert.False(Find("Toast").activeSelf);
		}

		// ---- after a level ----

		[Theory]
		[InlineData("nextLevel", 1, 0)]
		[InlineData("goToOthersChapter", 1, 0)]
		[InlineData("ShowChapter", 2, 11)]
		[InlineData("gotoShop", 4, 0)]
		public void TheButtonsAfterALevelLeaveForTheStartScene(string button, int mode, int chapter)
		{
			Player p = Open("11_5", "pref CutLevelStar_11_5 3");
			// Each of these buttons loads the Start scene, saves the page mode to open (1, 2 or 4)
			// and clears preLevel to −1. Only ShowChapter also saves chapter 11.
			p.Play("press PolygonCut.GameUIController." + button, "frames 1");
			Assert.Equal("Start", Host.ActiveScene);
			Assert.Equal(mode, PlayerPrefs.GetInt("LoadStartSceneMode"));
			Assert.Equal(chapter, PlayerPrefs.GetInt("CurrentChapterIndex"));
			Assert.Equal(-1, GameController.preLevel);
		}

		[Fact]
		public void NextLevelWaitsForThisOneToBeFinished()
		{
			Player p = Open("11_3");
			// Before a win nextLevel does nothing; after the win it loads Level 4.
			p.Play("press PolygonCut.GameUIController.nextLevel");
			Assert.Equal("11_3", LevelDes.instance.levelResName);
			p.Play("trigger Character Target", "press PolygonCut.GameUIController.nextLevel");
			Assert.Equal("Level 4", Get<Text>("LevelLabel").text);
		}

		// ---- character ----

		[Fact]
		public void TheCharacterIsTheLionThatIdlesAndSlowsOnSliders()
		{
			Player p = Open("11_4");
			// Level 11_4 uses the lion look. Its animator plays nothing during the first 4.8 s and
			// has played two Ai_Lion states by 10 s.
			Assert.Equal(CharacterStyle.Lion, Get<Character>("Character").style);
			Assert.True(Find("Character/Lion").activeSelf && !Find("Character/Sprite").activeSelf);
			Animator lion = Get<Animator>("Character/Lion");
			Host.RunSeconds(4.8f);
			Assert.Empty(lion.playedStates);
			Host.RunSeconds(5.2f);
			Assert.Equal(2, lion.playedStates.Count);
			Assert.All(lion.playedStates, s => Assert.StartsWith("Ai_Lion", s));
			Rigidbody2D body = Get<Rigidbody2D>("Character");
			// Staying in contact with a slider scales the downward speed by 0.9, so −2 becomes
			// −1.8. Contact with a plain block leaves the speed as it is.
			body.velocity = new Vector2(0, -2);
			p.Play("collide Character SliderA stay");
			Assert.Equal(-1.8f, body.velocity.y, 4);
			p.Play("collide Character Block stay");
			Assert.Equal(-1.8f, body.velocity.y, 4);
		}

		// ---- obstacles ----

		[Fact]
		public void AGatewaySendsTheCharacterOutOfItsPairAndSwallowsYellowObstacles()
		{
			Player p = Open("11_3");
			Get<Rigidbody2D>("Character").velocity = new Vector2(0, -3);
			// Entering gateway A moves the character to B's spawn point with its velocity
			// unchanged and plays both gush animations. Entering B straight away does nothing, but
			// after 2.1 s it sends the character to A's spawn point. A yellow obstacle that enters
			// a gateway is gone the next frame.
			p.Play("trigger Character GatewayA/FrontEdge");
			Assert.Equal(Find("GatewayB/SpawnPoint").transform.position, Find("Character").transform.position);
			Assert.Equal(new Vector2(0, -3), Get<Rigidbody2D>("Character").velocity);
			Assert.Equal("Ai_Delivery_Gush_blue", Get<Animator>("GatewayA/Gush").playedState);
			Assert.Equal("Ai_Delivery_Gush2_blue 1", Get<Animator>("GatewayB/Gush").playedState);
			p.Play("trigger Character GatewayB/FrontEdge");
			Assert.Equal(Find("GatewayB/SpawnPoint").transform.position, Find("Character").transform.position);
			p.Play("wait 2.1", "trigger Character GatewayB/FrontEdge");
			Assert.Equal(Find("GatewayA/SpawnPoint").transform.position, Find("Character").transform.position);
			p.Play("trigger CutYellowObstacle GatewayB/FrontEdge", "frames 1");
			Assert.Equal(0, Count("CutYellowObstacle"));
		}

		[Fact]
		public void ADottedTrackDrawsItsDotsAndItsSlidersRideIt()
		{
			Open("11_4");
			Transform[] dots = Find("PathPointContainer").transform.Cast<Transform>().ToArray();
			// The track lays out 19 to 21 dots.
			Assert.InRange(dots.Length, 19, 21);
			// Big and small dots alternate along each walk from the start (the second from its third dot).
			Assert.All(dots.Skip(2).Select((d, i) => d.localScale.x > 0.9f == (i % 2 == 1)), Assert.True);
			Transform a = Find("SliderA").transform;
			Assert.Equal(9999, Get<Rigidbody2D>("SliderA").mass);
			// SliderA, with mass 9999, moves along x at about 1 unit per second. It is at −1.5 at
			// the start, −0.5 at 1 s and 1.5 at 3 s, then back at 0.5 at 4 s, and SliderB stays at
			// the mirrored x.
			Assert.Equal(-1.5f, a.position.x, 1);
			Host.RunSeconds(1);
			Assert.Equal(-0.5f, a.position.x, 1);
			Host.RunSeconds(2);
			Assert.Equal(1.5f, a.position.x, 1);
			Host.RunSeconds(1);
			Assert.Equal(0.5f, a.position.x, 1);
			Assert.Equal(-a.position.x, Find("SliderB").transform.position.x, 1);
		}

		[Fact]
		public void LineTracksSpringsAndObstaclesTakeTheirSettings()
		{
			Player p = Open("11_5");
			// In level 11_5 the spring body has mass 10 and continuous collision, the green
			// obstacle takes chapter 11's colour, and the line track's collider is disabled during
			// play.
			Assert.Equal(10, Get<Rigidbody2D>("SpringBody").mass);
			Assert.Equal(CollisionDetectionMode2D.Continuous, Get<Rigidbody2D>("SpringBody").collisionDetectionMode);
			Assert.Equal(GameSkinManager.ObstacleSkinConfig[11][ObstacleType.Green], Get<SpriteRenderer>("GreenObstacle").color);
			Assert.Equal("YellowObstacle", Find("YellowObstacle").tag);
			Assert.False(Get<EdgeCollider2D>("LineTrack").enabled);
			p.Play("wait 1");
			// After 1 s the line slider block is at about (1, −2).
			Assert.Equal(1, Find("LineSliderBlock").transform.position.x, 1);
			Assert.Equal(-2, Find("LineSliderBlock").transform.position.y, 1);
			// Switching to Mode3 sets the character mass to 3 and swaps which adjustment object is
			// active.
			p.Play("press PolygonCut.AdjustmentManager.setType Mode3");
			Assert.Equal(3, Adjustment.instance.characterMass);
			Assert.True(Find("AdjustmentMode3").activeSelf && !Find("AdjustmentDefault").activeSelf);
			// The editor closes the nearly closed line, lays its joints, and sets up the rest.
			p.Play("editmode on", "frames 3");
			Vector2[] line = Get<EdgeCollider2D>("LineTrack").points;
			Assert.True(Get<LineSlider>("LineTrack").isClosed && line[4] == line[0]);
			Assert.Equal(4, Count("LineSliderJoint(Clone)"));
			// In edit mode the yellow obstacle's mass becomes 1.5 times the adjustment value and
			// the spring body is joined to Block. The green obstacle switches to chapter 1's
			// colour instead of chapter 11's.
			Assert.Equal(1.5f * Adjustment.instance.yellowObstacleMass, Get<Rigidbody2D>("YellowObstacle").mass, 4);
			Assert.Equal(Get<Rigidbody2D>("Block"), Get<FixedJoint2D>("SpringBody").connectedBody);
			Assert.Equal(GameSkinManager.ObstacleSkinConfig[1][ObstacleType.Green], Get<SpriteRenderer>("GreenObstacle").color);
		}

		// ---- screenshot tool ----

		[Fact]
		public void TheScreenshotToolShootsTheLevelAndMovesOn()
		{
			Player p = Open("11_2");
			// The tool turns every 2D body static and writes one PNG named after the level by 0.25
			// s. It then loads the next level, 11_3.
			p.Play("press PolygonCut.ScreenShotHelper.go");
			Assert.All(Object.FindObjectsOfType<Rigidbody2D>(), b => Assert.Equal(RigidbodyType2D.Static, b.bodyType));
			p.Play("wait 0.25");
			Assert.EndsWith("PolygonCut/LevelScreenShots/11_2.png", Host.Screenshots.Single());
			Assert.True(File.Exists(Host.Screenshots[0]));
			Assert.Equal("11_3", LevelDes.instance.levelResName);
			Assert.Equal("Level 3", Get<Text>("LevelLabel").text);
		}
	}
}
