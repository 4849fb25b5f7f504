/*
 * Drives the start scene's pages (start, chapter and level selection, trophy chest and shop) by
 * toggling their GameObjects and the banner ad, and tints the UI per chapter colour. Start
 * initialises the Facebook SDK, finds the pages by child index and opens the page chosen by the
 * saved LoadStartSceneMode, which OnApplicationQuit resets to 0. Button handlers switch pages,
 * launch the daily challenge or a level in the game scene, and start purchases, restores and
 * rating, reporting status through a toast.
 */
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GoogleMobileAds.Api;


namespace StartScene
{
    public class UICanvasManager : Singleton<UICanvasManager>
    {
        public Text toastText;

        /// <summary>
        /// Found in Start by child position rather than set in the inspector: children 1, 2 and 3
        /// of this object, and children 0 and 1 of the selection page.
        /// </summary>
        private GameObject startPageGO, selectedPageGO, chapterPageGO, levelPageGO, trophyChestGO;

        public GameObject shopPageGO;

        public Camera cameraComponent;
        public Image backgroundImg;
        public Image topBar;
        public Image chapterBar;
        public Image levelBar;
        public Image starBar;

        public Text DCLevelLeft;
        public GameObject LotteryPanel;

        /// <summary>
        /// Passed to FB.Init as its completion callback; activation is signalled only when
        /// initialisation succeeded.
        /// </summary>
        private void InitCallback()
        {
            if (FB.IsInitialized)
            {
                // Signal an app activation App Event
                FB.ActivateApp();
            }
            else
            {
                Debug.Log("Failed to Initialize the Facebook SDK");
            }
        }

        private void OnHideUnity(bool isGameShown)
        {
        }

        void Start()
        {
            Debug.Log("Initialize the Facebook SDK");
            if (!FB.IsInitialized)
            {
                // When the SDK is not yet set up, activation waits for InitCallback instead of
                // being sent immediately.
                FB.Init(InitCallback, OnHideUnity);
            }
            else
            {
                // Already initialized, signal an app activation App Event
                FB.ActivateApp();
            }

            startPageGO = transform.GetChild(1).gameObject;
            selectedPageGO = transform.GetChild(2).gameObject;
            chapterPageGO = selectedPageGO.transform.GetChild(0).gameObject;
            levelPageGO = selectedPageGO.transform.GetChild(1).gameObject;

            trophyChestGO = transform.GetChild(3).gameObject;
            // Mode 0 or any unknown value opens the start page, 1 the chapter list, 2 the level
            // list of the saved chapter, 3 the trophy chest and 4 the shop.
            switch (CustomPlayerPrefs.GetInt("LoadStartSceneMode", 0))
            {
                case 0:
                    // show start page
                    startPageGO.SetActive(true);
                    selectedPageGO.SetActive(false);
                    chapterPageGO.SetActive(true);
                    levelPageGO.SetActive(false);
                    shopPageGO.SetActive(false);
                    ChangeSkinColor(SkinColor.Blue);
                    break;
                // Returning to the chapter list may show an interstitial once enough levels are
                // finished; a pending subscription popup then waits for the ad to close, and
                // otherwise opens at once.
                case 1:
                    // show chapter page
                  
                    if (GameDataManager.instance.getFinishLevelsCount() >= GameConfig.show_ad_min_level && AdsManager.instance.isInterstitialValid(AdsHelper.ADMOB_STATIC_INTERSTITIAL_ID))
                    {
                        var onCloseAction = new AdsManager.OnAdsFinish(() =>
                        {
                            if (GameSubsUI.instance.NeedShowInStartScene)
                            {
                                 // Clearing the flag before showing the UI keeps this branch from
                                 // showing it again on a later pass unless the flag is set anew.
                                 GameSubsUI.instance.NeedShowInStartScene = false;
                                 GameSubsUI.instance.SetUIVisiable(true,false); 
                            }
                        });
                        
                        // Shows the interstitial and hands it the popup action to run when it
                        // closes.
                        AdsManager.instance.interstitialAds(AdsHelper.ADMOB_STATIC_INTERSTITIAL_ID, onCloseAction);
                    }
                    else
                    {
                        if (GameSubsUI.instance.NeedShowInStartScene)
                        {
                            GameSubsUI.instance.NeedShowInStartScene = false;
                            GameSubsUI.instance.SetUIVisiable(true, false);
                        }
                    }
                   
                    startPageGO.SetActive(false);
                    selectedPageGO.SetActive(true);
                    chapterPageGO.SetActive(true);
                    levelPageGO.SetActive(false);
                    shopPageGO.SetActive(false);
                    ChangeSkinColor(SkinColor.Blue);
                    break;
                
                case 2:
                    // show level page
                    startPageGO.SetActive(false);
                    selectedPageGO.SetActive(true);
                    chapterPageGO.SetActive(false);
                    levelPageGO.SetActive(true);
                    shopPageGO.SetActive(false);
                    // Chapter 1 or any unlisted index, such as 5, stays blue; 2 is yellow, 3 red,
                    // 4 green and 11 purple.
                    int chapterIndex = CustomPlayerPrefs.GetInt("CurrentChapterIndex");
                    if (chapterIndex == 1)
                        ChangeSkinColor(SkinColor.Blue);
                    else if (chapterIndex == 2)
                        ChangeSkinColor(SkinColor.Yellow);
                    else if (chapterIndex == 3)
                        ChangeSkinColor(SkinColor.Red);
                    else if (chapterIndex == 4)
                        ChangeSkinColor(SkinColor.Green);
                    else if (chapterIndex == 11)
                        ChangeSkinColor(SkinColor.Purple);
                    else
                        ChangeSkinColor(SkinColor.Blue);
                    break;
                
                case 3:
                    startPageGO.SetActive(false);
                    selectedPageGO.SetActive(false);
                    shopPageGO.SetActive(false);
                    trophyChestGO.SetActive(true);
                    ChangeSkinColor(SkinColor.Blue);
                    // The trophy chest and shop modes hide the banner; mode 4 does not call
                    // ChangeSkinColor, so the colours stay as they are.
                    AdsManager.instance.setBannerVisiable(false);
                    break;
                case 4:
                    startPageGO.SetActive(false);
                    selectedPageGO.SetActive(false);
                    shopPageGO.SetActive(true);
                    trophyChestGO.SetActive(false);
                    AdsManager.instance.setBannerVisiable(false);
                    break;
                default:
                    startPageGO.SetActive(true);
                    selectedPageGO.SetActive(false);
                    ChangeSkinColor(SkinColor.Blue);
                    break;
            }

            // Shows the remaining daily-challenge count and hides its badge, the label's parent,
            // when the count is zero.
            DCLevelLeft.text = DailyChallengeDataManager.Instance.TodayDCTimeLeft.ToString();
            if (DailyChallengeDataManager.Instance.TodayDCTimeLeft == 0)
            {
                DCLevelLeft.transform.parent.gameObject.SetActive(false);
            }
            
            if (GameSubsUI.instance.NeedPopupBecauseFirstTimeLoginEveryDay())
            {
                // The daily subscription popup opens after a one-second delay and records today's
                // date through SetPopupWhenPlayLoginDate.
                StartCoroutine(CoroutineHelper.StartCoroutineDelay(1,()=>
                {
                    GameSubsUI.instance.SetUIVisiable(true, false);
                    GameSubsUI.instance.DidThisTimeLoginShowSubsUI = true;
                    GameSubsUI.instance.SetPopupWhenPlayLoginDate(GameDataManager.getDateString());
                }));
            }
        }

        private void OnApplicationQuit()
        {
            // Resetting the mode here makes the next launch open on the start page wherever the
            // player left off.
            CustomPlayerPrefs.SetInt("LoadStartSceneMode", 0);
        }

        /// <summary>
        /// Each Show method deactivates the other top-level pages, sets the banner and plays the
        /// button sound; the start page also hides the banner and restores blue.
        /// </summary>
        public void ShowStartPage()
        {
            AdsManager.instance.setBannerVisiable(false);
            selectedPageGO.SetActive(false);
            startPageGO.SetActive(true);
            trophyChestGO.SetActive(false);
            shopPageGO.SetActive(false);
            AudioManager.Instance.PlayAudioEffect("button");
            ChangeSkinColor(SkinColor.Blue);
        }

        /// <summary>
        /// Unlike ShowChapterPage, this leaves the chapter/level sub-page state and the skin colour
        /// as they were.
        /// </summary>
        public void ShowSelectedPage()
        {
            AdsManager.instance.setBannerVisiable(true);
            startPageGO.SetActive(false);
            selectedPageGO.SetActive(true);
            trophyChestGO.SetActive(false);
            shopPageGO.SetActive(false);
            AudioManager.Instance.PlayAudioEffect("button");
        }

        public void ShowChapterPage()
        {
            // Same interstitial rule as Start mode 1, but with no close callback.
            if (GameDataManager.instance.getFinishLevelsCount() >= GameConfig.show_ad_min_level && AdsManager.instance.isInterstitialValid(AdsHelper.ADMOB_STATIC_INTERSTITIAL_ID))
            {
                AdsManager.instance.interstitialAds(AdsHelper.ADMOB_STATIC_INTERSTITIAL_ID, null);
            }
            AdsManager.instance.setBannerVisiable(true);
            startPageGO.SetActive(false);
            selectedPageGO.SetActive(true);
            chapterPageGO.SetActive(true);
            levelPageGO.SetActive(false);
            trophyChestGO.SetActive(false);
            shopPageGO.SetActive(false);
            AudioManager.Instance.PlayAudioEffect("button");
            ChangeSkinColor(SkinColor.Blue);
        }

        public void ShowTrophyChestPage()
        {
            AdsManager.instance.setBannerVisiable(false);
            selectedPageGO.SetActive(false);
            startPageGO.SetActive(false);
            trophyChestGO.SetActive(true);
            shopPageGO.SetActive(false);
            AudioManager.Instance.PlayAudioEffect("button");
        }

        public void ShowShopPage()
        {
            AdsManager.instance.setBannerVisiable(false);
            selectedPageGO.SetActive(false);
            startPageGO.SetActive(false);
            trophyChestGO.SetActive(false);
            shopPageGO.SetActive(true);
            AudioManager.Instance.PlayAudioEffect("button");
        }

        public void OnChestBtnInMenuClick()
        {
            // With subscriptions enabled, the subscription UI opens only after SubsManager has
            // queried existing purchases; otherwise the chest button opens the shop page.
            if (GlobalConfig.CAN_SUBS)
            {
                if (!SubsManager.instance.DidQueryAllSubsPurchases)
                {
                    showToast("In App Purchase is initializing ,try again later");
                }
                else
                {
                    GameSubsUI.instance.SetUIVisiable(true,true);
                }
            }
            else
            {
                 ShowShopPage();
            }
          
        }

        public void DailyChallengeBtnClick()
        {
            // FirstTimeOpen set to 1 shows the lottery panel and clears the flag; later clicks
            // open the trophy chest when no challenges remain, or start a challenge when some do.
            // A negative count matches no branch and the click does nothing.
            int isFirstOpen = CustomPlayerPrefs.GetInt("FirstTimeOpen",0);
            if (isFirstOpen == 1)
            {
                AudioManager.Instance.PlayAudioEffect("button");
                LotteryPanel.SetActive(true);
                CustomPlayerPrefs.SetInt("FirstTimeOpen", 0);
            }
            else if (DailyChallengeDataManager.Instance.TodayDCTimeLeft == 0)
            {
                ShowTrophyChestPage();
            }
            else if (DailyChallengeDataManager.Instance.TodayDCTimeLeft > 0)
            {
                AudioManager.Instance.PlayAudioEffect("button");
                // Resets the continue counter and sets level type 1 before loading the game scene.
                GameController.continueDailyChallengeCount = 0;
                GameDataManager.instance.setLevelType(1);
                SceneManager.LoadScene("game");
            }
        }

        public void OnRatingClick()
        {
            AudioManager.Instance.PlayAudioEffect("button");
            RatingPlugins.Instance.ShowRating();
            // Registers the OK and close callbacks on the rating panel after ShowRating has been
            // called.
            initRating();
        }

        void initRating()
        {
            RatingPanelManager.Instance.ratingBtnClick = new OnRatingOkBtnClick(onRate);
            RatingPanelManager.Instance.ratingClose = new OnRatingClose(onRatingClose);
        }

        public void onRatingClose()
        {
        }

        /// <summary>
        /// Ratings of 2 or fewer call setNeedRate(false); 3 or 4 change nothing; 5 opens the store
        /// page and also calls setNeedRate(false); other values do nothing.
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
                //ignore
            }
            else if (starCount == 5)
            {
                //will rate
                Application.OpenURL(GameConfig.GAME_APPSTORE_URL);
                GameDataManager.instance.setNeedRate(false);
            }
        }

        public void EnterGameScene()
        {
            AudioManager.Instance.PlayAudioEffect("button");
            string bgName = null;
            // The level string's first underscore-separated part picks the chapter music, e.g.
            // "3_7" plays "background3"; chapters outside 1 to 4 leave the name null. int.Parse
            // throws if that part is not an integer.
            string levelStr = GameDataManager.instance.getLevelForGameScene();
            string[] ss = levelStr.Split('_');
            switch (int.Parse(ss[0]))
            {
                case 1:
                    bgName = "background";
                    break;
                case 2:
                    bgName = "background2";
                    break;
                case 3:
                    bgName = "background3";
                    break;
                case 4:
                    bgName = "background4";
                    break;
                default:
                    break;
            }
            AudioManager.Instance.PlayAudioBG(bgName, true, 1, true);
            // Sets level type 0, where the daily challenge path sets 1, before loading the same
            // game scene.
            GameDataManager.instance.setLevelType(0);
            SceneManager.LoadScene("game");
        }

        public void OnStartBtnClick()
        {
            ShowChapterPage();
        }

        /// <summary>
        /// The purchase starts only when the IAP manager is initialised and ads are still active;
        /// if ads are already off, the toast reports the item as owned.
        /// </summary>
        public void buyNoAds()
        {
            if (IAPManager.instance.initialized)
            {
                if (GameDataManager.instance.adsValid())
                {
                    IAPManager.instance.iap("com.line.physics.collection.noads", onBuyNoAdsFinish, null);
                }
                else
                {
                    showToast("You Bought It!");
                }
            }
            else
            {
                showToast("In App Purchase is initializing ,try again later");
            }
        }

        /// <summary>
        /// Purchase callback: turns ads off in saved data and in AdsManager, and records the no-ads
        /// product as bought.
        /// </summary>
        void onBuyNoAdsFinish()
        {
            showToast("Successfully Purchased！");
            GameDataManager.instance.setAdsStatus(false);
            AdsManager.instance.userTurnOffAds = true;
            GameDataManager.instance.setIAPStatus("com.line.physics.collection.noads", true);
        }

        public void restore()
        {
            if (IAPManager.instance.initialized)
            {
                // restoreFinish shows a toast when the IAP manager calls it back.
                IAPManager.instance.restore(restoreFinish);
            }
            else
            {
                showToast("In App Purchase is initializing ,try again later");
            }
        }

        public void restoreFinish()
        {
            showToast("Restore Finish");
        }

        /// <summary>
        /// Sets the message and activates the label's parent; nothing in this method hides it
        /// again.
        /// </summary>
        public void showToast(string info)
        {
            toastText.text = info;
            toastText.transform.parent.gameObject.SetActive(true);
        }

        /// <summary>
        /// Blue values are set up front, then replaced by the requested skin; the camera background
        /// and backing image get lighter tints, and all four bars share the darker bar colour.
        /// </summary>
        public void ChangeSkinColor(SkinColor skinColor)
        {
            // Blue is the default.
            Color32 cameraColor = new Color32(213, 235, 251, 255);
            Color32 backgroundColor = new Color32(205, 229, 247, 255);
            Color32 barColor = new Color32(11, 153, 199, 255);
            if (skinColor == SkinColor.Red)
            {
                cameraColor = new Color32(255, 240, 230, 255);
                backgroundColor = new Color32(255, 235, 220, 255);
                barColor = new Color32(176, 25, 0, 255);
            }
            if (skinColor == SkinColor.Yellow)
            {
                cameraColor = new Color32(253, 255, 228, 255);
                backgroundColor = new Color32(255, 250, 225, 255);
                barColor = new Color32(255, 149, 10, 255);
            }
            // Red and Yellow match nothing in this chain, so the values set for them above are
            // kept.
            if (skinColor == SkinColor.Green)
            {
                cameraColor = new Color32(225, 248, 197, 255);
                backgroundColor = new Color32(215, 245, 177, 255);
                barColor = new Color32(45, 162, 0, 255);
            }
            else if (skinColor == SkinColor.Blue)
            {
                cameraColor = new Color32(213, 235, 251, 255);
                backgroundColor = new Color32(205, 229, 247, 255);
                barColor = new Color32(11, 153, 199, 255);
            }
            else if (skinColor == SkinColor.Purple)
            {
                cameraColor = new Color32(228, 230, 253, 255);
                backgroundColor = new Color32(221, 226, 249, 255);
                barColor = new Color32(127, 0, 220, 255);
            }
            cameraComponent.backgroundColor = cameraColor;
            backgroundImg.color = backgroundColor;
            topBar.color = barColor;
            chapterBar.color = barColor;
            levelBar.color = barColor;
            starBar.color = barColor;
        }
    }
}
