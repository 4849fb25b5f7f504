/*
 * Runs the in-level HUD for the cut game. Init caches the cut-count slider, finds dialogs by child
 * name and subscribes to events. Start loads the slider background and star sprites for the
 * level's standard cut count and places the star flags. Each finished cut drains the slider by one
 * share. On a win it shows the win dialog with a star count and fills a queue of follow-up popups,
 * which run one at a time: each starts after a delay, and the next is dequeued when a popup-close
 * event fires. Button handlers store a start mode in CustomPlayerPrefs and load the Start or
 * CutGame scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using StartScene;
using EasyMessageSystem;
using System.Collections;

namespace PolygonCut
{

    /// <summary>
    /// In-level HUD singleton. Init registers its game events and OnDestroy unregisters the same
    /// ones, so any new handler must be added to both lists.
    /// </summary>
    public class GameUIController : MonoSingleton<GameUIController>
    { 
        [Header("界面组件系列")]
        public RectTransform topMenu;
        public RectTransform gradeContent;
        public GameObject ads;
        public Text levelLable;

        public Image hardIcon;
        public Text hardText;
        public Text hardText2;
        public RectTransform difficultyContent;
        public GameObject difficultyLable;
        public Text difficultyPassText;
        public Text difficultyText;
        public GameObject highLightHint;

        public GameObject editorEdgesFlag;
        public GameObject uiGuide;
        public RectTransform hideSlider;
        public RectTransform coinContent;

        /////////////////////////////////////////
        public GameObject cutNumUI;
        private Transform flagUI;
        private Slider slider;
        /// <summary>
        /// Extra spacing added to every flag step in SetPos; set in the inspector.
        /// </summary>
        public float offset;
        /// <summary>
        /// Width of the slider rect, cached in ParamsInit and divided by cutParams[0] in SetFlagPos
        /// to get the per-piece gap.
        /// </summary>
        private float rectWidth;
        /// <summary>
        /// From CutNumHelper.GetTotalPiece for the standard cut count: index 0 is the number of
        /// slider steps, and index 1 is how many steps separate the second flag from the third.
        /// </summary>
        private int[] cutParams;

        [Header("弹窗系列")]
        public Transform dialogs;
        private WinDialog winDialog;
        private DailyChallengeWinDialog dailyChallengeWinDialog;
        private FailDialog failDialog;
        private DailyChallengeFailDialog dailyChallengeFailDialog;
        private GameObject goToOthersChapterDialog;
        public PassLevelDialog passLevelDialog;
        public Toast toast;

        [Header("资源引用系列")]
        public Sprite[] difficultyPassSprites;
        public Sprite[] difficultyUnpassSprites;

        //other
        private bool isWin;

        public override void Init()
        {
            base.Init();

            // Start's SetBG and SetFlagPos read flagUI, slider and rectWidth set here, so
            // ParamsInit has to have run first.
            ParamsInit();
            FindDialogs();
            MessageRegister();
        }

        private void Start()
        {
            // Has to be set before SetFlagPos and before any cut event, since both divide by
            // cutParams[0].
            cutParams = CutNumHelper.GetTotalPiece(GameController.Instance.standardNum);

            SetBG();
            SetFlagPos();

            InitUI();
        }

        private void InitUI()
        {
            if (GlobalConfig.IS_IPHONEX)
            {

                ForiphoneX();
            }
            InitCommonUI();

        }

        /// <summary>
        /// Moves each of the five HUD blocks 105 local units down; localPosition returns a struct
        /// copy, so each value is read, edited and written back.
        /// </summary>
        private void ForiphoneX()
        {
            Vector3 pos = topMenu.localPosition;
            pos.y -= 105;
            topMenu.localPosition = pos;

            pos = gradeContent.localPosition;
            pos.y -= 105;
            gradeContent.localPosition = pos;

            pos = difficultyContent.localPosition;
            pos.y -= 105;
            difficultyContent.localPosition = pos;

            pos = hideSlider.localPosition;
            pos.y -= 105;
            hideSlider.localPosition = pos;

            pos = coinContent.localPosition;
            pos.y -= 105;
            coinContent.localPosition = pos;
        }

        private void InitCommonUI()
        {
            // 关卡编号
            levelLable.text = "Level " + LevelDes.instance.order;
            // 难易程度
            int difficulty = GameDataManager.slice_levelDifficulty[LevelDes.instance.mainOrder - 11][LevelDes.instance.levelResName];
            // 通过率
            int passpercent = GameDataManager.slice_levelPassRate[LevelDes.instance.mainOrder - 11][LevelDes.instance.levelResName];
            // The sprite arrays start at index 0 while difficulty starts at 1, so difficulty 1
            // uses element 0; a finished level uses the pass set and an unfinished one the unpass
            // set, and the top icon and the label icon get the same sprite.
            if (GameDataManager.instance.isCutLevelFinish(LevelDes.instance.mainOrder, LevelDes.instance.order))
            {
                Sprite sprite = difficultyPassSprites[difficulty - 1];
                this.hardIcon.sprite = sprite;
                difficultyLable.transform.Find("Icon").GetComponent<Image>().sprite = sprite;
            }
            else
            {
                Sprite sprite = difficultyUnpassSprites[difficulty - 1];
                this.hardIcon.sprite = sprite;
                difficultyLable.transform.Find("Icon").GetComponent<Image>().sprite = sprite;
            }

            //顶部通过率
            hardText.text = passpercent + "%";
            //底部通过率
            difficultyPassText.text = passpercent + "% Pass";

            // The hardest level tints all three pass-rate texts orange-red (RGB 1, 0.28, 0).
            if (difficulty == 3)
            {
                difficultyPassText.color = new Color(1f, 0.28235295f, 0f);
                hardText.color = new Color(1f, 0.28235295f, 0f);
                hardText2.color = new Color(1f, 0.28235295f, 0f);
            }

            // 难易程度
            bool showDifficultyLable = false;
            // Only 2 and 3 set a text; any value of 2 or more marks the label for display.
            if (difficulty >= 2)
            {
                switch (difficulty)
                {
                    case 2:
                        difficultyText.text = "Hard";
                        break;
                    case 3:
                        difficultyText.text = "Very Hard";
                        break;
                }
                showDifficultyLable = true;
            }

            //使用了hint
            if (GameController.Instance.useHint)
            {
                // A used hint hides the label even when the difficulty qualified.
                showDifficultyLable = false;
            }

            // The label is only switched on here, never off, so otherwise it keeps the state the
            // scene gave it.
            if (showDifficultyLable)
            {
                difficultyLable.SetActive(true);
            }

            if (NeedHighLightHintInGame())
            {
                highLightHint.SetActive(true);
            }

            //使用了hint
            if (GameController.Instance.useHint || (LevelDes.instance.levelIndex == 1 && GameDataManager.instance.GetNeedGuide() == 0))
            {
                ads.SetActive(false);
            }
            else
            {
                ads.SetActive(true);
            }
        }

        /// <summary>
        /// True once the retry count reaches GameConfig.retry and no hint has been used; with retry
        /// at 3, retry counts 3, 4 and so on show the highlight.
        /// </summary>
        private bool NeedHighLightHintInGame()
        {
            //玩多次高亮hint
            if (LevelDes.instance.retryCount >= GameConfig.retry && !GameController.Instance.useHint)
            {
                return true;
            }
            return false;
        }
        #region
        private void ParamsInit()
        {
            flagUI = TransformHelper.FindChildByName(cutNumUI.transform, "Flag");
            slider = cutNumUI.GetComponent<Slider>();
            // Starts full; each cut then subtracts maxValue / cutParams[0].
            slider.value = slider.maxValue;
            rectWidth = cutNumUI.GetComponent<RectTransform>().rect.width;
        }

        /// <summary>
        /// Children are matched by exact name, so renaming a dialog in the scene means changing its
        /// string here.
        /// </summary>
        private void FindDialogs()
        {
            winDialog = TransformHelper.FindChildByName(dialogs, "WinDialog").GetComponent<WinDialog>();
            dailyChallengeWinDialog = TransformHelper.FindChildByName(dialogs, "DailyChallengeWinDialog").GetComponent<DailyChallengeWinDialog>();
            failDialog = TransformHelper.FindChildByName(dialogs, "FailDialog").GetComponent<FailDialog>();
            dailyChallengeFailDialog = TransformHelper.FindChildByName(dialogs, "DailyChallengeFailDialog").GetComponent<DailyChallengeFailDialog>();
            goToOthersChapterDialog = TransformHelper.FindChildByName(dialogs, "GoOtherChapter").gameObject;
        }

        private void MessageRegister()
        {
            EventManager.instance.register("gamecontroller_player_finish_once_cut", OnFinishOnceCut);
            EventManager.instance.register("gamecontroller_win", OnWin);
            EventManager.instance.register("gamecontroller_after_win", AfterWin);
            EventManager.instance.register("gameuicontroller_popup_in_windialog_close", onPopupInWinDialogClose);
            EventManager.instance.register("gameuicontroller_toast_in_game", toastMsg);
        }

        private void MessageUnRegister()
        {
            EventManager.instance.unregister("gamecontroller_player_finish_once_cut", OnFinishOnceCut);
            EventManager.instance.unregister("gamecontroller_win", OnWin);
            EventManager.instance.unregister("gamecontroller_after_win", AfterWin);
            EventManager.instance.unregister("gameuicontroller_popup_in_windialog_close", onPopupInWinDialogClose);
            EventManager.instance.unregister("gameuicontroller_toast_in_game", toastMsg);
        }

        private void toastMsg(EventMessage msg)
        {
            // The event parameter is read as a string and becomes the toast text before the toast
            // is activated.
            toast.infoText.text = msg.getParam<string>();
            toast.gameObject.SetActive(true);
        }

        #endregion
        #region  //引导系列
        /// <summary>
        /// Only the first level with the guide flag at 0 runs the guide animation; every other case
        /// hides the guide overlay.
        /// </summary>
        public void OnShowGuide()
        {
            if (LevelDes.instance.levelIndex == 1 && GameDataManager.instance.GetNeedGuide() == 0)
            {
                StartCoroutine(ShowGuide());
            }
            else
            {
                uiGuide.SetActive(false);
            }
        }

        /// <summary>
        /// Marks the level as hint-used, then shrinks the first child's square by 10 per frame;
        /// sizes 2000, 1990 ... 500 are applied after each yield, 151 frames in all, before the
        /// tutorial is disabled and SetVisible(0) is called.
        /// </summary>
        private IEnumerator ShowGuide()
        {
            GameController.Instance.useHint = true;
            uiGuide.SetActive(true);
            RectTransform area = uiGuide.transform.GetChild(0).GetComponent<RectTransform>();
            float x = 2000f;
            Vector2 vec = new Vector2(x, x);
            while (vec.x >= 500)
            {
                yield return null;
                area.sizeDelta = vec;
                vec -= Vector2.one * 10;
            }
            TutorialController.Instance.noTutorial = true;
            TutorialController.Instance.SetVisible(0);
        }

        #endregion
        #region //win相关
        /// <summary>
        /// Records the win for the scene-leaving handlers, then runs the common win handling.
        /// </summary>
        private void OnWin(EventMessage msg)
        {
            isWin = true;
            switch (LevelDes.LevelType.Default)
            {
                case LevelDes.LevelType.Default:
                    OnCommonLevelWin();
                    break;
                case LevelDes.LevelType.InterestringLevel:
                    OnCommonLevelWin();
                    break;
                case LevelDes.LevelType.DailyChallenge:
                    break;
            }
        }

        /// <summary>
        /// The three-star counter is updated before ConfigPopupQueue reads it in
        /// needRateBecauseOf3Stars, so this order has to stay.
        /// </summary>
        private void AfterWin(EventMessage msg)
        {
            switch (LevelDes.LevelType.Default)
            {
                case LevelDes.LevelType.Default:
                    handleRateCounter();
                    ShowCommonWinDialog();
                    ConfigPopupQueue();
                    break;
                case LevelDes.LevelType.InterestringLevel:
                    handleRateCounter();
                    ShowCommonWinDialog();
                    ConfigPopupQueue();
                    break;
            }
        }

        private void ShowCommonWinDialog()
        {
            winDialog.gameObject.SetActive(true);
            // The star count comes from the standard cut count and the player's actual cut count
            // via CutNumHelper.CutNumToStar.
            winDialog.show(CutNumHelper.CutNumToStar(GameController.Instance.standardNum, GameController.Instance.playerCutNum));
        }

        /// <summary>
        /// On the first level it stores guide flag 1, so the guide and its ad-hiding condition no
        /// longer apply next time.
        /// </summary>
        private void OnCommonLevelWin()
        {
            uiGuide.SetActive(false);
            if (LevelDes.instance.levelIndex == 1)
            {
                GameDataManager.instance.SetNeedGuide(1);
            }
        }

        private void handleRateCounter()
        {
            // Progress is finished-level count plus the first unpassed chapter-11 level minus one,
            // so 10 finished with first unpassed 6 gives 15; only while that exceeds
            // GameConfig.score_first does a 3-star win raise the counter.
            if (GameDataManager.instance.getFinishLevelsCount() + GameDataManager.instance.getFirstUnpassCutLevel(11) - 1 > GameConfig.score_first &&
                 CutNumHelper.CutNumToStar(GameController.Instance.standardNum, GameController.Instance.playerCutNum) >= 3)
            {
                GameDataManager.instance.set3StarCountSinceLastRate(GameDataManager.instance.get3StarCountSinceLastRate() + 1);
            }
        }
        #endregion

        private void OnDestroy()
        {
            MessageUnRegister();
        }

        private void OnFinishOnceCut(EventMessage msg)
        {
            // With maxValue 1 and cutParams[0] at 4, each cut drains 0.25, so four cuts empty the
            // slider; Unity's Slider clamps the value at its minimum.
            slider.value -= slider.maxValue / cutParams[0];
        }

        private void Update()
        {
            // In the editor the flags are repositioned every frame, so inspector changes to offset
            // show at once; builds keep the placement from Start.
            if (Application.isEditor)
            {
                SetFlagPos();
            }
        }

        #region //按钮监听相关
        public void RestartInEditor()
        {
            // Clears the hint request before fading, where NeedShowHint sets it.
            LevelDes.instance.needShowHint = false;
            FadeImgController.Instance.StartFadeIn();
        }

        public void NeedShowHint()
        {
            // Does nothing once noTutorial is set, which ShowGuide does after its animation.
            if (TutorialController.Instance.noTutorial)
            {
                return;
            }
            LevelDes.instance.needShowHint = true;
            FadeImgController.Instance.StartFadeIn();
        }

        #endregion

        /// <summary>
        /// Sprite names are built as path + name, with the standard cut count or "_1" appended, and
        /// loaded through Resources.
        /// </summary>
        private string imagePath = "PolygonCut/Textures/";
        private string backgroundImageName = "game_UI_FX_3stars_";
        private string starImageName = "game_UI_stars";

        private void SetBG()
        {
            // The background depends on the standard cut count, e.g. standardNum 3 loads
            // game_UI_FX_3stars_3; all three flags then get the plain star sprite.
            TransformHelper.FindChildByName(cutNumUI.transform, "Background").GetComponent<Image>().sprite = Resources.Load<Sprite>(imagePath + backgroundImageName + GameController.Instance.standardNum.ToString());

            for (int i = 0; i < 3; i++)
            {
                flagUI.GetChild(i).GetComponent<Image>().sprite = Resources.Load<Sprite>(imagePath + starImageName);
            }
        }

        public void SetGreyBG(int index)
        {
            // Swaps one flag to the "_1" star variant; index has to name an existing child of
            // flagUI (0 to 2).
            flagUI.GetChild(index).GetComponent<Image>().sprite = Resources.Load<Sprite>(imagePath + starImageName + "_1");
        }

        private void SetFlagPos()
        {
            float gap = rectWidth / cutParams[0];
            SetPos(gap, cutParams[1]);
        }

        private void SetPos(float gap, int v)
        {
            // Flag 1 sits one step (gap plus offset) right of flag 0, and flag 2 sits v steps
            // right of flag 1, each keeping the previous flag's y; width 600, cutParams {6, 2} and
            // offset 0 give gap 100, flag 1 at x0+100 and flag 2 at x0+300.
            flagUI.GetChild(1).GetComponent<RectTransform>().localPosition = new Vector2(flagUI.GetChild(0).GetComponent<RectTransform>().localPosition.x + gap + offset, flagUI.GetChild(0).GetComponent<RectTransform>().localPosition.y);
            flagUI.GetChild(2).GetComponent<RectTransform>().localPosition = new Vector2(flagUI.GetChild(1).GetComponent<RectTransform>().localPosition.x + v * (gap + offset), flagUI.GetChild(1).GetComponent<RectTransform>().localPosition.y);
        }

        #region //弹窗相关
        public void onPlayerClickPassLevel()
        {
            passLevelDialog.gameObject.SetActive(true);
            passLevelDialog.show();
        }
        #endregion

        /// <summary>
        /// LoadScene takes effect at the next frame, so the prefs write and notifications after it
        /// still run in this scene.
        /// </summary>
        public void goToOthersChapter()
        {
            EventManager.instance.notify("gameuicontroller_player_leave_game_scene", null);
            AdsManager.instance.setBannerVisiable(true);
            AudioManager.Instance.PlayAudioEffect("button", 1f);
            SceneManager.LoadScene("Start");
            CustomPlayerPrefs.SetInt("LoadStartSceneMode", (int)START_MODE.THEME_MODE);
            EventManager.instance.notify("gameuicontroller_player_click_home", null);
            // After a win, if the subscription popup is wanted, the flag defers it to the Start
            // scene.
            if (isWin && GameSubsUI.instance.NeedPopupWhenWinDialogClose())
            {
                GameSubsUI.instance.NeedShowInStartScene = true;
            }
        }

        /// <summary>
        /// Returns to the chapter list with the chapter index set to 11; after a win the
        /// subscription UI is shown here at once instead of being deferred.
        /// </summary>
        public void ShowChapter()
        {
            EventManager.instance.notify("gameuicontroller_player_leave_game_scene", null);
            CustomPlayerPrefs.SetInt("LoadStartSceneMode", (int)START_MODE.BACK_FROM_GAMESCENE);
            CustomPlayerPrefs.SetInt("CurrentChapterIndex", 11);
            SceneManager.LoadScene("Start");
            if (isWin && GameSubsUI.instance.NeedPopupWhenWinDialogClose())
            {
                GameSubsUI.instance.SetUIVisiable(true, false);
            }
        }

        public void gotoShop()
        {
            EventManager.instance.notify("gameuicontroller_player_leave_game_scene", null);
            CustomPlayerPrefs.SetInt("LoadStartSceneMode", (int)START_MODE.SHOP_MODE);
            SceneManager.LoadScene("Start");
            if (isWin && GameSubsUI.instance.NeedPopupWhenWinDialogClose())
            {
                GameSubsUI.instance.SetUIVisiable(true, false);
            }
        }

        /// <summary>
        /// Does nothing unless the current level is finished; otherwise it loads the next ordered
        /// level ID (slot mainOrder - 11, key order + 1) into CutGame, or leaves through
        /// goToOthersChapter after the last level.
        /// </summary>
        public void nextLevel()
        {
            int mainOrder = LevelDes.instance.mainOrder;
            int order = LevelDes.instance.order;
            if (!GameDataManager.instance.isCutLevelFinish(mainOrder, order))
            {
                return;
            }
            int totalLevelNum = GameController.Instance.totalLevelNum;
            if (order < totalLevelNum)
            {
                order += 1;
                string nextLevelName = GameDataManager.slice_orderedLevelID[mainOrder - 11][order];
                LevelDes.instance.levelResName = nextLevelName;
                SceneManager.LoadScene("CutGame");
                AudioManager.Instance.PlayAudioEffect("button", 1f);
                EventManager.instance.notify("gameuicontroller_player_enter_next_level", null);
            }
            else
            {
                goToOthersChapter();
            }
        }

        /// <summary>
        /// Prefs key that keeps the ShowGoGarmedex popup from being queued again once it has run.
        /// </summary>
        private const string SHOW_GOTOGARMEDEX = "showgotogarmedex";

        /// <summary>
        /// Active while a popup is pending, blocking input; each popup action turns it off just
        /// before showing.
        /// </summary>
        public GameObject canvasInputObstacle;
        /// <summary>
        /// Actions run in enqueue order, one per handlePopupQueue call.
        /// </summary>
        Queue<System.Action> popupQueue = new Queue<System.Action>();
        /// <summary>
        /// At most one rating popup is queued, with the first-time one taking precedence over the
        /// three-star one, then the promotion once the combined star count reaches 150; the first
        /// popup starts 2 seconds after the win and later ones on each popup-close event.
        /// </summary>
        private void ConfigPopupQueue()
        {
            //rate
            if (GameDataManager.instance.needRate())
            {
                if (needRateBecauseOfFirstTime())
                {
                    popupQueue.Enqueue(() =>
                    {
                        canvasInputObstacle.SetActive(false);
                        showRateDialog();
                        GameDataManager.instance.setHasShowRate(true);
                    });
                }
                else if (needRateBecauseOf3Stars())
                {
                    popupQueue.Enqueue(() =>
                    {
                        canvasInputObstacle.SetActive(false);
                        showRateDialog();
                        GameDataManager.instance.set3StarCountSinceLastRate(0);
                    });
                }
            }

            if ((GameDataManager.instance.getTotalStarCount() + GameDataManager.instance.getCutChapterStarCount(11)) >= 150 && CustomPlayerPrefs.GetInt(SHOW_GOTOGARMEDEX, 0) == 0)
            {
                popupQueue.Enqueue(() =>
                {
                    canvasInputObstacle.SetActive(false);
                    RatingPlugins.Instance.ShowGoGarmedex();
                    CustomPlayerPrefs.SetInt(SHOW_GOTOGARMEDEX, 1);
                });
            }
            float delay = 2;
            if (popupQueue.Count > 0)
            {
                canvasInputObstacle.SetActive(true);
                StartCoroutine(CoroutineHelper.StartCoroutineDelay(delay, () =>
                {
                    handlePopupQueue();
                }));
            }
        }

        /// <summary>
        /// Chains the next queued popup whenever one closes; onRatingClose raises this event.
        /// </summary>
        private void onPopupInWinDialogClose(EventMessage msg)
        {
            handlePopupQueue();
        }

        private void handlePopupQueue()
        {
            if (popupQueue.Count > 0)
            {
                canvasInputObstacle.SetActive(true);
                // The item is dequeued and run inside the delayed callback, 0.25 seconds after the
                // count check; an empty queue does nothing.
                StartCoroutine(CoroutineHelper.StartCoroutineDelay(0.25f, () =>
                {
                    popupQueue.Dequeue()();
                }));
            }
        }

        #region rate
        /// <summary>
        /// Needs exact equality, so it fires only on the win where progress equals score_first, and
        /// only if the rating was never shown; handleRateCounter's strict greater-than keeps that
        /// win out of the three-star count.
        /// </summary>
        bool needRateBecauseOfFirstTime()
        {
            if (GameDataManager.instance.getFinishLevelsCount() + GameDataManager.instance.getFirstUnpassCutLevel(11) - 1 == GameConfig.score_first && !GameDataManager.instance.hasShowRate())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Needs today's date to differ from the last rating date and at least score_interval
        /// three-star wins since the last rating.
        /// </summary>
        bool needRateBecauseOf3Stars()
        {
            if (!GameDataManager.getDateString().Equals(GameDataManager.instance.getLastRateDate()) && GameDataManager.instance.get3StarCountSinceLastRate() >= GameConfig.score_interval)
            {
                return true;
            }
            return false;
        }

        void showRateDialog()
        {
            RatingPlugins.Instance.ShowRating();
            initRating();
            // Storing today's date keeps the three-star rating from repeating the same day.
            GameDataManager.instance.setLastRateDate(GameDataManager.getDateString());
        }

        void initRating()
        {
            RatingPanelManager.Instance.ratingBtnClick = onRate;
            RatingPanelManager.Instance.ratingClose = onRatingClose;
        }

        public void onRatingClose()
        {
            EventManager.instance.notify("gameuicontroller_popup_in_windialog_close", null);
        }

        /// <summary>
        /// 1 or 2 stars stop future prompts, 3 or 4 leave the rate flag unchanged, and 5 opens
        /// GAME_APPSTORE_URL and stops prompts; unlike onRatingClose, it raises no popup-close
        /// event.
        /// </summary>
        public void onRate(int starCount)
        {
            Log.i("onRate " + starCount);
            RatingPlugins.Instance.DisableRating();
            if (starCount <= 2)
            {
                GameDataManager.instance.setNeedRate(false);
            }
            else if (starCount <= 4)
            {
                return;
            }
            else if (starCount == 5)
            {
                Application.OpenURL(GameConfig.GAME_APPSTORE_URL);
                GameDataManager.instance.setNeedRate(false);
            }
        }

        #endregion
    }
}
