/*
 * Drives the in-game HUD and the dialogs that follow a level. At Start it lays out the top bar,
 * ink meter and difficulty badge according to LevelDes's level type. It listens on EventManager
 * for win, fail, toast and dialog-close messages, registered in Awake and removed in OnDestroy.
 * After a win on a normal or interesting level it shows the star-rated win dialog, then fills a
 * queue of follow-up popups (rating, another-chapter prompt, 150-star prompt). That queue runs one
 * popup at a time, each later one advanced by a close event. Button handlers load other scenes,
 * passing the start mode through CustomPlayerPrefs, and gate hints behind rewarded videos.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EasyMessageSystem;
using StartScene;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



public class GameUIController : MonoBehaviour {
	/// <summary>
	/// PlayerPrefs key set to 1 once the 150-star prompt has run, so dealPopupDialig queues that
	/// prompt at most once.
	/// </summary>
	public const string SHOW_GOTOPANDADOM = "showgotopandadom";
	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awakened controller.
	/// </summary>
	public static GameUIController instance;

	/// <summary>
	/// Filled by dealPopupDialig; handlePopupQueue shows one entry per call after a 0.25 s delay,
	/// so each close event moves the queue on by exactly one popup.
	/// </summary>
	Queue<Action> popupQueue = new Queue<Action>();

	/// <summary>
	/// Cleared by onWin and set again by afterWin; RestartInEditor ignores clicks while it is
	/// false, that is between the win and its dialog.
	/// </summary>
	bool isRestartValid = true;
	/// <summary>
	/// Set at the end of dealPopupDialig so boxInWinDialogListener only starts the queue once it
	/// has been filled.
	/// </summary>
	bool didFinishHandlePopupDialog;

	/// <summary>
	/// Set on any win; the scene-leaving handlers check it before asking GameSubsUI to pop up.
	/// </summary>
	bool isWin;
	/// <summary>
	/// Set when the first-time chapter prompt shows; goToOthersChapter then opens the start scene
	/// at chapter 2 with the scaling flag.
	/// </summary>
	bool needHighLightChapterLogo;
	/// <summary>
	/// Both come from the windialog_finish_handle_box message: whether it arrived, and whether its
	/// box opened a popup of its own. The queue starts from that message or from dealPopupDialig,
	/// whichever runs later, and only if the box opened nothing; otherwise a close event starts it.
	/// </summary>
	bool reciveBoxInWinDialogMsg;
	bool didBoxInWinDialogPopup;

	[Header("模块系列")]
	public InkController inkController;


	[Header("界面组件系列")]
	public RectTransform topMenu;
	public RectTransform inkContent;

	/// <summary>
	/// Hidden together on daily challenge and interesting levels, where initCommonUI, the only
	/// method that hooks the ink callback, is not run.
	/// </summary>
	public GameObject[] inkContentExceptAdsBtn;

	public Text levelLable;
	public Text inkNumber;
	public Slider inkBar;



	public Image HintIconInTopBar;
	public GameObject highLightHint;

	public Image   hardIcon;
	public Text    hardText, hardText2;
	public GameObject difficultyContent;
	public GameObject difficultyLable;
	public Text difficultyPassText, difficultyText;
	public Text challengeTextOnBegin;

	public GameObject passLevelBtn;
	public GameObject restartBtn;


	public GameObject coinsInWindialog;

	[Header("弹窗系列")]
	public WinDialog winDialog;
	public DailyChallengeWinDialog dailyChallengeWinDialog;

	public FailDialog failDialog;
	public DailyChallengeFailDialog dailyChallengeFailDialog;

	public GameObject goToOthersChapterDialog;

	public PassLevelDialog passLevelDialog;

	public Toast toast;

	[Header("其他")]
	public GameObject canvasInputObstacle;

	public GameObject adsIconInWinDialogBtn;
	public GameObject adsIconInFailDialogBtn;

	public GameObject editorEdgesFlag;

	/// <summary>
	/// All hidden by dealAdsButtonWhenTutorialValid once a hint is in use.
	/// </summary>
	public GameObject[] adsButtons;



	/// <summary>
	/// Scaled up by optForDiffrent on screens taller than 1.77 height to width.
	/// </summary>
	public GameObject[] diffrentDevicesOptObjs;


	[Header("资源引用系列")]
	public Sprite HintIconWithVideo;
	public Sprite HintIconWithoutVideo;

	/// <summary>
	/// Indexed by difficulty level minus one, so difficulty 1 uses element 0; the pass set is used
	/// for finished levels, the unpass set otherwise.
	/// </summary>
	public Sprite[] difficultyPassSprites;
	public Sprite[] difficultyUnpassSprites;

	/// <summary>
	/// Two messages share onPopupInWinDialogClose, so either a popup close or the turntable close
	/// advances the popup queue.
	/// </summary>
	void Awake () {
		instance = this;
		EventManager.instance.register ("gamecontroller_win", onWin);
		EventManager.instance.register ("gamecontroller_after_win", afterWin);
		EventManager.instance.register ("gamecontroller_after_fail", afterFail);
		EventManager.instance.register ("gameuicontroller_toast_in_game", toastMsg);
		EventManager.instance.register ("windialog_finish_handle_box", boxInWinDialogListener);
		EventManager.instance.register ("gameuicontroller_popup_in_windialog_close", onPopupInWinDialogClose);
		EventManager.instance.register ("common_dialog_turntable_close", onPopupInWinDialogClose);
	}

	void Start () {
		initUI ();
	}


	/// <summary>
	/// Only the daily challenge opens a dialog from this handler; the other level types do nothing
	/// here.
	/// </summary>
	void afterFail(EventMessage msg) {
		LevelDes.LevelType levelType = msg.getParam<LevelDes.LevelType> ();
		switch (levelType) {
		case LevelDes.LevelType.Default:
			break;
		case LevelDes.LevelType.InterestringLevel:
			break;
		case LevelDes.LevelType.DailyChallenge:
			dailyChallengeFailDialog.gameObject.SetActive (true);
			break;
		}
	}

	/// <summary>
	/// Applies the device layout first, then exactly one setup by level type; any type other than
	/// daily challenge or interesting level gets the common setup.
	/// </summary>
	void initUI() {
		optForDiffrent ();
		if (GlobalConfig.IS_IPHONEX) {
			ForiphoneX ();
		}
		if (LevelDes.instance.levelType == LevelDes.LevelType.DailyChallenge) {
			initDailyChallengeUI ();
		} else if (LevelDes.instance.levelType == LevelDes.LevelType.InterestringLevel) {
			initInterestingLevelUI ();
		}
		else {
			initCommonUI ();
		}

	}

	//让UI适配16：9的设备？
	void optForDiffrent() {
		const float TARGET_ASPECT_RATIO = 1.77f;
		// Height over width compared with 1.77. Example: a 1125x2436 screen gives about 2.165,
		// scale 2.165 / 1.77 ≈ 1.22, so each listed object grows by about 22%.
		float aspectRatio = (Screen.height*1f / Screen.width);
		if (aspectRatio > TARGET_ASPECT_RATIO) {
			float scale = aspectRatio / TARGET_ASPECT_RATIO;
			Log.i ("optForDiffrent " + scale);
			if (scale > 1) {
				foreach(var obj in diffrentDevicesOptObjs){
					obj.transform.localScale = scale * obj.transform.localScale;
				}
			}
		}
	}

	/// <summary>
	/// The challenge number is 4 minus the tries left today, so with 3 tries left the label reads
	/// Challenge 1 and the same number flashes at the start.
	/// </summary>
	void initDailyChallengeUI() {
		
		difficultyContent.SetActive (false);
		foreach (var obj in inkContentExceptAdsBtn) {
			obj.SetActive (false);
		}
		if (LevelDes.instance.needShowHint) {
			dealAdsButtonWhenTutorialValid ();
		}
		handleHintIconInTopBar ();
		levelLable.text = "Challenge " + (4 - DailyChallengeDataManager.Instance.TodayDCTimeLeft);

		showChallengeTextOnBegin (string.Empty + (4 - DailyChallengeDataManager.Instance.TodayDCTimeLeft));

	}

	/// <summary>
	/// Shows the text's parent, then hides it after 1.5 s through a delayed coroutine run on this
	/// object.
	/// </summary>
	public void showChallengeTextOnBegin(string str) {
		challengeTextOnBegin.text = str;
		challengeTextOnBegin.transform.parent.gameObject.SetActive (true);
		StartCoroutine (CoroutineHelper.StartCoroutineDelay (1.5f, () => {
			challengeTextOnBegin.transform.parent.gameObject.SetActive (false);

		}));
	}

	void initInterestingLevelUI() {
		
		difficultyContent.SetActive (false);
		foreach (var obj in inkContentExceptAdsBtn) {
			obj.SetActive (false);
		}
		handleHintIconInTopBar ();
		if (LevelDes.instance.needShowHint) {
			dealAdsButtonWhenTutorialValid ();
		}
		levelLable.text = "Level " + LevelDes.instance.order;
	}

	void initCommonUI() {
	

		// Only common levels hook the ink callback, so the ink bar and percentage move only on
		// these levels.
		inkController.onInkUsing = onInkUsing;

		levelLable.text = "Level " + LevelDes.instance.order;


		inkNumber.text = "100%";
		inkBar.value = 1;

		// Both tables are indexed by chapter (mainOrder minus one) and then by level resource
		// name; the difficulty must be at least 1 because it indexes the sprite arrays minus one.
		int diffLevel = GameDataManager.levelDifficulty[LevelDes.instance.mainOrder - 1][LevelDes.instance.levelResName];
		int passRate  = GameDataManager.levelPassRate[LevelDes.instance.mainOrder - 1][LevelDes.instance.levelResName];

		if (GameDataManager.instance.isLevelFinish (LevelDes.instance.mainOrder, LevelDes.instance.order)) {
			Sprite setSprite = difficultyPassSprites [diffLevel - 1];
			hardIcon.sprite = setSprite;
			difficultyLable.transform.Find ("Icon").GetComponent<Image> ().sprite = setSprite;
		} else {
			Sprite setSprite = difficultyUnpassSprites [diffLevel - 1];
			hardIcon.sprite = setSprite;
			difficultyLable.transform.Find ("Icon").GetComponent<Image> ().sprite = setSprite;
		}
		hardText.text = passRate + "%";
		difficultyPassText.text = passRate + "% Pass";
		// Difficulty 3 turns the pass-rate texts orange-red (255, 72, 0).
		if (diffLevel == 3) {
			difficultyPassText.color = new Color (1f, 72f / 255f, 0, 1f);
			hardText.color = new Color(1, 72f/255f, 0, 1);
			hardText2.color = new Color(1, 72f / 255f, 0, 1);
		}



		// The badge is switched on only for difficulty 2 (Hard) or 3 (Very Hard); difficulty 1
		// leaves it as the scene has it.
		bool isShowDifficutyLable = false;
		if (diffLevel >= 2) { // 难度 2 = hard 3 = very hard
			switch (diffLevel) {
			case 2:
				difficultyText.text = "Hard";
				break;
			case 3:
				difficultyText.text = "Very Hard";
				break;
			}
			isShowDifficutyLable = true;
		}

		if (isShowDifficutyLable) {
			difficultyLable.SetActive (true);
		}

		handleHintIconInTopBar ();



		// The hint button is highlighted once retries reach GameConfig.retry, unless the level is
		// already showing its hint.
		if(needHighLightHintInGame()){
			highLightHint.SetActive(true);
		}

		if (LevelDes.instance.needShowHint) {
			dealAdsButtonWhenTutorialValid ();
		}

		passLevelBtn.SetActive (true);
	}


	void showPassLevelDialog() {
		passLevelDialog.gameObject.SetActive (true);
		passLevelDialog.show ();
	}

	/// <summary>
	/// Before show_ad_min_level levels are finished, or with ads turned off, hints are free: the
	/// top-bar icon drops its video mark and the dialog buttons hide their ad icons. SetNativeSize
	/// resizes the image to whichever sprite was chosen.
	/// </summary>
	void handleHintIconInTopBar() {
		if (GameDataManager.instance.getFinishLevelsCount () < GameConfig.show_ad_min_level || AdsManager.instance.userTurnOffAds) {
			HintIconInTopBar.sprite = HintIconWithoutVideo;
			adsIconInWinDialogBtn.SetActive (false);
			adsIconInFailDialogBtn.SetActive (false);
		} else {
			HintIconInTopBar.sprite = HintIconWithVideo;
		}
		HintIconInTopBar.SetNativeSize ();
	}

	/// <summary>
	/// 处理iphoneX的上边缘遮挡,放到iPhoneX用的结点
	/// </summary>
	void ForiphoneX() {
		
		// Each element below is moved down by 105 units to clear the top edge.
		Vector3 localPos = topMenu.localPosition;
		localPos.y -= 105;
		topMenu.localPosition = localPos;		

		localPos = inkContent.localPosition;
		localPos.y -= 105;
		inkContent.localPosition = localPos;



		localPos = difficultyContent.transform.localPosition;
		localPos.y -= 105;
		difficultyContent.transform.localPosition = localPos;


		Vector2 now = coinsInWindialog.GetComponent<RectTransform> ().offsetMax;
		now.y -= 105;
		coinsInWindialog.GetComponent<RectTransform> ().offsetMax = now;


		now.y -= 105;
		coinsInWindialog.GetComponent<RectTransform> ().offsetMin = now;


		localPos = passLevelBtn.transform.localPosition;
		localPos.y -= 105;
		passLevelBtn.transform.localPosition = localPos;


	}

	bool needHighLightHintInGame() {
		if (LevelDes.instance.retryCount >= GameConfig.retry && !LevelDes.instance.needShowHint) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Restart is allowed again now that the win has been handled. Daily challenges get their own
	/// dialog and hide restart; the other two types count a possible 3-star win toward rating, show
	/// the win dialog, then build the popup queue.
	/// </summary>
	public void afterWin(EventMessage msg) {
		isRestartValid = true;
		LevelDes.LevelType levelType = msg.getParam<LevelDes.LevelType> ();
		switch (levelType) {
		case LevelDes.LevelType.Default:

			handleRateCounter ();
			showCommonWinDialog ();
			dealPopupDialig ();
			break;
		case LevelDes.LevelType.InterestringLevel:

			handleRateCounter ();
			showCommonWinDialog ();
			dealPopupDialig ();

			break;
		case LevelDes.LevelType.DailyChallenge:
			dailyChallengeWinDialog.gameObject.SetActive (true);
			restartBtn.SetActive (false);
			break;
		}
	}

	/// <summary>
	/// The dictionary records which popup kinds were queued on this win and is broadcast to
	/// listeners. At most one rating popup, one chapter prompt and one 150-star prompt can be
	/// queued.
	/// </summary>
	void dealPopupDialig() {

		float showPopupDelayTime = 2.5f;
		Dictionary<string, bool> dic = new Dictionary<string, bool> ();
		dic.Add ("MessageSystemParams-RatingPopupStatus", false);
		dic.Add("MessageSystemParams-Go2ndChapterPopupStatus",false);
		dic.Add("MessageSystemParams-Go4thChapterPopupStatus", false);

		// The first-time rating check comes before the 3-star rule, so only one rating popup is
		// queued per win.
		if (GameDataManager.instance.needRate ()) {
			if (needRateBecauseOfFirstTime ()) {
				dic ["MessageSystemParams-RatingPopupStatus"] = true;
				popupQueue.Enqueue (() => {
					canvasInputObstacle.SetActive(false);
					showRateDialog ();
					GameDataManager.instance.setHasShowRate (true);
				});
			} else if (needRateBecauseOf3Stars ()) {
				dic ["MessageSystemParams-RatingPopupStatus"] = true;
				popupQueue.Enqueue (() => {
					canvasInputObstacle.SetActive(false);
					showRateDialog ();
					GameDataManager.instance.set3StarCountSinceLastRate (0);
				});

			}

		}

		// The chapter prompt needs enough finished levels, fewer than two chapters started (slice
		// mode counts as one), and chapter 2 level 1 not finished.
		if (canShowGoOtherChapterDialog () && !hasUserPlay2Chapter () && !GameDataManager.instance.isLevelFinish (2, 1)) {
			if (needGoOtherChapterDialogBecauseOfFirstTime ()) {
				dic ["MessageSystemParams-Go2ndChapterPopupStatus"] = true;
				popupQueue.Enqueue (() => {
					canvasInputObstacle.SetActive(false);
					goToOthersChapterDialog.SetActive (true);
					GameDataManager.instance.setHasShowGoOtherChapterDialog (true);
					needHighLightChapterLogo = true;
				});
			} else if (needGoOtherChapterDialogBecauseOfPlayCount ()) {
				dic ["MessageSystemParams-Go2ndChapterPopupStatus"] = true;
				popupQueue.Enqueue (() => {
					canvasInputObstacle.SetActive(false);
					goToOthersChapterDialog.SetActive (true);
					GameDataManager.instance.setGoOtherChapterDialogCounter (0);
				});
			} else {
				// With no prompt on this win the stored counter grows by one. With theme_continue
				// 3, a stored 0 becomes 1; a later first-try win with stored 2 gives 2 + 1 = 3 and
				// queues the prompt, which resets the counter to 0.
				int counter = GameDataManager.instance.getGoOtherChapterDialogCounter ();
				counter++;
				GameDataManager.instance.setGoOtherChapterDialogCounter (counter);
			}
			
		}

		// Chapter stars plus the cut-chapter 11 stars must reach 150 and the SHOW_GOTOPANDADOM
		// flag must still be 0.
		if (GameDataManager.instance.getTotalStarCount () + GameDataManager.instance.getCutChapterStarCount (11) >= 150 && CustomPlayerPrefs.GetInt (SHOW_GOTOPANDADOM, 0) == 0) {
			dic ["MessageSystemParams-Go4thChapterPopupStatus"] = true;
			popupQueue.Enqueue (() => {
				canvasInputObstacle.SetActive(false);
				RatingPlugins.Instance.ShowGoPandadom();
				CustomPlayerPrefs.SetInt (SHOW_GOTOPANDADOM, 1);
			});
		}
					
		didFinishHandlePopupDialog = true;
		EventMessage eventMsg = new EventMessage ();
		eventMsg.param = dic;
		EventManager.instance.notify ("gameuicontroller_finish_handle_dialogs", eventMsg);

		// If anything was queued the input blocker goes up now; each queued popup takes it down
		// when it shows.
		bool needHandlePopup = false;
		foreach (var key in dic.Keys) {
			needHandlePopup |= dic [key];
		}
		if (needHandlePopup) {
			canvasInputObstacle.SetActive (true);
		}


		// If the box message already arrived and opened nothing, the queue starts after 2.5 s;
		// otherwise boxInWinDialogListener or a close event starts it.
		if (reciveBoxInWinDialogMsg && !didBoxInWinDialogPopup) {
			StartCoroutine (CoroutineHelper.StartCoroutineDelay (showPopupDelayTime, () => {
				handlePopupQueue();
			}));
		}
	}




	public void onWin(EventMessage msg) {
		isWin = true;
		// Restart stays blocked until afterWin runs.
		isRestartValid = false;
		LevelDes.LevelType levelType = msg.getParam<LevelDes.LevelType> ();
		switch (levelType) {
		case LevelDes.LevelType.Default:
			onCommonLevelWin ();
			break;
		case LevelDes.LevelType.InterestringLevel:
			onCommonLevelWin ();
			break;
		case LevelDes.LevelType.DailyChallenge:
			break;
		}
	}

	void onCommonLevelWin() {
	
	}

	/// <summary>
	/// 3-star wins count toward the next rating only once the progress number (finished levels plus
	/// the first unpassed cut level of chapter 11, minus one) exceeds score_first. Example: 30 ink
	/// used of 100 rounds to 0.3, which is 3 stars.
	/// </summary>
	void handleRateCounter() {
		if (GameDataManager.instance.getFinishLevelsCount () + GameDataManager.instance.getFirstUnpassCutLevel(11) - 1 > GameConfig.score_first) {
			float usedInk = (float)Math.Round (inkController.usedInk * 1f/ inkController.limitInk, 2);
			if (InkHelper.usedInkToStars (usedInk) == 3) {
				GameDataManager.instance.set3StarCountSinceLastRate (GameDataManager.instance.get3StarCountSinceLastRate () + 1);
			}
		}
	}

	bool canShowGoOtherChapterDialog() {
		if (GameDataManager.instance.getFinishLevelsCount () < GameConfig.theme_first) {
			return false;
		}
		return true;
	}


	/// <summary>
	/// Counts chapters whose first level is finished, plus one if slice mode is unlocked; two or
	/// more counts as having played a second chapter.
	/// </summary>
	bool hasUserPlay2Chapter() {
		int counter = 0;
		for (int i = 1; i <= GameDataManager.chapterAndLevels.Count; i++) {
			if (GameDataManager.instance.isLevelFinish (i, 1)) {
				counter++;
			}
		}
		if (GameDataManager.instance.didUnlockSliceMode ()) {
			counter++; 
		}
		return counter >= 2;
	}

	/// <summary>
	/// True only on the win where the finished count equals theme_first exactly, and only if the
	/// prompt has never been shown.
	/// </summary>
	bool needGoOtherChapterDialogBecauseOfFirstTime() {
		if (GameDataManager.instance.getFinishLevelsCount () == GameConfig.theme_first && !GameDataManager.instance.hasShowGoOtherChapterDialog ()) {
			return true;
		}
		return false;
	}



	/// <summary>
	/// The increment is on a local copy; only dealPopupDialig writes the stored counter. Wins after
	/// a retry never trigger this rule.
	/// </summary>
	bool needGoOtherChapterDialogBecauseOfPlayCount() {
		if (LevelDes.instance.retryCount == 0) {
			int counter = GameDataManager.instance.getGoOtherChapterDialogCounter ();
			counter++;
			if (counter >= GameConfig.theme_continue) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Equality means it fires at one exact progress count; hasShowRate keeps it to once.
	/// </summary>
	bool needRateBecauseOfFirstTime() {
		if (GameDataManager.instance.getFinishLevelsCount () + GameDataManager.instance.getFirstUnpassCutLevel(11) - 1 == GameConfig.score_first && !GameDataManager.instance.hasShowRate ()) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Needs a day string different from the last rating's and at least score_interval 3-star wins
	/// since then.
	/// </summary>
	bool needRateBecauseOf3Stars() {
		if (!GameDataManager.getDateString().Equals (GameDataManager.instance.getLastRateDate ()) && GameDataManager.instance.get3StarCountSinceLastRate() >= GameConfig.score_interval) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Storing today's date makes needRateBecauseOf3Stars wait for another day.
	/// </summary>
	void showRateDialog() {
		RatingPlugins.Instance.ShowRating ();
		initRating ();
		GameDataManager.instance.setLastRateDate (GameDataManager.getDateString ());
	}

	/// <summary>
	/// The close callback feeds onPopupInWinDialogClose, which shows the next queued popup.
	/// </summary>
	void initRating() {
		RatingPanelManager.Instance.ratingBtnClick = onRate;
		RatingPanelManager.Instance.ratingClose = onRatingClose;
	}

	public void onRatingClose() {
		EventManager.instance.notify ("gameuicontroller_popup_in_windialog_close", null);
	}

	public void onGoToOthersChapterDialogClose() {
		EventManager.instance.notify ("gameuicontroller_popup_in_windialog_close", null);
	}

	/// <summary>
	/// 1 or 2 stars stop further rating prompts; 3 or 4 leave needRate on so the prompt can come
	/// back; 5 opens the store page and stops the prompts.
	/// </summary>
	public void onRate(int starCount) {
		Log.i ("onRate " + starCount);
		RatingPlugins.Instance.DisableRating ();
		if (starCount <= 2) {
			GameDataManager.instance.setNeedRate (false);

			return;
		} else if (starCount <= 4) {

			return;
		} else if (starCount == 5) {
			Application.OpenURL (GameConfig.GAME_APPSTORE_URL);
			GameDataManager.instance.setNeedRate (false);
			return;
		}
	}

	/// <summary>
	/// Example: 50 used of 100 rounds to 0.5, leaving 0.5, so the bar is at half and the text reads
	/// 50%. Overdrawing clamps the remainder at 0.
	/// </summary>
	public void onInkUsing(float used) {
		double temp = Math.Round (used * 1f/ inkController.limitInk, 2);
		double remain = 1 - temp;
		remain = remain > 0 ? remain : 0;
		inkBar.value = (float)remain;
		inkNumber.text = (int)(remain * 100) + "%";
	}



	/// <summary>
	/// Ignored between onWin and afterWin; otherwise fades, plays the click and asks the game
	/// controller to reset.
	/// </summary>
	public void RestartInEditor() {

		if (!isRestartValid) {
			return;
		}
		FadeImgController.Instance.StartFadeIn ();
		AudioManager.Instance.PlayAudioEffect ("button");
		EventManager.instance.notify ("gamecontroller_reset", null);
	}



	/// <summary>
	/// The start mode is passed through LoadStartSceneMode; normal levels also store the current
	/// chapter. Daily challenge test runs go to the demo menu and skip everything else. LoadScene
	/// finishes on the next frame, so the prefs written after it are in place when the start scene
	/// loads.
	/// </summary>
	public void demoOnHomeClick () {
		EventManager.instance.notify ("gameuicontroller_player_leave_game_scene", null);
		if (GameController.isDailyChallengeLevelTest) {
			SceneManager.LoadScene ("demo_menu");
			return;
		}
		if (LevelDes.instance.levelType == LevelDes.LevelType.DailyChallenge) {
			SceneManager.LoadScene ("Start");
			CustomPlayerPrefs.SetInt ("LoadStartSceneMode", (int)START_MODE.CHALLENGE_MODE);
		} else {
			SceneManager.LoadScene ("Start");
			CustomPlayerPrefs.SetInt ("CurrentChapterIndex", GameDataManager.instance.getChapterIndex ());
			CustomPlayerPrefs.SetInt ("LoadStartSceneMode", (int)START_MODE.BACK_FROM_GAMESCENE);
		}
		AudioManager.Instance.PlayAudioEffect ("button");
		AdsManager.instance.setBannerVisiable (true);
		EventManager.instance.notify ("gameuicontroller_player_click_back", null);
		if (isWin && GameSubsUI.instance.NeedPopupWhenWinDialogClose ()) {
			GameSubsUI.instance.SetUIVisiable (true, false);
		}
	}

	public void showCommonWinDialog() {
		winDialog.gameObject.SetActive (true);
		// Stars come from the used ink fraction rounded to two places, as in handleRateCounter.
		float usedInk = (float)Math.Round (inkController.usedInk * 1f/ inkController.limitInk, 2);
		winDialog.show (InkHelper.usedInkToStars (usedInk));
	}

	public void showFailDialog() {
		failDialog.show ();
	}


	/// <summary>
	/// Does nothing unless the current level is finished. The level table is indexed by chapter
	/// minus one and by the incremented order, so level 4 loads entry 5; after the last level it
	/// goes to chapter selection instead.
	/// </summary>
	public void nextLevel() {
		int chapterIndex = LevelDes.instance.mainOrder;
		int levelIndex = LevelDes.instance.order;
		if (GameDataManager.instance.isLevelFinish (chapterIndex, levelIndex)) {
			int chapterLevelCount = GameDataManager.instance.getChapterLevelsCount (chapterIndex);
			if (levelIndex < chapterLevelCount) {
				string newLevelResName = GameDataManager.orderedLevelID [chapterIndex - 1] [++levelIndex];
				GameDataManager.instance.setLevelForGameScene (newLevelResName);
				SceneManager.LoadScene ("game");
				AudioManager.Instance.PlayAudioEffect ("button");
				EventManager.instance.notify ("gameuicontroller_player_enter_next_level", null);
			} else {
				goToOthersChapter ();
			}
		} else {
			return;
		}
	}

	public void showToast(string info) {
		toast.infoText.text = info;
		toast.gameObject.SetActive (true);
	}

	/// <summary>
	/// Free hints follow the same rule as handleHintIconInTopBar. With ads active, a missing video
	/// gives a toast; otherwise audio is muted and showHint and audioAfterRewardVideo are handed to
	/// the ad call.
	/// </summary>
	public void getHintViaVideoAdsInGame() {      // ------inGame 获取提示---------
		if (highLightHint.active) {
			highLightHint.SetActive (false);
		}
		if (GameDataManager.instance.getFinishLevelsCount () < GameConfig.show_ad_min_level || AdsManager.instance.userTurnOffAds) {
			showHint ();
			return;
		}
		if (!AdsManager.instance.isRewardedVideoValid (AdsHelper.ADMOB_REWARDVIDEO_ID)) {
			showToast ("There is no rewarded video.");
		} else {
			audioBeforeRewardVideo ();
			AdsManager.instance.rewardedVideo (AdsHelper.ADMOB_REWARDVIDEO_ID, showHint, audioAfterRewardVideo);
		}
	}



	/// <summary>
	/// This path checks adsValid instead of userTurnOffAds, and its hint reloads the game scene
	/// instead of using it in place.
	/// </summary>
	public void getHintViaVideoAdsInFailDialog() {
		if (GameDataManager.instance.getFinishLevelsCount () < GameConfig.show_ad_min_level || !GameDataManager.instance.adsValid ()) {
			setHintAndReload ();
			return;
		}
		if (!AdsManager.instance.isRewardedVideoValid (AdsHelper.ADMOB_REWARDVIDEO_ID)) {
			showToast ("There is no rewarded video.");
		} else {
			audioBeforeRewardVideo ();
			AdsManager.instance.rewardedVideo (AdsHelper.ADMOB_REWARDVIDEO_ID, setHintAndReload, audioAfterRewardVideo);
		}
	}

	public void getHintViaVideoAdsInWinDialog() {
		getHintViaVideoAdsInFailDialog ();
	}

	public void getRemoveADsInWinDialog() {
		RatingPlugins.Instance.ShowPurchasePanel ();
	}

	void setHintAndReload() {
		EventManager.instance.notify ("gameuicontroller_player_use_hint", null);
		SceneManager.LoadScene ("game");
		audioAfterRewardVideo ();
	}

	public void showHint() {
		dealAdsButtonWhenTutorialValid ();
		EventManager.instance.notify ("gameuicontroller_player_use_hint", null);
		audioAfterRewardVideo ();

	}

	public void dealAdsButtonWhenTutorialValid() {
		foreach (var obj in adsButtons) {
			obj.SetActive (false);
		}
	}

	/// <summary>
	/// Mutes only channels enabled in settings; audioAfterRewardVideo checks the same settings, so
	/// channels turned off stay as they were.
	/// </summary>
	void audioBeforeRewardVideo() {
		if (GameDataManager.instance.getGameSound ()) {
			AudioManager.Instance.audioEffect.mute = true;
		}
		if (GameDataManager.instance.getGameMusic ()) {
			AudioManager.Instance.audioBG.mute = true;
		}
	}

	void audioAfterRewardVideo() {
		if (GameDataManager.instance.getGameSound ()) {
			AudioManager.Instance.audioEffect.mute = false;
		}
		if (GameDataManager.instance.getGameMusic ()) {
			AudioManager.Instance.audioBG.mute = false;
		}
	}


	/// <summary>
	/// After the first-time chapter prompt the start scene opens at chapter 2 with the scaling
	/// flag. GameSubsUI is told to show in the start scene rather than here.
	/// </summary>
	public void goToOthersChapter() {
		EventManager.instance.notify ("gameuicontroller_player_leave_game_scene", null);
		AdsManager.instance.setBannerVisiable (true);
		AudioManager.Instance.PlayAudioEffect ("button");
		if (needHighLightChapterLogo) {
			CustomPlayerPrefs.SetInt ("CurrentChapterIndex", 2);
			CustomPlayerPrefs.SetInt ("IsChapterScaling", 1);
		}
		SceneManager.LoadScene ("Start");
		CustomPlayerPrefs.SetInt ("LoadStartSceneMode", (int)START_MODE.THEME_MODE);
		EventManager.instance.notify ("gameuicontroller_player_click_home", null);
		if (isWin && GameSubsUI.instance.NeedPopupWhenWinDialogClose ()) {
			GameSubsUI.instance.NeedShowInStartScene = true;
		}
	}

	public void gotoCupUI() {
		EventManager.instance.notify ("gameuicontroller_player_leave_game_scene", null);
		CustomPlayerPrefs.SetInt ("LoadStartSceneMode", (int)START_MODE.MYCUP_MODE);
		SceneManager.LoadScene ("Start");
	}

	/// <summary>
	/// Works only when EASY_WIN is set; with limitInk at its default 100, 8 used gives 0.08 and
	/// three stars.
	/// </summary>
	public void easyWin() {
		if (GlobalConfig.EASY_WIN) {
			inkController.usedInk = 8;
			EventManager.instance.notify ("character_meet_targer", null);
		}
	}

	void toastMsg(EventMessage msg) {
		string info = msg.getParam<string> ();
		showToast (info);
	}

	void onPopupInWinDialogClose(EventMessage msg) {
		handlePopupQueue ();
	}

	/// <summary>
	/// The queue starts here only if the box opened nothing and dealPopupDialig has already run; in
	/// the reverse order dealPopupDialig starts it itself.
	/// </summary>
	void boxInWinDialogListener(EventMessage msg) {
		reciveBoxInWinDialogMsg = true;
		didBoxInWinDialogPopup = msg.getParam<bool> ();
		if (!didBoxInWinDialogPopup && didFinishHandlePopupDialog) {
			handlePopupQueue ();
		}
	}

	/// <summary>
	/// Raises the input blocker and shows exactly one popup after 0.25 s; an empty queue leaves the
	/// blocker untouched.
	/// </summary>
	void handlePopupQueue() {
		if (popupQueue.Count > 0) {
			canvasInputObstacle.SetActive (true);
			StartCoroutine (CoroutineHelper.StartCoroutineDelay (0.25f, () => {
				Action popupMethod = popupQueue.Dequeue ();
				popupMethod ();
			}));

		}
	}





	public void gotoShop() {
		EventManager.instance.notify ("gameuicontroller_player_leave_game_scene", null);
		CustomPlayerPrefs.SetInt ("LoadStartSceneMode", (int)START_MODE.SHOP_MODE);
		SceneManager.LoadScene ("Start");
		if (isWin && GameSubsUI.instance.NeedPopupWhenWinDialogClose ()) {
			GameSubsUI.instance.SetUIVisiable (true, false);
		}
	}

	public void onPlayerClickPassLevel() {
		passLevelDialog.gameObject.SetActive (true);
		passLevelDialog.show ();
	}

	/// <summary>
	/// Removes each handler added in Awake so EventManager holds none pointing at this destroyed
	/// object.
	/// </summary>
	void OnDestroy() {
		EventManager.instance.unregister ("gamecontroller_win", onWin);
		EventManager.instance.unregister("gamecontroller_after_fail", afterFail);
		EventManager.instance.unregister("gamecontroller_after_win", afterWin);
		EventManager.instance.unregister ("gameuicontroller_toast_in_game", toastMsg);
		EventManager.instance.unregister("windialog_finish_handle_box", boxInWinDialogListener);
		EventManager.instance.unregister("gameuicontroller_popup_in_windialog_close", onPopupInWinDialogClose);
		EventManager.instance.unregister("common_dialog_turntable_close",onPopupInWinDialogClose);
	}
}
