/*
 * Register builds the prefabs this scene loads and hands Build to the host as the Start scene's
 * builder. Build then creates the scene's objects, wiring each one into the fields of the scripts
 * that use it. Several scripts find their objects by child index rather than by field, so the
 * order of the Make calls under the Canvas, the lottery panel and each emoji is part of the
 * contract. Pages other than the start page and most panels start inactive.
 */
using StartScene;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	/// <summary>
	/// The Start scene: the start script, the kept services' objects, the camera and the Canvas
	/// whose children 1-3 are the start, selected and trophy chest pages; plus the emoji and toast
	/// prefabs the scene loads.
	/// </summary>
	public static class StartSceneBuilder
	{
		/// <summary>
		/// The prefabs are made and registered at once; the scene itself is only created later,
		/// when the host runs Build.
		/// </summary>
		public static void Register()
		{
			// The emoji and toast prefabs are all created while the asset scope is open, and the
			// scope closes before the scene builder is registered.
			using (Host.AssetScope()) {
				Emoji<ClassicCryEmoji>("Classic_Cry");
				Emoji<MonkeyCryEmoji>("Monkey_Cry");
				Emoji<PandaCryEmoji>("Panda_Cry");
				// The Toast prefab has no parent; its Text child is wired to infoText before it is
				// registered under line_physics/Toast.
				Toast toast = Make.UI("Toast", null).AddComponent<Toast>();
				toast.infoText = Make.Text("Text", toast.transform);
				Host.RegisterResource("line_physics/Toast", toast.gameObject);
			}
			// Passes Build as a delegate, so nothing in the scene exists yet when Register
			// returns.
			Host.RegisterScene("Start", Build);
		}

		// Child 1 is the selection marker and child 2 holds the Animator; child 0 takes the tap.
		static void Emoji<T>(string name) where T : CryEmojiBase
		{
			// Face, Selected and Anim are made in that order, so they become children 0, 1 and 2;
			// reordering these calls breaks the index reads. For example,
			// Emoji<PandaCryEmoji>("Panda_Cry") registers its object at
			// line_physics/Pre/Panda_Cry.
			GameObject g = Make.UI(name, null);
			g.AddComponent<T>();
			Make.Image("Face", g.transform).gameObject.AddComponent<EmojiClickHandler>();
			Make.Image("Selected", g.transform);
			Make.UI("Anim", g.transform).AddComponent<Animator>();
			Host.RegisterResource("line_physics/Pre/" + name, g);
		}

		/// <summary>
		/// Makes an Image with a Button on it, and active false creates it hidden. It returns the
		/// GameObject, so callers that need the Button fetch it with GetComponent.
		/// </summary>
		static GameObject Btn(string name, Transform parent, bool active = true)
		{
			GameObject g = Make.Image(name, parent, active).gameObject;
			g.AddComponent<Button>();
			return g;
		}

		static void Build()
		{
			Make.Obj<AppStarter>("AppStarter");

			// The MainCamera tag is what Camera.main looks up; the Camera component is handed to
			// the canvas manager below.
			GameObject camera = Make.Obj("MainCamera");
			camera.tag = "MainCamera";
			Camera cam = camera.AddComponent<Camera>();
			camera.AddComponent<StartSceneSkinManager>();

			Make.KeptPopupsAndAudio();

			FBNativePanel native = Make.Obj<FBNativePanel>("FBNativePanel");
			// The native panel starts inactive, and its title, texts, images and button all sit
			// under it; the call-to-action text is a child of the button.
			native.panel = Make.UI("Panel", native.transform, false);
			native.title = Make.Text("Title", native.panel.transform);
			native.socialContext = Make.Text("SocialContext", native.panel.transform);
			native.coverImage = Make.Image("Cover", native.panel.transform);
			native.iconImage = Make.Image("Icon", native.panel.transform);
			native.callToActionButton = Btn("CallToAction", native.panel.transform).GetComponent<Button>();
			native.callToAction = Make.Text("Text", native.callToActionButton.transform);

			// The Canvas: children 1-3 are read by index, the rest by field.
			UICanvasManager ui = Make.UI("Canvas", null).AddComponent<UICanvasManager>();
			// Background is made first, so it is child 0, and StartPage, SelectedPage and
			// TrophyChestPage follow as children 1 to 3. Adding a canvas child before
			// TrophyChestPage would shift those indices.
			Transform canvas = ui.transform;
			ui.cameraComponent = cam;
			ui.backgroundImg = Make.Image("Background", canvas);

			GameObject start = Make.UI("StartPage", canvas);
			StartPageSetting setting = start.AddComponent<StartPageSetting>();
			ui.topBar = Make.Image("TopBar", start.transform);
			Btn("StartBtn", start.transform);
			GameObject dc = Btn("DCBtn", start.transform);
			setting.DCBtn = dc.GetComponent<Button>();
			// Circle and LockImg start hidden under the DC button.
			setting.Circle = Make.UI("Circle", dc.transform, false);
			setting.LockImg = Make.UI("LockImg", dc.transform, false);
			// The level-left text sits under a Badge object on the DC button, but it is wired to
			// the canvas manager, not to the start page script.
			ui.DCLevelLeft = Make.Text("DCLevelLeft", Make.UI("Badge", dc.transform).transform);
			setting.ChestBtn = Btn("ChestBtn", start.transform).GetComponent<Button>();
			// ShopBtn is stored as a GameObject, while DCBtn and ChestBtn are stored as their
			// Button components.
			setting.ShopBtn = Btn("ShopBtn", start.transform);
			setting.SubsImg1 = Make.Sprite("menu_subs");
			setting.SubsImg2 = Make.Sprite("menu_subs_pressed");
			// Rate, NoAds and Restore get no field, so their buttons can only be reached through
			// the hierarchy.
			Btn("RateBtn", start.transform);
			Btn("NoAdsBtn", start.transform);
			Btn("RestoreBtn", start.transform);

			// The selected page starts hidden; inside it the chapter page is active and the level
			// page hidden.
			GameObject selected = Make.UI("SelectedPage", canvas, false);
			selected.AddComponent<SelectedPageController>();
			GameObject chapters = Make.UI("ChapterPage", selected.transform);
			ui.chapterBar = Make.Image("ChapterBar", chapters.transform);
			GameObject levels = Make.UI("LevelPage", selected.transform, false);
			ui.levelBar = Make.Image("LevelBar", levels.transform);
			ui.starBar = Make.Image("StarBar", levels.transform);
			// The level buttons go into LevelPage after its two bars.
			SliceScenesBuilder.LevelButtons(levels.transform);

			GameObject trophy = Make.UI("TrophyChestPage", canvas, false);
			TrophyChestPageManager page = trophy.AddComponent<TrophyChestPageManager>();
			TrophyChestImgManager chest = trophy.AddComponent<TrophyChestImgManager>();
			trophy.AddComponent<TrophyChestAdjuster>().bar = Make.UI("Bar", trophy.transform);
			chest.trophyCount = Make.Text("TrophyCount", trophy.transform);
			chest.trophyNotice = Make.Text("TrophyNotice", trophy.transform);
			chest.trophyCountdownUpImg = Make.Image("TrophyFill", trophy.transform);
			// The countdown and its text both start inactive.
			page.CountdownGO = Make.UI("Countdown", trophy.transform, false);
			chest.challengeCountdown = Make.Text("CountdownText", page.CountdownGO.transform, "", false);
			page.DCEntrance = Btn("DCEntrance", trophy.transform);
			// HomeBtn starts hidden while DCEntrance is shown.
			page.HomeBtn = Btn("HomeBtn", trophy.transform, false);
			GameObject nca = Make.Image("NCAImg", trophy.transform).gameObject;
			nca.AddComponent<NCAImgHandler>();
			chest.NCAText = Make.Text("NCAText", nca.transform);
			GameObject reward = Make.UI("RewardPanel", trophy.transform);
			ScrollRect scroll = reward.AddComponent<ScrollRect>();
			scroll.content = Make.UI("Content", reward.transform).GetComponent<RectTransform>();
			// Creates Holder0, Holder1 and Holder2 under the scroll content.
			for (int i = 0; i < 3; i++)
				Make.UI("Holder" + i, scroll.content);
			RewardPanelController rewards = reward.AddComponent<RewardPanelController>();
			rewards.rewardDescriptionGO = Make.UI("RewardDescription", reward.transform);
			Make.Text("Text", rewards.rewardDescriptionGO.transform);

			// The shop page is created empty and hidden.
			ui.shopPageGO = Make.UI("ShopPage", canvas, false);

			// The lottery panel: child 0 the wheel, 2 the spin-again button (children 1 and 2 its ad states).
			ui.LotteryPanel = Make.Image("LotteryPanel", canvas, false).gameObject;
			Transform lottery = ui.LotteryPanel.transform;
			TurnTablePanelController spin = ui.LotteryPanel.AddComponent<TurnTablePanelController>();
			// Dial is made first so it is child 0, then Pointer is child 1 and SpinAgainBtn child
			// 2.
			GameObject dial = Make.UI("Dial", lottery);
			dial.AddComponent<DialImitation>();
			TurnTable table = dial.AddComponent<TurnTable>();
			table.slots = new GameObject[6];
			// Slots are named from 1, so i = 0 gives Slot1 and i = 5 gives Slot6. Each slot gets a
			// Text and a hidden Mask.
			for (int i = 0; i < 6; i++) {
				table.slots[i] = Make.UI("Slot" + (i + 1), dial.transform);
				Make.Text("Text", table.slots[i].transform);
				Make.Image("Mask", table.slots[i].transform, false);
			}
			Make.Image("Pointer", lottery);
			GameObject again = Btn("SpinAgainBtn", lottery, false);
			// The button's children are Text, Image and Loading in that order, which sets indices
			// 1 and 2 for the ad states.
			Make.Text("Text", again.transform, "Spin Again");
			Make.Image("Image", again.transform);
			Make.UI("Loading", again.transform, false);
			Btn("CloseBtn", lottery);
			spin.FreeNotice = Make.UI("FreeNotice", lottery);
			// AwardPanel is active, but both its coin and skin panels start hidden.
			AwardPanelController award = Make.UI("AwardPanel", lottery).AddComponent<AwardPanelController>();
			award.CoinPanelGO = Make.UI("CoinPanel", award.transform, false);
			award.coinText = Make.Text("CoinText", award.CoinPanelGO.transform);
			award.SkinPanelGO = Make.UI("SkinPanel", award.transform, false);
			award.SkinPanelGO.AddComponent<SkinAwardPanel>();
			award.skinImage = Make.Image("SkinImage", award.SkinPanelGO.transform);
			award.skinChapterText = Make.Text("SkinChapterText", award.SkinPanelGO.transform);
			spin.AwardPanelController = award;
			spin.Toast = Make.UI("NoVideoToast", lottery, false);

			// The slice chapter card: the click area's parent name carries the chapter number.
			GameObject unlockPanel = Make.UI("UnlockSlicePanel", canvas, false);
			unlockPanel.AddComponent<UnlockSlicePanelController>();
			// The card sits under ChapterPage, and its Click child's parent is named Chapter_11,
			// which gives chapter 11.
			SliceChapter card = Make.UI("Chapter_11", chapters.transform).AddComponent<SliceChapter>();
			card.chapterBG = Make.Image("ChapterBG", card.transform);
			card.unlockNotice = Make.Text("UnlockNotice", card.transform, "Unlock");
			card.levelPass = Make.Text("LevelPass", card.transform);
			card.lockImg = Make.UI("LockImg", card.transform);
			card.AniGO = Make.UI("Ani", card.transform);
			Make.Image("Click", card.transform).gameObject.AddComponent<SliceChapterClick>().UnlockSlicePanelGO = unlockPanel;

			GameObject toastGO = Make.UI("Toast", canvas, false);
			// The chained assignment puts the same Text in both the Toast's infoText and the
			// canvas manager's toastText.
			toastGO.AddComponent<Toast>().infoText = ui.toastText = Make.Text("Text", toastGO.transform);
		}
	}
}
