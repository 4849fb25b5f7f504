/*
 * Builds the line-drawing scene and the level prefabs its scripts load. Register has to run before
 * the scene is opened. It first builds the shared target effects into static fields. It then
 * builds the level prefabs, which copy those fields into every Target through Play, and registers
 * each prefab under a line_physics/Levels path. Build wires the ink pair (DrawingManager and
 * InkController) to each other, to GameController and to GameUIController, and hands the UI
 * controller every HUD element, dialog and sprite. ScreenShotTool is read only while Build runs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// Scene "game" (the line-drawing game) and the line level prefabs at line_physics/Levels/&lt;name&gt;.
	/// </summary>
	public static class LineSceneBuilder
	{
		// The developer's screenshot tool placed in the scene: 0 none, 1 the table's levels, 2 the daily challenges.
		public static int ScreenShotTool;

		/// <summary>
		/// The level prefabs are made inside Host.AssetScope, and Build is only registered here
		/// under the name game, so each later load of that scene runs it again.
		/// </summary>
		public static void Register()
		{
			using (Host.AssetScope())
				RegisterLevels();
			Host.RegisterScene("game", Build);
		}

		static void Build()
		{
			Make.Obj<Camera>("Main Camera").tag = "MainCamera";
			// Sets the services going when the game is opened without the Start scene.
			Make.Obj<AppStarter>("AppStarter");
			Make.KeptPopupsAndAudio();
			// The four Adjustment components are children of the manager, one per mode slot; none
			// of their values is set here.
			PolygonCut.AdjustmentManager adjust = Make.Obj<PolygonCut.AdjustmentManager>("AdjustmentManager");
			adjust.AdjustmentDefault = Make.Obj<Adjustment>("Default", adjust.transform);
			adjust.AdjustmentMode2 = Make.Obj<Adjustment>("Mode2", adjust.transform);
			adjust.AdjustmentMode3 = Make.Obj<Adjustment>("Mode3", adjust.transform);
			adjust.AdjustmentMode4 = Make.Obj<Adjustment>("Mode4", adjust.transform);
			// Only the PathPoint sprite object is made inside an asset scope; the FixSprite object
			// itself is made as a plain scene object.
			FixSprite fix = Make.Obj<FixSprite>("FixSprite");
			using (Host.AssetScope())
				fix.SliderPathPoint = Make.Obj<SpriteRenderer>("PathPoint").gameObject;

			GameObject ink = Make.Obj("Ink");
			// The drawing manager takes each point before the ink controller prices the line.
			DrawingManager drawing = ink.AddComponent<DrawingManager>();
			// Both ink components sit on the one Ink object and reference each other.
			// GameController and GameUIController reach the ink only through inkController.
			InkController inkController = ink.AddComponent<InkController>();
			drawing.inkController = inkController;
			inkController.drawingManager = drawing;
			GameController game = Make.Obj<GameController>("Edges");
			// Gives Edges a single vertical edge, x = -3, running from y = -5 to y = 5 (10 units
			// tall).
			game.gameObject.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(-3, -5), new Vector2(-3, 5) };
			game.inkController = inkController;

			GameObject canvas = Make.UI("Canvas", null);
			GameUIController ui = canvas.AddComponent<GameUIController>();
			ui.inkController = inkController;
			Transform top = Make.UI("TopMenu", canvas.transform).transform;
			ui.topMenu = (RectTransform)top;
			ui.levelLable = Make.Text("LevelLabel", top);
			ui.restartBtn = Make.UI("RestartBtn", top);
			GameObject hintBtn = Make.UI("HintBtn", top);
			ui.HintIconInTopBar = Make.Image("Icon", hintBtn.transform);
			ui.highLightHint = Make.UI("HighLight", hintBtn.transform, false);
			Transform inkContent = Make.UI("InkContent", canvas.transform).transform;
			ui.inkContent = (RectTransform)inkContent;
			ui.inkBar = Make.UI("InkBar", inkContent).AddComponent<Slider>();
			ui.inkNumber = Make.Text("InkNumber", inkContent);
			// Holds exactly the two objects made under InkContent, the bar and the number.
			ui.inkContentExceptAdsBtn = new[] { ui.inkBar.gameObject, ui.inkNumber.gameObject };
			Transform diff = Make.UI("DifficultyContent", canvas.transform).transform;
			ui.difficultyContent = diff.gameObject;
			ui.hardIcon = Make.Image("HardIcon", diff);
			ui.hardText = Make.Text("HardText", diff);
			ui.hardText2 = Make.Text("HardText2", diff, "Pass");
			ui.difficultyPassText = Make.Text("PassText", diff);
			ui.difficultyLable = Make.UI("DifficultyLabel", diff, false);
			Make.Image("Icon", ui.difficultyLable.transform);
			ui.difficultyText = Make.Text("Text", ui.difficultyLable.transform);
			// ChallengeBanner starts inactive, and the UI controller keeps only its Text child.
			ui.challengeTextOnBegin = Make.Text("Text", Make.UI("ChallengeBanner", canvas.transform, false).transform);
			ui.passLevelBtn = Make.UI("PassLevelBtn", canvas.transform, false);

			Transform win = Make.UI("WinDialog", canvas.transform, false).transform;
			ui.winDialog = win.gameObject.AddComponent<WinDialog>();
			// The array order Star1, Star2, Star3 is the order the WinDialog receives.
			ui.winDialog.stars = new[] { Make.UI("Star1", win), Make.UI("Star2", win), Make.UI("Star3", win) };
			ui.coinsInWindialog = Make.UI("Coins", win);
			RectTransform coins = (RectTransform)ui.coinsInWindialog.transform;
			// A strip 105 high along the dialog's top edge.
			coins.anchorMin = new Vector2(0, 1);
			// The two anchors differ only in x, so the strip stretches to the dialog's width, and
			// sizeDelta.x = 0 adds nothing to that width. Both y anchors are 1, so sizeDelta.y =
			// 105 is the absolute height. A pivot of (1, 1) pins the strip's top edge to the
			// anchor.
			coins.anchorMax = coins.pivot = Vector2.one;
			coins.sizeDelta = new Vector2(0, 105);
			GameObject winHint = Make.UI("HintBtn", win);
			ui.adsIconInWinDialogBtn = Make.UI("AdsIcon", winHint.transform);
			ui.failDialog = Make.UI("FailDialog", canvas.transform, false).AddComponent<FailDialog>();
			GameObject failHint = Make.UI("HintBtn", ui.failDialog.transform);
			ui.adsIconInFailDialogBtn = Make.UI("AdsIcon", failHint.transform);
			ui.dailyChallengeWinDialog = Make.UI("DailyChallengeWinDialog", canvas.transform, false).AddComponent<DailyChallengeWinDialog>();
			ui.dailyChallengeWinDialog.trophyText = Make.Text("Trophies", ui.dailyChallengeWinDialog.transform);
			ui.dailyChallengeFailDialog = Make.UI("DailyChallengeFailDialog", canvas.transform, false).AddComponent<DailyChallengeFailDialog>();
			ui.dailyChallengeFailDialog.timeLeftText = Make.Text("TimeLeft", ui.dailyChallengeFailDialog.transform);
			// The chained assignment stores the dialog in the UI field and in a local. The close
			// lambda captures that local.
			GameObject others = ui.goToOthersChapterDialog = Make.UI("GoToOthersChapterDialog", canvas.transform, false);
			Button close = Make.UI("CloseBtn", others.transform).AddComponent<Button>();
			// The listeners run in the order they are added: the dialog hides first, then the UI
			// controller's close handler runs.
			close.onClick.AddListener(() => others.SetActive(false));
			close.onClick.AddListener(ui.onGoToOthersChapterDialogClose);
			PassLevelDialog pass = ui.passLevelDialog = Make.UI("PassLevelDialog", canvas.transform, false).AddComponent<PassLevelDialog>();
			pass.gameObject.AddComponent<Animator>();
			pass.icon = Make.Image("Icon", pass.transform);
			pass.coinsContent = Make.UI("Coins", pass.transform);
			pass.coinsText = Make.Text("Text", pass.coinsContent.transform, "200");
			pass.passText = Make.Text("PassText", pass.transform, "Pass");
			pass.videoAdsImg = Make.Sprite("video_ads");
			pass.loadingImg = Make.Sprite("loading");
			ui.toast = Make.UI("Toast", canvas.transform, false).AddComponent<Toast>();
			ui.toast.infoText = Make.Text("Text", ui.toast.transform);
			ui.canvasInputObstacle = Make.UI("InputObstacle", canvas.transform, false);
			// All three of these objects are named HintBtn. Player.Find returns the first active
			// one it meets, so naming them by name alone is ambiguous.
			ui.adsButtons = new[] { hintBtn, winHint, failHint };
			ui.diffrentDevicesOptObjs = new[] { win.gameObject, ui.failDialog.gameObject };
			ui.HintIconWithVideo = Make.Sprite("hint_video");
			ui.HintIconWithoutVideo = Make.Sprite("hint");
			// The pass and unpass arrays are parallel by index: easy, hard, very hard.
			ui.difficultyPassSprites = Make.Sprites("easy_pass", "hard_pass", "very_hard_pass");
			ui.difficultyUnpassSprites = Make.Sprites("easy", "hard", "very_hard");

			// FadeCanvas is a second root object, not a child of Canvas, so Player's page command,
			// which lists the active children of root Canvas objects, never shows it.
			Image fade = Make.Image("FadeImg", Make.UI("FadeCanvas", null).transform);
			// Starts fully transparent (alpha 0).
			fade.color = new Color(0, 0, 0, 0);
			fade.gameObject.AddComponent<FadeImgController>();
			// Any value above zero adds the helper. Only 2 turns on daillyChallenge, so a value of
			// 3 or more behaves like 1.
			if (ScreenShotTool > 0) {
				ScreenShotHelper shots = Make.Obj<ScreenShotHelper>("ScreenShotHelper");
				shots.UIs = new[] { top.gameObject, inkContent.gameObject, diff.gameObject, ui.passLevelBtn };
				shots.daillyChallenge = ScreenShotTool == 2;
			}
		}

		// ---- level prefabs ----
		static GameObject show, show2, hide, bomb, bomb2, bombBamboo;

		static void RegisterLevels()
		{
			// TargetShow is a plain sprite object. The other shared effects are built through
			// Effect and Burst below.
			show = Make.Obj<SpriteRenderer>("TargetShow").gameObject;
			show2 = Effect("TargetShow2", "img");
			hide = Effect("TargetHide", "Position/Img");
			bomb = Burst("TargetBomb");
			bomb2 = Burst("TargetBomb2");
			bombBamboo = Burst("TargetBombBamboo");
			// Both prefabs get the same character, target and tutorial through Common. Only
			// PiecesLevel then receives the extra pieces.
			GameObject common = Common("Level");
			GameObject pieces = Common("PiecesLevel");
			AddPieces(pieces.transform);
			// These 19 paths all point at the one Common prefab object. 3_1 is left out of the
			// list because it is registered below with the pieces level.
			foreach (string name in new[] { "1_1", "1_2", "1_3", "1_4", "1_5", "2_1", "2_2", "2_3", "2_4", "2_5", "3_2", "3_3", "3_4", "3_5", "4_1", "4_2", "4_3", "4_4", "4_5" })
				Host.RegisterResource("line_physics/Levels/" + name, common);
			Host.RegisterResource("line_physics/Levels/3_1", pieces);
			Host.RegisterResource("line_physics/Levels/99_1", Interesting());
			// Daily challenges: every level of each group, as the screenshot tool walks them.
			int[] counts = DailyChallengeDataManager.GROUP_LEVELS;
			// Groups and levels are numbered from 1. If GROUP_LEVELS were {3, 2}, this would
			// register d_1_1, d_1_2, d_1_3, d_2_1 and d_2_2, all to the Common prefab. An empty
			// array registers none.
			for (int g = 1; g <= counts.Length; g++)
				for (int l = 1; l <= counts[g - 1]; l++)
					Host.RegisterResource("line_physics/Levels/d_" + g + "_" + l, common);
		}

		/// <summary>
		/// Builds a chain of children named by the path segments and puts the SpriteRenderer on the
		/// last one. For example, "Position/Img" gives TargetHide &gt; Position &gt; Img with the
		/// renderer on Img. It returns the root, not the sprite object.
		/// </summary>
		static GameObject Effect(string name, string imgPath)
		{
			Transform t = Make.Obj(name).transform;
			GameObject root = t.gameObject;
			foreach (string part in imgPath.Split('/'))
				t = Make.Obj(part, t).transform;
			t.gameObject.AddComponent<SpriteRenderer>();
			return root;
		}

		static GameObject Burst(string name)
		{
			// The renderer is added beside the ParticleSystem on the same object.
			GameObject g = Make.Obj<ParticleSystem>(name).gameObject;
			g.AddComponent<ParticleSystemRenderer>();
			return g;
		}

		static Transform At(string name, Transform parent, float x, float y)
		{
			Transform t = Make.Obj(name, parent).transform;
			// The position is local to the parent, because Make.Obj parents without keeping the
			// world position, and z is always 0.
			t.localPosition = new Vector3(x, y, 0);
			return t;
		}

		// Character and target, shared by every level.
		static void Play(Transform level)
		{
			// The character starts at (-2, 3) and the target at (2, -3), in level-local space.
			GameObject character = At("Character", level, -2, 3).gameObject;
			character.tag = "Character";
			character.AddComponent<SpriteRenderer>();
			character.AddComponent<CircleCollider2D>();
			character.AddComponent<Rigidbody2D>();
			Target target = At("Target", level, 2, -3).gameObject.AddComponent<Target>();
			// The target's circle is a trigger, so the character passes into it instead of
			// bouncing off.
			target.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
			Make.Obj<SpriteRenderer>("Sprite", target.transform).sprite = Make.Sprite("face_target");
			// Play copies whatever the static effect fields hold right now. RegisterLevels must
			// therefore set them before any Common or Interesting call, or every Target gets null
			// effects.
			target.effectTargetShow = show;
			target.effectTargetShow2 = show2;
			target.effectTargetHide = hide;
			target.effectTargetBomb = bomb;
			target.effectTargetBomb2 = bomb2;
			target.effectTargetBombBamboo = bombBamboo;
			target.bananeRes = Make.Sprite("banana");
			target.basketballTryRes = Make.Sprite("basket");
			target.bambooRes = Make.Sprite("bamboo");
		}

		// A common level: the hint is two dashed lines and a pen that walks them.
		static GameObject Common(string name)
		{
			CommonLevel level = Make.Obj<CommonLevel>(name);
			Play(level.transform);
			TutorialSetting tutorial = level.tutorialSetting = Make.Obj<TutorialSetting>("Tutorial", level.transform);
			tutorial.allDashed = new[] { Make.Obj<SpriteRenderer>("Dashed1", tutorial.transform), Make.Obj<SpriteRenderer>("Dashed2", tutorial.transform) };
			MoveToEnd pen = Make.Obj<MoveToEnd>("Pen", tutorial.transform);
			pen.gameObject.AddComponent<PenController>().moveToEnd = pen;
			// The two paths meet at (0, 1): the first runs right from (-2, 1), and the second
			// drops from there to (0, -1). These coordinates are local to the dashed objects,
			// which sit at the tutorial's origin.
			pen.paths = new[] { Path(tutorial.allDashed[0].transform, -2, 1, 0, 1), Path(tutorial.allDashed[1].transform, 0, 1, 0, -1) };
			tutorial.penPicture = pen.gameObject;
			return level.gameObject;
		}

		static Transform Path(Transform dashed, float x1, float y1, float x2, float y2)
		{
			// Returns the dashed transform itself, so each pen path is a dashed object whose P0
			// and P1 children are its ends.
			At("P0", dashed, x1, y1);
			At("P1", dashed, x2, y2);
			return dashed;
		}

		// The level pieces: stars and their collectors, a slider on its track, a spring, yellow
		// obstacles, the transfer flag, a sine mover and the screenshot region.
		static void AddPieces(Transform level)
		{
			// Relies on Play having already made a child named Character. AddPieces must therefore
			// run after Common has built the level.
			level.Find("Character").gameObject.AddComponent<TransferObject>();
			At("PinkStar", level, -1, 0).gameObject.AddComponent<StarScript>().pink = true;
			At("Star", level, 1, 0).gameObject.AddComponent<StarScript>();
			At("pinkCollector", level, -1, 2).gameObject.AddComponent<CircleCollider2D>();
			At("blueCollector", level, 1, 2).gameObject.AddComponent<CircleCollider2D>();
			// Only the two star objects carry StarScript, so both of them, and nothing else, get a
			// circle collider here. The true argument would include inactive children as well.
			foreach (StarScript star in level.GetComponentsInChildren<StarScript>(true))
				star.gameObject.AddComponent<CircleCollider2D>();

			PolygonCut.GameSlider track = At("Track", level, 0, 0).gameObject.AddComponent<PolygonCut.GameSlider>();
			track.gameObject.AddComponent<SpriteRenderer>();
			track.speed = 1;
			// i from 0 to 8 gives 9 points along y = 4, with x = -2, -1.5, ..., 2. The slider
			// below is placed at (0, 4), on this line.
			for (int i = 0; i <= 8; i++)
				track.allPoints.Add(new Vector2(-2 + i * 0.5f, 4));
			SliderObstacle slider = At("Slider", level, 0, 4).gameObject.AddComponent<SliderObstacle>();
			slider.gameObject.AddComponent<SpriteRenderer>();
			slider.gameObject.AddComponent<BoxCollider2D>();
			slider.gameObject.AddComponent<Rigidbody2D>();
			slider.slider = track;
			slider.moveDir = DashedPathHelper.MoveDir.RightBottom;
			slider.pointFlag1 = Make.Obj("Flag1", slider.transform);
			slider.pointFlag2 = Make.Obj("Flag2", slider.transform);

			SpringObstacle spring = At("Spring", level, 0, -2).gameObject.AddComponent<SpringObstacle>();
			spring.length = 3;
			spring.size = 0.5f;
			spring.texture = Make.Obj<SpriteRenderer>("Texture", spring.transform);
			spring.bg = Make.Obj<SpriteRenderer>("Bg", spring.transform);
			spring.boxCollider2D = Make.Obj<BoxCollider2D>("Box", spring.transform);
			spring.boxCollider2D.gameObject.AddComponent<Rigidbody2D>();
			// The joint sits on the Box object, next to its own Rigidbody2D.
			spring.fixedJoint2D = spring.boxCollider2D.gameObject.AddComponent<FixedJoint2D>();

			Yellow(level, "Yellow", Shape.Quad, -2, -1);
			Yellow(level, "YellowImage", Shape.Image, 2, -1);

			// Distance and frequency are non-zero only on x, so any motion is along x.
			TrignometricMovement mover = At("Mover", level, 0, 1).gameObject.AddComponent<TrignometricMovement>();
			mover.Distance = new Vector3(1, 0, 0);
			mover.MovementFrequency = new Vector3(2, 0, 0);
			mover.gameObject.AddComponent<BoxCollider2D>();
			// A kinematic body is moved by its script, not pushed by other bodies.
			mover.gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
			At("ScreenShotRegion", level, 0, 0).gameObject.AddComponent<ScreenShotRegion>();
			// Finds the region made on the line above by its name and gives it a trigger box.
			level.Find("ScreenShotRegion").gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
		}

		static void Yellow(Transform level, string name, Shape shape, float x, float y)
		{
			YellowObstacle yellow = At(name, level, x, y).gameObject.AddComponent<YellowObstacle>();
			yellow.shape = shape;
			yellow.gameObject.AddComponent<SpriteRenderer>();
			// Every yellow obstacle gets the same 2 × 0.5 box and a mass of 5; only the shape and
			// the position differ.
			yellow.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2, 0.5f);
			yellow.gameObject.AddComponent<Rigidbody2D>().mass = 5;
		}

		// The interesting level: its tutorials are the hint, with a moving text and a final remind.
		static GameObject Interesting()
		{
			// Unlike Common, this level has no TutorialSetting. Its hint objects are the two plain
			// Tutorial children and FinalRemind.
			InterestingLevel level = Make.Obj<InterestingLevel>("InterestingLevel");
			Play(level.transform);
			level.dynamicText = Make.Text("DynamicText", level.transform, "Draw!").gameObject;
			level.finalRemind = Make.Obj("FinalRemind", level.transform);
			level.tutorials = new[] { Make.Obj("Tutorial1", level.transform), Make.Obj("Tutorial2", level.transform) };
			return level.gameObject;
		}
	}
}
