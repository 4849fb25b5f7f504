/*
 * Walks through a list of levels, loads each one into the game scene and saves a screenshot under
 * Application.dataPath/Resources/line_physics/LevelScreenShots. The fields that hold progress are
 * static, so they survive each reload of the game scene. The first Start clears saved prefs and
 * loads the first level. Each later Start waits two seconds, captures the screen, moves the cursor
 * on and loads the next level. The chain stops when no next level remains. Scaled time runs ten
 * times faster for the whole run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScreenShotHelper : MonoBehaviour {
    public static bool isBegin = false;
    public static ReadTable rt;
    /// <summary>
    /// Row index into the level table. It starts at 3, so rows 0 to 2 are never shot.
    /// </summary>
    public static int rowCount = 3;
    public GameObject[] UIs;
    // Shoots the daily challenge levels instead of the table's levels.
    public bool daillyChallenge;

    private void Start() {
        if (daillyChallenge) {
            forDaillyChallengeLevel();
            return;
        }
        forCommonAndInsterestingLevel();
    }

    public void forCommonAndInsterestingLevel() {
        Time.timeScale = 10f;
        if (!isBegin) {
            //删除存档
            CustomPlayerPrefs.DeleteAll();

            rt = new ReadTable("line_physics/CSV/datalevelorder");
            // Column 0 of each table row holds the level name.
            GameDataManager.instance.setLevelForGameScene(rt.DataArray[rowCount][0]);
            SceneManager.LoadScene("game");

            isBegin = true;
            // The scene change takes effect on a later frame, so the order table is still set up
            // before the loaded level runs.
            GameDataManager.InitOrderTable(ReadLevelorderTable.Attribute.OrderD);
        } else {
            StartCoroutine(CoroutineHelper.StartCoroutineDelay(2.0f, () => {
                string currentLevelName = rt.DataArray[rowCount][0];
                string path = getPath();
                hideUIs();

                //模仿illust的隐藏裁切线
                if (currentLevelName.Contains("99_") || currentLevelName.Contains("100_")) { //illust
                    GameController.instance.interestingLevel.dynamicText.SetActive(false);
                    GameController.instance.interestingLevel.finalRemind.SetActive(false);
                    foreach (GameObject item in GameController.instance.interestingLevel.tutorials) {
                        item.SetActive(false);
                    }
                } else {
                    foreach (SpriteRenderer item in GameController.instance.currentLevel.tutorialSetting.allDashed) {
                        item.gameObject.SetActive(false);
                    }
                    GameController.instance.currentLevel.tutorialSetting.penPicture.SetActive(false);
                }

                ScreenCapture.CaptureScreenshot(path + "/" + currentLevelName + ".png");
                // After the last table row nothing is loaded, which ends the run.
                if (rowCount + 1 < rt.DataArray.Length) {
                    GameDataManager.instance.setLevelForGameScene(rt.DataArray[++rowCount][0]);
                    SceneManager.LoadScene("game");
                }
            }));
        }
    }

    private static Dictionary<int, int> daillyChallengeLevels = new Dictionary<int, int>();

    public void forDaillyChallengeLevel() {
        Time.timeScale = 10f;
        if (!isBegin) {
            //删除存档
            CustomPlayerPrefs.DeleteAll();

            GameController.isDailyChallengeLevelTest = true;
            GameDataManager.InitOrderTable(FirebaseRemoteConfig.instance.getLevelOrder());
            // Maps each group number 1 to 4 to its last level number, taken from the first four
            // GROUP_LEVELS entries.
            daillyChallengeLevels.Add(1, DailyChallengeDataManager.GROUP_LEVELS[0]);
            daillyChallengeLevels.Add(2, DailyChallengeDataManager.GROUP_LEVELS[1]);
            daillyChallengeLevels.Add(3, DailyChallengeDataManager.GROUP_LEVELS[2]);
            daillyChallengeLevels.Add(4, DailyChallengeDataManager.GROUP_LEVELS[3]);

            forChallengeLevelMainLevelIndex = 1;
            forChallengeLevellevelIndex = 1;
            string level = "d_" + forChallengeLevelMainLevelIndex + "_" + forChallengeLevellevelIndex;
            CustomPlayerPrefs.SetString("LevelInNewGame", level);
            // Level type 1 is the type that Target.initStyle treats as a daily-challenge level.
            GameDataManager.instance.setLevelType(1);
            SceneManager.LoadScene("game");
            Log.i("@@@@@@ " + level);

            isBegin = true;
        } else {
            StartCoroutine(CoroutineHelper.StartCoroutineDelay(2.0f, () => {
                string level = "d_" + forChallengeLevelMainLevelIndex + "_" + forChallengeLevellevelIndex;
                string path = getPath();

                ScreenCapture.CaptureScreenshot(path + "/" + level + ".png");
                // If group 1 holds 3 levels, the shots run d_1_1, d_1_2, d_1_3 and then d_2_1.
                if (forChallengeLevellevelIndex < daillyChallengeLevels[forChallengeLevelMainLevelIndex]) {
                    forChallengeLevellevelIndex++;
                } else {
                    forChallengeLevelMainLevelIndex++;
                    forChallengeLevellevelIndex = 1;
                }
                // Once the group number passes the 4 keys, nothing more loads.
                if (forChallengeLevelMainLevelIndex <= daillyChallengeLevels.Keys.Count) {
                    level = "d_" + forChallengeLevelMainLevelIndex + "_" + forChallengeLevellevelIndex;
                    CustomPlayerPrefs.SetString("LevelInNewGame", level);
                    GameDataManager.instance.setLevelType(1);
                    SceneManager.LoadScene("game");
                }
            }));
        }
    }

    public string getPath() {
        string path = Application.dataPath + "/Resources/line_physics/LevelScreenShots";
        return path;
    }

    public void hideUIs() {
        foreach (GameObject item in UIs) {
            item.SetActive(false);
        }
    }

    //for daillychallengelevels
    private static int forChallengeLevelMainLevelIndex;
    private static int forChallengeLevellevelIndex;
}
