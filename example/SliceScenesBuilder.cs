/*
 * Builds the two slicing scenes and the five slicing level prefabs. Register registers CutGameMenu
 * and CutGame, then builds the level prefabs inside an asset scope. The menu gives each name in
 * levels a button carrying ChooseLevelHandler. In CutGame, the GameController, the UI controller
 * and the skin manager share the HUD: skin holds the top bar and the dialogs' Bg and Texture
 * images, while the UI controller holds the labels and dialogs laid on them. Every level prefab is
 * registered under PolygonCut/Levels/<name> and shares one character object and one target object.
 */
using PolygonCut;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// The slicing game: the level list (CutGameMenu), the level scene (CutGame: camera, edges,
	/// tuning, slicer, HUD, dialogs, fade, skin, audio, rating and subscription popups) and the
	/// level prefabs PolygonCut/Levels/11_1..11_5 with their character, target, shapes and obstacles.
	/// </summary>
	public static class SliceScenesBuilder
	{
		/// <summary>
		/// The menu buttons are made from this array, but RegisterLevels spells the prefab names
		/// out again. A level added here also needs its own MakeLevel call, or its button has no
		/// prefab to name.
		/// </summary>
		static readonly string[] levels = { "11_1", "11_2", "11_3", "11_4", "11_5" };

		public static void Register()
		{
			Host.RegisterScene("CutGameMenu", BuildMenu);
			Host.RegisterScene("CutGame", BuildGame);
			using (Host.AssetScope())
				RegisterLevels();
		}

		static void BuildMenu()
		{
			MakeCamera();
			// The list is a child of a root Canvas with nothing else under it.
			LevelButtons(Make.UI("LevelList", Make.UI("Canvas", null).transform).transform);
		}

		/// <summary>The slicing chapter's level buttons (Level11_1...), each opening CutGame on its level.</summary>
		public static void LevelButtons(Transform list)
		{
			// Buttons are named Level plus the level name, such as Level11_1. Player's click
			// command checks for ChooseLevelHandler on the clicked object before letting it open
			// CutGame.
			foreach (string level in levels)
				Make.Image("Level" + level, list).gameObject.AddComponent<ChooseLevelHandler>();
		}

		static Camera MakeCamera()
		{
			Camera camera = Make.Obj<Camera>("Camera");
			// The MainCamera tag is what Camera.main looks up.
			camera.tag = "MainCamera";
			return camera;
		}

		static void BuildGame()
		{
			MakeCamera();
			PolygonCut.GameController game = Make.Obj<PolygonCut.GameController>("GameController");
			game.gameEdges = Make.Obj<EdgeCollider2D>("GameEdges");
			AdjustmentManager tuning = Make.Obj<AdjustmentManager>("AdjustmentManager");
			tuning.AdjustmentDefault = Make.Obj<Adjustment>("AdjustmentDefault", tuning.transform);
			tuning.AdjustmentMode2 = Make.Obj<Adjustment>("AdjustmentMode2", tuning.transform);
			tuning.AdjustmentMode3 = Make.Obj<Adjustment>("AdjustmentMode3", tuning.transform);
			tuning.AdjustmentMode4 = Make.Obj<Adjustment>("AdjustmentMode4", tuning.transform);
			// The masses rise with the mode: 1.5, 2, 3 and 4. Only the default adjustment gets a
			// slider physics material.
			tuning.AdjustmentDefault.characterMass = 1.5f;
			tuning.AdjustmentMode2.characterMass = 2;
			tuning.AdjustmentMode3.characterMass = 3;
			tuning.AdjustmentMode4.characterMass = 4;
			tuning.AdjustmentDefault.sliderObstaclePhysicsMaterial2D = new PhysicsMaterial2D("SliderObstacle");
			game.adjustmentManager = tuning;
			GameObject slicer = Make.Obj("Slicer");
			// Both slicer controllers sit on one Slicer object.
			slicer.AddComponent<Slicer2DLinearController>();
			slicer.AddComponent<Slicer2DController>();
			GameObject point;
			// Only the path point sprite is made inside the asset scope. FixSprite itself is an
			// ordinary scene object that refers to it.
			using (Host.AssetScope())
				point = Make.Obj<SpriteRenderer>("SliderPathPoint").gameObject;
			Make.Obj<FixSprite>("FixSprite").SliderPathPoint = point;
			Make.KeptPopupsAndAudio();

			Transform canvas = Make.UI("Canvas", null).transform;
			PolygonCut.GameUIController ui = canvas.gameObject.AddComponent<PolygonCut.GameUIController>();
			GameSkinManager skin = Make.Obj<GameSkinManager>("GameSkinManager");
			skin.gameBg = Make.Obj<SpriteRenderer>("GameBg");
			// These skin images come first, and the level label, difficulty icon and texts below
			// are then laid on the top bar the skin holds.
			skin.topBarBg = Make.Image("TopBar", canvas);
			skin.topBarBgForIphoneX = Make.Image("TopBarIphoneX", canvas, false);
			ui.levelLable = Make.Text("LevelLabel", skin.topBarBg.transform);
			ui.hardIcon = Make.Image("HardIcon", skin.topBarBg.transform);
			ui.hardText = Make.Text("HardText", skin.topBarBg.transform);
			ui.hardText2 = Make.Text("HardText2", skin.topBarBg.transform, "Pass");
			// DifficultyLabel starts inactive and sits on the canvas, not on the top bar.
			ui.difficultyLable = Make.UI("DifficultyLabel", canvas, false);
			Make.Image("Icon", ui.difficultyLable.transform);
			ui.difficultyPassText = Make.Text("DifficultyPassText", ui.difficultyLable.transform);
			ui.difficultyText = Make.Text("DifficultyText", ui.difficultyLable.transform);
			ui.difficultyPassSprites = Make.Sprites("difficulty_pass_1", "difficulty_pass_2", "difficulty_pass_3");
			ui.difficultyUnpassSprites = Make.Sprites("difficulty_1", "difficulty_2", "difficulty_3");
			ui.ads = Make.UI("HintButton", canvas);
			ui.highLightHint = Make.UI("HighLightHint", ui.ads.transform, false);
			ui.editorEdgesFlag = Make.UI("EditorEdgesFlag", canvas);
			ui.uiGuide = Make.UI("UIGuide", canvas, false);
			Make.Image("HighLightArea", ui.uiGuide.transform).gameObject.AddComponent<ClickHighLightArea>();
			Slider cutNum = Make.UI("CutNum", canvas).AddComponent<Slider>();
			((RectTransform)cutNum.transform).sizeDelta = new Vector2(600, 40);
			ui.cutNumUI = cutNum.gameObject;
			Make.Image("Background", cutNum.transform);
			Transform flag = Make.UI("Flag", cutNum.transform).transform;
			// All three stars sit at the same local x = -300, the bar's left end for its 600
			// width.
			for (int i = 1; i <= 3; i++)
				Make.Image("Star" + i, flag).transform.localPosition = new Vector3(-300, 0, 0);

			ui.dialogs = Make.UI("Dialogs", canvas).transform;
			// The Dialog helper returns the dialog component and hands its Bg and Texture images
			// back through the out parameters, straight into the skin manager's fields.
			WinDialog win = Dialog<WinDialog>("WinDialog", ui.dialogs, out skin.winDialogBg, out skin.winDialogTexture);
			win.stars = new GameObject[3];
			for (int i = 0; i < 3; i++)
				win.stars[i] = Make.Image("Star" + (i + 1), win.transform).gameObject;
			// Dialog returns only the component, so the dialog object is found again by name under
			// Dialogs to parent the Trophies text.
			Dialog<DailyChallengeWinDialog>("DailyChallengeWinDialog", ui.dialogs, out skin.dailyChallengeWinDialogBg, out skin.dailyChallengeWinDialogTexture)
				.trophyText = Make.Text("Trophies", ui.dialogs.Find("DailyChallengeWinDialog"));
			Dialog<FailDialog>("FailDialog", ui.dialogs, out skin.failDialogBg, out skin.failDialogTexture);
			Dialog<DailyChallengeFailDialog>("DailyChallengeFailDialog", ui.dialogs, out skin.dailyChallengeFailDialogBg, out skin.dailyChallengeFailDialogTexture)
				.timeLeftText = Make.Text("TimeLeft", ui.dialogs.Find("DailyChallengeFailDialog"));
			// GoOtherChapter starts inactive and is given no component and no field.
			Make.UI("GoOtherChapter", ui.dialogs, false);
			PassLevelDialog pass = Make.UI("PassLevelDialog", ui.dialogs, false).AddComponent<PassLevelDialog>();
			pass.gameObject.AddComponent<Animator>();
			pass.icon = Make.Image("Icon", pass.transform);
			pass.passText = Make.Text("PassText", pass.transform, "Pass");
			pass.coinsContent = Make.UI("Coins", pass.transform);
			pass.coinsText = Make.Text("CoinsText", pass.coinsContent.transform, "200");
			pass.videoAdsImg = Make.Sprite("video_ads");
			pass.loadingImg = Make.Sprite("loading");
			ui.passLevelDialog = pass;
			ui.toast = Make.UI("Toast", canvas, false).AddComponent<Toast>();
			ui.toast.infoText = Make.Text("Info", ui.toast.transform);
			ui.canvasInputObstacle = Make.UI("InputObstacle", canvas, false);
			Image fade = Make.Image("FadeImg", canvas);
			fade.color = new Color(0, 0, 0, 0);
			// The fade image covers the canvas but is left out of raycasts, so while it is
			// transparent it does not swallow clicks.
			fade.raycastTarget = false;
			fade.gameObject.AddComponent<PolygonCut.FadeImgController>();
			// Unlike the line scene, this scene always gets a screenshot helper, covering the
			// whole canvas.
			Make.Obj<PolygonCut.ScreenShotHelper>("ScreenShotHelper").UIs = new[] { canvas.gameObject };
		}

		static T Dialog<T>(string name, Transform parent, out Image bg, out Image texture) where T : Component
		{
			// Every dialog starts inactive. Bg is made before Texture, so Texture draws on top,
			// and the component is added last.
			GameObject dialog = Make.UI(name, parent, false);
			bg = Make.Image("Bg", dialog.transform);
			texture = Make.Image("Texture", dialog.transform);
			return dialog.AddComponent<T>();
		}

		// ---- level prefabs ----

		static void RegisterLevels()
		{
			// One character object and one target object are made here and passed to every level
			// as its prefab.
			GameObject character = MakeCharacter();
			GameObject target = MakeTarget();

			// Each level starts from MakeLevel and ends with Tutorial.
			Level level = MakeLevel("11_1", character, target, new Vector2(0, 1.5f), new Vector2(0, -3));
			MakeShape("Block", level.transform, new Vector2(0, 0.5f), new Vector2(3, 1));
			Tutorial(level.transform, new Vector2(0, 1.2f), new Vector2(0, -0.2f));

			level = MakeLevel("11_2", character, target, new Vector2(-1, 1.5f), new Vector2(1, -3));
			// The two blocks sit side by side at x = -1 and x = 1, each 1.5 wide, so they meet at
			// x = -0.25 and x = 0.25 with a half-unit gap between them.
			MakeShape("BlockA", level.transform, new Vector2(-1, 0.5f), new Vector2(1.5f, 1));
			MakeShape("BlockB", level.transform, new Vector2(1, 0.5f), new Vector2(1.5f, 1));
			// Two hint lines: a horizontal one from (-2, 0.5) to (2, 0.5), then a vertical one at
			// x = -1.5 from 1.2 down to -0.2.
			Tutorial(level.transform, new Vector2(-2, 0.5f), new Vector2(2, 0.5f), new Vector2(-1.5f, 1.2f), new Vector2(-1.5f, -0.2f));

			level = MakeLevel("11_3", character, target, new Vector2(0, 1.5f), new Vector2(0, -3));
			Rigidbody2D plank = MakeShape("Plank", level.transform, new Vector2(0, 0.5f), new Vector2(3, 0.6f)).GetComponent<Rigidbody2D>();
			GameObject pin = Make.Obj("Pin", level.transform);
			pin.transform.localPosition = new Vector3(-1, 0.5f, 0);
			// The pin sits 1 unit left of the plank's centre and holds it through the fixed joint.
			// ObstacleFixedPoint is given the same plank body.
			pin.AddComponent<ObstacleFixedPoint>().targetRigidbody2D = plank;
			pin.AddComponent<FixedJoint2D>().connectedBody = plank;
			pin.AddComponent<Slicer2DJointNew>();
			GameObject yellow = MakeShape("CutYellowObstacle", level.transform, new Vector2(1.2f, 2), new Vector2(1, 1));
			yellow.AddComponent<CutYellowObstacle>().shape = Shape.Image;
			Make.Obj<SpriteRenderer>("Texture", yellow.transform).sprite = Make.Sprite("yellow");
			// GatewayA and GatewayB are the two children of one GateWay object. Each spawn point
			// is offset locally from its own gateway.
			Transform gateway = Make.Obj<GateWay>("GateWay", level.transform).transform;
			Gateway("GatewayA", gateway, new Vector2(-1.5f, -1.5f), new Vector2(0.5f, 0));
			Gateway("GatewayB", gateway, new Vector2(1.5f, 3), new Vector2(0, -0.5f));
			Tutorial(level.transform, new Vector2(0, 1.2f), new Vector2(0, -0.2f));

			level = MakeLevel("11_4", character, target, new Vector2(0, 1.5f), new Vector2(0, -3));
			MakeShape("Block", level.transform, new Vector2(0, 0.5f), new Vector2(3, 1));
			GameSlider track = Make.Obj<GameSlider>("DottedTrack", level.transform);
			track.gameObject.AddComponent<SpriteRenderer>();
			track.speed = 1;
			// i from 0 to 10 gives 11 points along y = -1, with x = -1.5, -1.2, ..., about 1.5.
			for (int i = 0; i <= 10; i++)
				track.allPoints.Add(new Vector2(-1.5f + 0.3f * i, -1));
			// The sliders start near the two ends of the track, at x = -1.4 and x = 1.4, and are
			// set to opposite move directions.
			MakeSlider(track, "SliderA", new Vector2(-1.4f, -1), DashedPathHelper.MoveDir.RightBottom);
			MakeSlider(track, "SliderB", new Vector2(1.4f, -1), DashedPathHelper.MoveDir.LeftTop);
			Tutorial(level.transform, new Vector2(0, 1.2f), new Vector2(0, -0.2f));

			level = MakeLevel("11_5", character, target, new Vector2(0, 1.5f), new Vector2(0, -3));
			Rigidbody2D block = MakeShape("Block", level.transform, new Vector2(0, 0.5f), new Vector2(3, 1)).GetComponent<Rigidbody2D>();
			LineSlider line = Make.Obj<LineSlider>("LineTrack", level.transform);
			line.gameObject.AddComponent<LineRenderer>();
			// The edge runs round a 2 × 1 rectangle and stops at (-1, -1.9), just short of its
			// start at (-1, -2).
			line.gameObject.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(-1, -2), new Vector2(1, -2), new Vector2(1, -1), new Vector2(-1, -1), new Vector2(-1, -1.9f) };
			line.speed = 1;
			line.jointSprite = Make.Obj<SpriteRenderer>("LineSliderJoint").gameObject;
			GameObject lineBlock = Make.Obj("LineSliderBlock", line.transform);
			// The block starts at (0, -2), on the first edge segment, since its parent sits at the
			// level origin.
			lineBlock.transform.localPosition = new Vector3(0, -2, 0);
			lineBlock.AddComponent<BoxCollider2D>();
			lineBlock.AddComponent<Rigidbody2D>();
			lineBlock.AddComponent<LineSliderObstacle>();
			PolygonCut.SpringObstacle spring = Make.Obj<PolygonCut.SpringObstacle>("Spring", level.transform);
			spring.transform.localPosition = new Vector3(-1.5f, 0.5f, 0);
			spring.length = 2;
			spring.size = 0.5f;
			// The spring's target is the level's main block.
			spring.targetRigidbody2D = block;
			spring.boxCollider2D = Make.Obj<BoxCollider2D>("SpringBody", spring.transform);
			spring.boxCollider2D.gameObject.AddComponent<Rigidbody2D>();
			spring.fixedJoint2D = spring.boxCollider2D.gameObject.AddComponent<FixedJoint2D>();
			spring.texture = Make.Obj<SpriteRenderer>("SpringTexture", spring.transform);
			spring.bg = Make.Obj<SpriteRenderer>("SpringBg", spring.transform);
			GameObject yellowBox = Make.Obj("YellowObstacle", level.transform);
			yellowBox.transform.localPosition = new Vector3(1.5f, 2, 0);
			// The scale stretches the obstacle to 0.5 wide and 3 tall.
			yellowBox.transform.localScale = new Vector3(0.5f, 3, 1);
			yellowBox.AddComponent<SpriteRenderer>();
			yellowBox.AddComponent<PolygonCollider2D>();
			yellowBox.AddComponent<Rigidbody2D>();
			yellowBox.AddComponent<PolygonCut.YellowObstacle>().shape = Shape.Quad;
			GameObject green = Make.Obj("GreenObstacle", level.transform);
			green.transform.localPosition = new Vector3(-1.5f, 2, 0);
			green.AddComponent<SpriteRenderer>();
			green.AddComponent<BoxCollider2D>();
			green.AddComponent<GreenObstacle>();
			Tutorial(level.transform, new Vector2(0, 1.2f), new Vector2(0, -0.2f));
		}

		static GameObject MakeCharacter()
		{
			GameObject character = Make.Obj("Character");
			character.tag = "Character";
			character.AddComponent<Rigidbody2D>();
			// The character's circle is a trigger, and its Lion animator starts inactive.
			character.AddComponent<CircleCollider2D>().isTrigger = true;
			Make.Obj<SpriteRenderer>("Sprite", character.transform);
			Make.Obj<Animator>("Lion", character.transform, false);
			character.AddComponent<Character>().effectCharacterBomb = Make.Obj("Effect_CharacterBomb");
			return character;
		}

		static GameObject MakeTarget()
		{
			GameObject target = Make.Obj("Target");
			target.AddComponent<CircleCollider2D>().isTrigger = true;
			Make.Obj<SpriteRenderer>("Sprite", target.transform);
			PolygonCut.Target t = target.AddComponent<PolygonCut.Target>();
			t.drumsticRes = Make.Sprite("drumstick");
			t.effectTargetShow = Make.Obj("Effect_TargetShow");
			t.effectTargetShow2 = Make.Obj("Effect_TargetShow2");
			// TargetShow2 gets an img child and TargetHide gets Position/Img, the same layouts the
			// line scene's Effect helper builds.
			Make.Obj<SpriteRenderer>("img", t.effectTargetShow2.transform);
			t.effectTargetHide = Make.Obj("Effect_TargetHide");
			Make.Obj<SpriteRenderer>("Img", Make.Obj("Position", t.effectTargetHide.transform).transform);
			t.effectTargetBomb = Make.Obj("Effect_TargetBomb");
			return target;
		}

		// A level: the markers that Level swaps for the character (its placeholder body waits, kinematic) and the target.
		static Level MakeLevel(string name, GameObject character, GameObject target, Vector2 characterAt, Vector2 targetAt)
		{
			// The level's prefab path is formed from its name, so 11_1 becomes
			// PolygonCut/Levels/11_1.
			Level level = Make.Obj<Level>(name);
			level.characterPosition = Make.Obj("CharacterPosition", level.transform).transform;
			level.characterPosition.localPosition = characterAt;
			// The kinematic placeholder body under the character marker keeps the spot from
			// falling before Level puts the character there.
			Make.Obj<Rigidbody2D>("Placeholder", level.characterPosition).bodyType = RigidbodyType2D.Kinematic;
			level.targetPosition = Make.Obj("TargetPosition", level.transform).transform;
			level.targetPosition.localPosition = targetAt;
			level.characterPrefab = character;
			level.targetPrefab = target;
			Host.RegisterResource("PolygonCut/Levels/" + name, level.gameObject);
			return level;
		}

		static GameObject MakeShape(string name, Transform parent, Vector2 position, Vector2 size)
		{
			// The size is applied as localScale, not as collider size, so the polygon collider and
			// the slicer work on the stretched shape.
			GameObject shape = Make.Obj(name, parent);
			shape.transform.localPosition = position;
			shape.transform.localScale = new Vector3(size.x, size.y, 1);
			shape.AddComponent<PolygonCollider2D>();
			shape.AddComponent<Rigidbody2D>();
			// Each shape carries its own Slicer2D.
			shape.AddComponent<Slicer2D>();
			return shape;
		}

		// The level's hint: one line (start, end, finger) per pair of points, a second apart.
		static void Tutorial(Transform level, params Vector2[] points)
		{
			TutorialController tutorial = Make.Obj<TutorialController>("Tutorial", level);
			// The hint waits 0.5 seconds before its first line.
			tutorial.delayTime = 0.5f;
			// Points are read in pairs, one line per pair. With an odd count, durationTime drops
			// the last point, and the loop reads points[i + 1] past the end.
			tutorial.durationTime = new float[points.Length / 2];
			Transform lines = Make.Obj("Lines", tutorial.transform).transform;
			for (int i = 0; i < points.Length; i += 2)
			{
				tutorial.durationTime[i / 2] = 1;
				Transform line = Make.Obj<TutorialLine>("Line" + (i / 2 + 1), lines).transform;
				Make.Obj("StartPoint", line).transform.localPosition = points[i];
				Make.Obj("EndPoint", line).transform.localPosition = points[i + 1];
				// The finger starts at the line's start point.
				Make.Obj<SpriteRenderer>("Finger", line).transform.localPosition = points[i];
			}
		}

		static void Gateway(string name, Transform pair, Vector2 position, Vector2 spawn)
		{
			GatewayObstacle gateway = Make.Obj<GatewayObstacle>(name, pair);
			gateway.transform.localPosition = position;
			gateway.spawnPoint = Make.Obj("SpawnPoint", gateway.transform).transform;
			gateway.spawnPoint.localPosition = spawn;
			// The front edge is a trigger box on its own child. The Gush animator starts inactive.
			Make.Obj<FrontEdge>("FrontEdge", gateway.transform).gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
			Make.Obj<Animator>("Gush", gateway.transform, false);
		}

		static void MakeSlider(GameSlider track, string name, Vector2 position, DashedPathHelper.MoveDir dir)
		{
			SliderObstacle slider = Make.Obj<SliderObstacle>(name, track.transform);
			// The slider is a child of the track, so its position is local to the track.
			slider.transform.localPosition = position;
			slider.gameObject.AddComponent<BoxCollider2D>();
			slider.gameObject.AddComponent<Rigidbody2D>();
			slider.slider = track;
			slider.moveDir = dir;
			slider.pointFlag1 = Make.Obj("PointFlag1", slider.transform);
			// The two point flags are children of the slider itself.
			slider.pointFlag2 = Make.Obj("PointFlag2", slider.transform);
		}
	}
}
