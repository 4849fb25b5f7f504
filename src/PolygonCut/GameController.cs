/*
 * Runs one cut-puzzle level in its scene. Init fills the shared LevelDes with the level's indexes,
 * loads the level prefab by name and counts retries. Start then fits the camera to the screen and
 * builds the boundary edge from the new camera size. Play moves through named EasyMessageSystem
 * events: each finished cut updates the cut count and star rating, touching the target or
 * finishing the pass task wins, and touching the edges fails, with isFinish and isFail making the
 * first contact outcome final. A win saves a better star count to GameDataManager and, after a
 * delay, announces the level type, while GotoNextLevel reloads the scene with the next level name.
 */
using System;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace PolygonCut
{
    public class GameController : MonoSingleton<GameController>
    {
        public AdjustmentManager adjustmentManager;

        /// <summary>
        /// LoadLevel sets this to the instantiated prefab. If no prefab loads, it keeps the value
        /// assigned in the inspector, whose name InitLevelDesInEditor reads.
        /// </summary>
        public GameObject currentLevel;

        /// <summary>
        /// Set on a win. Together with isFail, it makes the contact handlers ignore any later
        /// events.
        /// </summary>
        [HideInInspector]
        public bool isFinish = false;

        [HideInInspector]
        public bool isFail = false;

        /// <summary>
        /// setEdges rewrites the points to fit the camera, so the shape stored in the scene is
        /// replaced at Start.
        /// </summary>
        public EdgeCollider2D gameEdges;

        private InputHelper inputHelper = new InputHelper();

        public static int continueDailyChallengeCount = 0;

        public static bool isDailyChallengeLevelTest = false;

        /// <summary>
        /// Counts completed cuts for this scene load and starts at zero, because the controller is
        /// recreated each time the level's scene loads.
        /// </summary>
        [HideInInspector]
        public int playerCutNum = 0;

        /// <summary>
        /// For normal levels this is read from GameDataManager.standardNum by level name, and it
        /// stays -1 for daily challenges.
        /// </summary>
        [HideInInspector]
        public int standardNum = -1;

        /// <summary>
        /// Star rating from the latest cut. It stays 0 until the first cut, and OnCutGameWin saves
        /// it.
        /// </summary>
        private int starNum;

        /// <summary>
        /// Static so it outlives scene reloads. InitRetryCounter compares the new level against it,
        /// and -1 matches no level.
        /// </summary>
        public static int preMainLevel = -1;

        public static int preLevel = -1;

        /// <summary>
        /// Set in Init from LevelDes.needShowHint, which is then cleared, so the hint applies only
        /// to that load.
        /// </summary>
        [HideInInspector]
        public bool useHint = false;

        public bool allowObstacleWin = false;

        /// <summary>
        /// Only normal levels copy this from GameDataManager. For daily challenges it stays 0, so
        /// GotoNextLevel returns for any non-negative levelIndex.
        /// </summary>
        [HideInInspector]
        public int totalLevelNum;

        private static Delegates.CommonCallBack ex;

        public override void Init()
        {
            base.Init();
            Application.targetFrameRate = 60;
            Time.fixedDeltaTime = 0.0142857144f;
            if (LevelDes.instance.needShowHint)
            {
                useHint = true;
                LevelDes.instance.needShowHint = false;
            }

            // Init message.
            InitInput();
            // The later calls depend on their order: InitLevelDes sets levelResName for daily
            // challenges before InitLevel loads by that name, and InitRetryCounter compares the
            // indexes InitLevelDes just wrote.
            MessageRegister();

            // Init the more configs.
            InitLevelDes();
            InitLevel();
            InitRetryCounter();
        }

        void MessageRegister()
        {
            EasyMessageSystem.EventManager.instance.register("character_meet_edges", OnCharacterMeetEdges);
            EasyMessageSystem.EventManager.instance.register("character_meet_targer", OnCharacterMeetTarget);
            EasyMessageSystem.EventManager.instance.register("gameuicontroller_player_click_back", OnPlayerQuitGame);
            EasyMessageSystem.EventManager.instance.register("gameuicontroller_player_click_home", OnPlayerQuitGame);
            EasyMessageSystem.EventManager.instance.register("gameuicontroller_player_enter_next_level", OnPlayerEnterNextLevel);
            EasyMessageSystem.EventManager.instance.register("interestinglevel_final_remind_finish", OnInsterestingLevelFinalRemindFinish);
            EasyMessageSystem.EventManager.instance.register("gameuicontroller_player_use_hint", OnPlayerUseHint);
            EasyMessageSystem.EventManager.instance.register("gamecontroller_player_finish_once_cut",OnFinishOnceCut);
            EasyMessageSystem.EventManager.instance.register("gameuicontroller_player_finish_pass_level_task", onPlayerFinishPassLevelTask);
            EasyMessageSystem.EventManager.instance.register("gameuicontroller_player_leave_game_scene", onPlayerLeaveGameScene);
        }

        /// <summary>
        /// A win path for the pass-task event. Unlike the contact handlers, it runs OnCutGameWin
        /// without checking isFinish or isFail first.
        /// </summary>
        private void onPlayerFinishPassLevelTask(EasyMessageSystem.EventMessage msg)
        {
            GameAnalytics.NewDesignEvent("pass_level_" + LevelDes.instance.levelResName);

            isFinish = true;
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "level_" + LevelDes.instance.levelResName);
            OnCutGameWin();
        }

        /// <summary>
        /// Must mirror MessageRegister name for name with the same handler, so any event added
        /// there needs a matching line here.
        /// </summary>
        void MessageUnRegister()
        {
            EasyMessageSystem.EventManager.instance.unregister("character_meet_edges", OnCharacterMeetEdges);
            EasyMessageSystem.EventManager.instance.unregister("character_meet_targer", OnCharacterMeetTarget);
            EasyMessageSystem.EventManager.instance.unregister("gameuicontroller_player_click_back", OnPlayerQuitGame);
            EasyMessageSystem.EventManager.instance.unregister("gameuicontroller_player_click_home", OnPlayerQuitGame);
            EasyMessageSystem.EventManager.instance.unregister("gameuicontroller_player_enter_next_level", OnPlayerEnterNextLevel);
            EasyMessageSystem.EventManager.instance.unregister("interestinglevel_final_remind_finish", OnInsterestingLevelFinalRemindFinish);
            EasyMessageSystem.EventManager.instance.unregister("gameuicontroller_player_use_hint", OnPlayerUseHint);
            EasyMessageSystem.EventManager.instance.unregister("gamecontroller_player_finish_once_cut", OnFinishOnceCut);
            EasyMessageSystem.EventManager.instance.unregister("gameuicontroller_player_finish_pass_level_task", onPlayerFinishPassLevelTask);
            EasyMessageSystem.EventManager.instance.unregister("gameuicontroller_player_leave_game_scene", onPlayerLeaveGameScene);
        }


        private void OnFinishOnceCut(EasyMessageSystem.EventMessage obj)
        {
            // Each reported cut adds one and recomputes the rating from standardNum. A rating
            // below 3 greys the background to that level; a rating of 3 leaves it unchanged.
            playerCutNum++;
            starNum = CutNumHelper.CutNumToStar(standardNum, playerCutNum);

            if (starNum < 3)
            {
                GameUIController.Instance.SetGreyBG(starNum);

            }
        }

        public void InitInput()
        {

        }

        /// <summary>
        /// The level type from GameDataManager decides the setup: 0 parses a normal level from
        /// levelResName, and 1 builds today's daily challenge. Any other value leaves LevelDes
        /// untouched.
        /// </summary>
        private void InitLevelDes()
        {
            // 初始化普通关卡的一些属性.
            if (GameDataManager.instance.getLevelType() == 0)
            {

                totalLevelNum = GameDataManager.totalLevelNum;

                // 获取当前是第几关
                string levelName = LevelDes.instance.levelResName;
                standardNum = GameDataManager.standardNum[levelName];

                LevelDes.instance.thisTimePassLevel = false;
                // A normal name has the form main_level, so "3_5" gives mainLevelIndex 3 and
                // levelIndex 5. A name without an underscore, or with non-numeric parts, throws
                // here.
                string[] strs = levelName.Split('_');
                LevelDes.instance.mainLevelIndex = int.Parse(strs[0]);
                LevelDes.instance.levelIndex = int.Parse(strs[1]);
                LevelDes.instance.levelType = LevelDes.LevelType.Default;
                // Main indexes of 99 and above have 98 subtracted, so 99 becomes 1 and 100 becomes
                // 2. Lower indexes stay as they are, so 3 stays 3.
                LevelDes.instance.mainOrder = LevelDes.instance.mainLevelIndex >=99 ? LevelDes.instance.mainLevelIndex -98:LevelDes.instance.mainLevelIndex;
                // The order table is chosen by mainOrder - 11 and then keyed by the full level
                // name.
                LevelDes.instance.order = GameDataManager.slice_levelIDOrder[LevelDes.instance.mainOrder - 11][levelName];


                GameUIController.Instance.OnShowGuide();


            }
            else if (GameDataManager.instance.getLevelType() == 1)
            {
                LevelDes.instance.levelType = LevelDes.LevelType.DailyChallenge;
                LevelDes.instance.mainLevelIndex = DailyChallengeDataManager.Instance.TodayGroup;
                LevelDes.instance.levelIndex = DailyChallengeDataManager.Instance.TodayLevel;
                LevelDes.instance.mainOrder = LevelDes.instance.order = 0;
                // Builds d_group_level, so group 2 and level 4 give "d_2_4", which InitLevel then
                // loads.
                LevelDes.instance.levelResName = "d_" + LevelDes.instance.mainLevelIndex + "_" + LevelDes.instance.levelIndex;
                LevelDes.instance.thisTimePassLevel = false;

            }
        }


        /// <summary>
        /// Derives LevelDes from the name of the level object already in the scene rather than from
        /// GameDataManager. Names containing d_ are read as d_group_level and all others as
        /// main_level; main indexes of 99 and above become InterestringLevel and are remapped as in
        /// InitLevelDes.
        /// </summary>
        private void InitLevelDesInEditor()
        {
            string currentLevelName = currentLevel.name;
            if (!currentLevelName.Contains("d_"))
            {
                LevelDes.instance.levelResName = currentLevelName;
                LevelDes.instance.thisTimePassLevel = false;
                string[] strs = currentLevelName.Split('_');

                LevelDes.instance.mainLevelIndex = int.Parse(strs[0]);
                LevelDes.instance.levelIndex = int.Parse(strs[1]);
                LevelDes.instance.mainOrder=LevelDes.instance.mainLevelIndex>=99? LevelDes.instance.mainLevelIndex- 98 : LevelDes.instance.mainLevelIndex;
                LevelDes.instance.order = 1;//此处的order没有意义,通过正常入口进入可覆盖
                if (LevelDes.instance.mainLevelIndex >= 99)
                {
                    LevelDes.instance.levelType = LevelDes.LevelType.InterestringLevel;
                }
                else
                {
                    LevelDes.instance.levelType = LevelDes.LevelType.Default;
                }
            }
            else
            {
                string[] strs = currentLevelName.Split('_');
                LevelDes.instance.levelType = LevelDes.LevelType.DailyChallenge;
                LevelDes.instance.mainLevelIndex = int.Parse(strs[1]);
                LevelDes.instance.levelIndex = int.Parse(strs[2]);
                // The group and level become mainOrder and order directly, so "d_2_4" gives
                // mainOrder 2 and order 4.
                LevelDes.instance.mainOrder = LevelDes.instance.mainLevelIndex;
                LevelDes.instance.order = LevelDes.instance.levelIndex;
                LevelDes.instance.levelResName = currentLevelName;
                LevelDes.instance.thisTimePassLevel = false;
            }

        }

        private void InitLevel()
        {
            // The level named "1_0" is never loaded, so currentLevel keeps its inspector value for
            // that name.
            if (!LevelDes.instance.levelResName.Equals("1_0"))
            {
                LoadLevel(LevelDes.instance.levelResName);
            }
        }


        /// <summary>
        /// 根据关卡名称读取关卡格式
        /// </summary>
        /// <param name="levelName"></param>
        void LoadLevel(string levelName)
        {
            // Looks under Resources/PolygonCut/Levels. Resources.Load returns null for a missing
            // name, which is only logged and leaves currentLevel unchanged.
            GameObject levelPrefab = Resources.Load("PolygonCut/Levels/" + levelName) as GameObject;
            if (levelPrefab != null)
            {
                GameObject level = Instantiate(levelPrefab);
                currentLevel = level;
            }
            else
            {
                Log.e("levelPrefab == null");
            }
        }

        void Start()
        {
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start,
                "level_" + LevelDes.instance.levelResName);

            // adapterScreen has to come first because it sets Camera.main.orthographicSize, which
            // setEdges reads to size the boundary.
            adapterScreen();
            setEdges();
            OnCommonLevelStart();
            EasyMessageSystem.EventManager.instance.notify("gamecontroller_init_game");
        }

        void InitRetryCounter()
        {
            // A retry means the same main and level index as the previous entry. Entering 3_5
            // twice gives retryCount 0, then 1; entering 3_6 between those visits resets it to 0.
            if (LevelDes.instance.mainLevelIndex == preMainLevel && LevelDes.instance.levelIndex == preLevel)
            {
                LevelDes.instance.retryCount++;
            }
            else
            {
                preMainLevel = LevelDes.instance.mainLevelIndex;
                preLevel = LevelDes.instance.levelIndex;
                LevelDes.instance.retryCount = 0;
            }
        }

        void OnCommonLevelStart()
        {
            adjustmentManager.setType(AdjustmentType.Default);
        }

        private void OnPlayerUseHint(EasyMessageSystem.EventMessage msg)
        {
        }

        private void OnInsterestingLevelFinalRemindFinish(EasyMessageSystem.EventMessage msg)
        {
        }

        private void OnPlayerEnterNextLevel(EasyMessageSystem.EventMessage msg)
        {
            LevelDes.instance.needShowHint = false;
        }

        private void OnPlayerQuitGame(EasyMessageSystem.EventMessage msg)
        {
            LevelDes.instance.needShowHint = false;
        }

        void OnCharacterMeetTarget(EasyMessageSystem.EventMessage msg)
        {
            // After a win or a fail, later target contacts are ignored.
            if (isFinish || isFail)
            {
                return;
            }

            OnFinish();
        }

        void OnFinish()
        {
            isFinish = true;
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete,
                "level_" + LevelDes.instance.levelResName);
            OnCutGameWin();
        }

        private void OnCutGameWin()
        {
            // 发送赢通知
            EasyMessageSystem.EventMessage msg = new EasyMessageSystem.EventMessage();
            EasyMessageSystem.EventManager.instance.notify("gamecontroller_win", msg);

            // 更新存档
            float oldStar = GameDataManager.instance.getCutLevelStar(LevelDes.instance.mainOrder, LevelDes.instance.order);
            // A negative stored value means the level was never passed, so the first pass sets
            // thisTimePassLevel and saves. Later, only a higher rating is saved: stored 2 and new
            // 3 saves, but stored 3 and new 2 does not.
            if (oldStar < 0)
            {
                LevelDes.instance.thisTimePassLevel = true;
                GameDataManager.instance.finishCutLevel(LevelDes.instance.mainOrder, LevelDes.instance.order, starNum);
            }
            else if (starNum > oldStar)
            {
                GameDataManager.instance.finishCutLevel(LevelDes.instance.mainOrder, LevelDes.instance.order, starNum);
            }

            // The coroutine runs on this component, and Unity stops coroutines when their object
            // is destroyed. So the after-win message is sent 1.1 seconds later only if the
            // controller still exists.
            StartCoroutine(CoroutineHelper.StartCoroutineDelay(1.1f, delegate
            {
                EasyMessageSystem.EventMessage msgExtra = new EasyMessageSystem.EventMessage();
                msgExtra.param = LevelDes.instance.levelType;
                EasyMessageSystem.EventManager.instance.notify("gamecontroller_after_win", msgExtra);
            }));
        }


        void OnCharacterMeetEdges(EasyMessageSystem.EventMessage msg)
        {
            // After a win, edge contacts no longer count as a failure, and a failure counts once.
            if (isFinish || isFail)
            {
                return;
            }

            OnFail();
        }

        void OnFail()
        {
            isFail = true;
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail,
                "level_" + LevelDes.instance.levelResName);

            // A failure only records the fail, logs the progression and starts the fade; nothing
            // is reloaded here.
            FadeImgController.Instance.StartFadeIn();
        }

        private void onPlayerLeaveGameScene(EasyMessageSystem.EventMessage msg)
        {
            // Resetting to -1 makes the next entry count as a new level rather than a retry.
            // timeScale goes back to 1 for the scenes that follow.
            preMainLevel = -1;
            preLevel = -1;
            Time.timeScale = 1;
        }

        public void setEdges()
        {
            Vector2[] points = new Vector2[4];

            float size = Camera.main.orthographicSize;
            float height = size;
            float width = height * Screen.width / Screen.height;

            // The edge is an open-topped U: walls at the screen's left and right reach 999 camera
            // heights up and are joined along the bottom. With orthographicSize 5 on a 1080x1920
            // screen, width is 5*1080/1920 = 2.8125, which gives (-2.8125, 4995), (-2.8125, -5),
            // (2.8125, -5) and (2.8125, 4995).
            points[0] = new Vector2(-width, height * 999);
            points[1] = new Vector2(-width, -height);
            points[2] = new Vector2(width, -height);
            points[3] = new Vector2(width, height * 999);
            gameEdges.points = points;

        }

        /// <summary>
        /// Sets the camera size and places GameUIController's editorEdgesFlag from the screen's
        /// height-to-width ratio. Ratios above 1.77 take the first branch, and all others take the
        /// second.
        /// </summary>
        private void adapterScreen()
        {
            float defaultRadio = 1.77f; //默认屏幕比例
            float topHeight = 105; //最上面的高度
            float bottomHeight = 105; //最下面的高度
            float iphoneXHeightAdd = 105; //iphoneX的下面的图标高度 

            float ratio = Screen.height * 1.0f / Screen.width; //当前屏幕比例


            // On a 1080x1920 screen, ratio ≈ 1.778, screenHeight ≈ 1576.9 and camera size ≈
            // 5*1576.9/1920 ≈ 4.11. Without GlobalConfig.IS_IPHONEX the flag y ≈ (788.4 - 736 -
            // 105)*10/1576.9 ≈ -0.33; with it set, another 105 is subtracted before scaling.
            if (ratio > defaultRadio) //屏幕比例 变长瘦
            {
                //sceneOrigin偏移y值 ======== iphoneX ========
                float screenHeight = 887f * ratio;
                float iphoneCarmeraSizeRadio = screenHeight / 1920;
                float edgeFlagOriginpos__reversals = 10f / screenHeight;
                Camera.main.orthographicSize = 5f * iphoneCarmeraSizeRadio;
                Vector2 vec1 = Vector2.zero;
                if (GlobalConfig.IS_IPHONEX)
                {
                    vec1.y = (screenHeight / 2 - 736f - topHeight - iphoneXHeightAdd) * edgeFlagOriginpos__reversals;
                }
                else
                {
                    vec1.y = (screenHeight / 2 - 736f - topHeight) * edgeFlagOriginpos__reversals;
                }


                GameUIController.Instance.editorEdgesFlag.transform.position = vec1;
                vec1.y -= bottomHeight * (Camera.main.orthographicSize * 2 / screenHeight);

            }
            else //屏幕比例 变短胖
            {
                //edge标杆占位符位置
                Vector2 vec2 = Vector2.zero;
                vec2.x = 4.6197915f;
                vec2.y = 7.6666665f;

                //sceneOrigin偏移y值
                float screenHeight = 887f * ratio; //在目前宽度下的高度
                float edgeFlagOriginpos__reversals = 10f / screenHeight;
                float workHeight = screenHeight - topHeight;
                float orthographicSize = workHeight * edgeFlagOriginpos__reversals; //默认相机大小
                float radio = orthographicSize / vec2.y; //比例
                Camera.main.orthographicSize = 5f / radio;
                Vector2 newVec2 = Vector2.zero;

                // screenHeight/2 - workHeight/2 always equals topHeight/2 = 52.5, so the flag y is
                // -525/screenHeight, about -0.44 at 4:3.
                newVec2.y = -(screenHeight / 2 - workHeight / 2) * edgeFlagOriginpos__reversals;

                GameUIController.Instance.editorEdgesFlag.transform.position = newVec2;
                newVec2.y -= bottomHeight * (Camera.main.orthographicSize * 2 / screenHeight);
            }

        }

        void OnDestroy()
        {
            // Removes every handler MessageRegister added, so a destroyed controller's handlers do
            // not stay registered.
            MessageUnRegister();
        }

        public void InitCutGame()
        {
            SceneManager.LoadScene("CutGameMenu");
        }

        public void GotoNextLevel()
        {
            int levelIndex = LevelDes.instance.levelIndex;


            // Stops when the next index would exceed totalLevelNum: with 10 levels, index 9 moves
            // on to 10, but index 10 stays put. The main index is kept, and reloading CutGame runs
            // Init again with the new name.
            if (totalLevelNum < levelIndex + 1)
            {
                return;
            }

            levelIndex++;


            LevelDes.instance.levelResName = LevelDes.instance.mainLevelIndex + "_" + levelIndex;
            SceneManager.LoadScene("CutGame");
        }
    }
}
