using System;
using EasyMessageSystem;
using UnityEngine;

/// <summary>
/// Runs one level of the line-drawing game (scene "game"): picks the level from the save, loads
/// its prefab, and decides win and fail. It sits on the scene's edge walls, so the character
/// touching them fails the level.
/// </summary>
public class GameController : MonoBehaviour {
	public static GameController instance;
	public static int continueDailyChallengeCount = 0;
	public static bool isDailyChallengeLevelTest = false;
	public static int preMainLevel = -1;
	public static int preLevel = -1;

	public InkController inkController;
	[HideInInspector]
	public CommonLevel currentLevel;
	[HideInInspector]
	public InterestingLevel interestingLevel;

	bool isFinish;

	void Awake () {
		instance = this;
		EventManager.instance.register ("character_meet_targer", onCharacterMeetTarget);
		EventManager.instance.register ("gameuicontroller_player_use_hint", onPlayerUseHint);
		EventManager.instance.register ("gameuicontroller_player_leave_game_scene", onPlayerLeaveLevel);
		EventManager.instance.register ("gameuicontroller_player_enter_next_level", onPlayerLeaveLevel);
		// Passing the level from the pass-level dialog wins it.
		EventManager.instance.register ("gameuicontroller_player_finish_pass_level_task", onCharacterMeetTarget);
		initLevelDes ();
		initRetryCounter ();
		loadLevel ();
	}

	void Start () {
		// A hint asked for stays on while this level is replayed (GameUIController reads it too);
		// leaving the level clears it.
		showTutorial (LevelDes.instance.needShowHint);
		EventManager.instance.notify ("gamecontroller_init_game", null);
	}

	void initLevelDes () {
		LevelDes des = LevelDes.instance;
		if (GameDataManager.instance.getLevelType () == 1) {
			des.levelType = LevelDes.LevelType.DailyChallenge;
			des.mainLevelIndex = DailyChallengeDataManager.Instance.TodayGroup;
			des.levelIndex = DailyChallengeDataManager.Instance.TodayLevel;
			if (isDailyChallengeLevelTest) {
				// The test run saves the level as "d_<group>_<level>".
				string[] parts = GameDataManager.instance.getLevelForGameScene ().Split ('_');
				des.mainLevelIndex = int.Parse (parts [1]);
				des.levelIndex = int.Parse (parts [2]);
			}
			des.mainOrder = des.order = 0;
			des.levelResName = "d_" + des.mainLevelIndex + "_" + des.levelIndex;
		} else {
			// Names are "<chapter>_<n>"; chapters from 99 up are the interesting levels.
			des.levelResName = GameDataManager.instance.getLevelForGameScene ();
			string[] parts = des.levelResName.Split ('_');
			des.mainLevelIndex = int.Parse (parts [0]);
			des.levelIndex = int.Parse (parts [1]);
			des.mainOrder = des.mainLevelIndex >= 99 ? des.mainLevelIndex - 98 : des.mainLevelIndex;
			if (des.mainLevelIndex >= 99) {
				des.levelType = LevelDes.LevelType.InterestringLevel;
				des.order = des.levelIndex;
			} else {
				des.levelType = LevelDes.LevelType.Default;
				// order is the level's 1-based place in its chapter's play order.
				des.order = GameDataManager.levelIDOrder [des.mainOrder - 1] [des.levelResName];
			}
		}
		des.thisTimePassLevel = false;
	}

	void initRetryCounter () {
		// Reloading the same level counts a retry; any other level starts again at 0.
		if (LevelDes.instance.mainLevelIndex == preMainLevel && LevelDes.instance.levelIndex == preLevel) {
			LevelDes.instance.retryCount++;
		} else {
			preMainLevel = LevelDes.instance.mainLevelIndex;
			preLevel = LevelDes.instance.levelIndex;
			LevelDes.instance.retryCount = 0;
		}
	}

	void loadLevel () {
		GameObject level = Instantiate (Resources.Load ("line_physics/Levels/" + LevelDes.instance.levelResName) as GameObject);
		currentLevel = level.GetComponent<CommonLevel> ();
		interestingLevel = level.GetComponent<InterestingLevel> ();
		GameManager._gameManager = new GameManager ();
		GameManager._gameManager.starinlevelcount = level.GetComponentsInChildren<StarScript> (true).Length;
	}

	void showTutorial (bool visible) {
		if (currentLevel != null) {
			currentLevel.tutorialSetting.show (visible);
		}
		if (interestingLevel != null) {
			interestingLevel.show (visible);
		}
	}

	void onCharacterMeetTarget (EventMessage msg) {
		if (isFinish) {
			return;
		}
		finish ();
		LevelDes.LevelType levelType = LevelDes.instance.levelType;
		EventMessage winMsg = new EventMessage ();
		winMsg.param = levelType;
		EventManager.instance.notify ("gamecontroller_win", winMsg);
		if (levelType == LevelDes.LevelType.DailyChallenge) {
			DailyChallengeDataManager.Instance.FinishTodayChallenge ();
		} else {
			// Stars as the win dialog counts them from the share of ink used.
			float usedInk = (float)Math.Round (inkController.usedInk * 1f / inkController.limitInk, 2);
			GameDataManager.instance.finishLevel (LevelDes.instance.mainLevelIndex, LevelDes.instance.order, InkHelper.usedInkToStars (usedInk));
		}
		StartCoroutine (CoroutineHelper.StartCoroutineDelay (1.1f, () => {
			EventMessage afterMsg = new EventMessage ();
			afterMsg.param = levelType;
			EventManager.instance.notify ("gamecontroller_after_win", afterMsg);
		}));
	}

	void OnCollisionEnter2D (Collision2D other) {
		if (isFinish || !"Character".Equals (other.gameObject.tag)) {
			return;
		}
		finish ();
		EventMessage msg = new EventMessage ();
		msg.param = LevelDes.instance.levelType;
		EventManager.instance.notify ("gamecontroller_after_fail", msg);
		if (LevelDes.instance.levelType != LevelDes.LevelType.DailyChallenge) {
			GameUIController.instance.showFailDialog ();
		}
	}

	// The level ends once: no more drawing after a win or a fail.
	void finish () {
		isFinish = true;
		inkController.drawingManager.enabled = false;
	}

	void onPlayerUseHint (EventMessage msg) {
		LevelDes.instance.needShowHint = true;
		showTutorial (true);
	}

	void onPlayerLeaveLevel (EventMessage msg) {
		LevelDes.instance.needShowHint = false;
		preMainLevel = -1;
		preLevel = -1;
	}

	void OnDestroy () {
		EventManager.instance.unregister ("character_meet_targer", onCharacterMeetTarget);
		EventManager.instance.unregister ("gameuicontroller_player_use_hint", onPlayerUseHint);
		EventManager.instance.unregister ("gameuicontroller_player_leave_game_scene", onPlayerLeaveLevel);
		EventManager.instance.unregister ("gameuicontroller_player_enter_next_level", onPlayerLeaveLevel);
		EventManager.instance.unregister ("gameuicontroller_player_finish_pass_level_task", onCharacterMeetTarget);
	}
}
