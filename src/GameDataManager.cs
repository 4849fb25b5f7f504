/*
 * Keeps progress as integer and string keys in CustomPlayerPrefs, and loads the level order tables
 * once, in the static constructor. Line levels (LevelStar_) and slice levels (CutLevelStar_) go
 * through the same getStar, saveStar, firstUnpass and starCount helpers, which differ only by key
 * prefix. Booleans are stored as 1 or 0 through getBool and setBool. finishLevel checks
 * isLevelFinish before saving, so the finished-levels counter grows once per level.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The player's saved progress and settings (in CustomPlayerPrefs) and the level tables. Stars are
/// saved per chapter and per level order; a negative star count means never passed. Line levels
/// are chapters 1-4 (tables indexed by chapter - 1), slice levels chapter 11 (by mainOrder - 11).
/// </summary>
public class GameDataManager
{
    /// <summary>
    /// Maps a chapter number to its count of line levels, which sets the loop bounds for
    /// getFirstUnpassLevel and getTotalStarCount.
    /// </summary>
    public static Dictionary<int, int> chapterAndLevels;
    /// <summary>
    /// For each chapter, maps play order to level name; for example, orderedLevelID[0][1] is the
    /// name at order 1 of the first chapter.
    /// </summary>
    public static List<Dictionary<int, string>> orderedLevelID;
    /// <summary>
    /// The inverse of orderedLevelID: for each chapter, maps a level name to its play order.
    /// </summary>
    public static List<Dictionary<string, int>> levelIDOrder;
    public static List<Dictionary<string, int>> levelDifficulty;
    public static List<Dictionary<string, int>> levelPassRate;

    /// <summary>
    /// Slice level tables, shaped like the line ones and always read with the OrderA column;
    /// slice_orderedLevelID[0] holds chapter 11.
    /// </summary>
    public static List<Dictionary<int, string>> slice_orderedLevelID;
    public static List<Dictionary<string, int>> slice_levelIDOrder;
    public static List<Dictionary<string, int>> slice_levelDifficulty;
    public static List<Dictionary<string, int>> slice_levelPassRate;
    public static Dictionary<string, int> standardNum;
    public static int totalLevelNum;

    /// <summary>
    /// Holds no instance state: every value lives in CustomPlayerPrefs or in the static tables.
    /// </summary>
    public static readonly GameDataManager instance = new GameDataManager();

    static GameDataManager()
    {
        InitOrderTable(FirebaseRemoteConfig.instance.getLevelOrder());
        ReadLevelorderTable slice = new ReadLevelorderTable("PolygonCut/CSV/datalevelorder", ReadLevelorderTable.Attribute.OrderA, 11);
        slice_orderedLevelID = slice.orderedLevelID;
        slice_levelIDOrder = slice.levelIDOrder;
        slice_levelDifficulty = slice.levelDifficulty;
        slice_levelPassRate = slice.levelPassRate;
        PolygonCut.ReadSliceGOTable cutNums = new PolygonCut.ReadSliceGOTable("PolygonCut/CSV/standardnum");
        standardNum = cutNums.standardNum;
        totalLevelNum = cutNums.totalLevelNum;
    }

    /// <summary>
    /// Builds the line levels' tables with the given order column.
    /// </summary>
    public static void InitOrderTable(ReadLevelorderTable.Attribute attribute)
    {
        // Replaces all five line tables together and leaves the slice tables alone. Stars are
        // saved by order rather than by name, so after a column switch each order keeps its stars
        // even if a different level name now sits there.
        ReadLevelorderTable table = new ReadLevelorderTable("line_physics/CSV/datalevelorder", attribute, 1);
        chapterAndLevels = table.chapterAndLevels;
        orderedLevelID = table.orderedLevelID;
        levelIDOrder = table.levelIDOrder;
        levelDifficulty = table.levelDifficulty;
        levelPassRate = table.levelPassRate;
    }

    public static string getDateString()
    {
        // Gives the local day as year-month-day digits, which callers compare as text to detect a
        // new day.
        return DateTime.Now.ToString("yyyy-MM-dd");
    }

    static bool getBool(string key, bool defaultValue)
    {
        // A stored 1 reads as true and any other stored integer reads as false; an unset key
        // returns defaultValue.
        return CustomPlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    static void setBool(string key, bool value)
    {
        CustomPlayerPrefs.SetInt(key, value ? 1 : 0);
    }

    // Level for the game scene: 0 a chapter level, 1 the daily challenge.
    public int getLevelType()
    {
        return CustomPlayerPrefs.GetInt("LevelType", 0);
    }

    public void setLevelType(int type)
    {
        CustomPlayerPrefs.SetInt("LevelType", type);
    }

    public string getLevelForGameScene()
    {
        // Without a saved name, this returns the first chapter's order 1 level from the tables.
        return CustomPlayerPrefs.GetString("LevelInNewGame", orderedLevelID[0][1]);
    }

    public void setLevelForGameScene(string levelName)
    {
        CustomPlayerPrefs.SetString("LevelInNewGame", levelName);
    }

    // The chapter is the number before the first '_' of the level name.
    public int getChapterIndex()
    {
        // The first part must be an integer, so a saved name such as the test run's
        // "d_<group>_<level>" makes int.Parse throw.
        return int.Parse(getLevelForGameScene().Split('_')[0]);
    }

    public int getChapterLevelsCount(int chapter)
    {
        return chapterAndLevels[chapter];
    }

    static int getStar(string prefix, int chapter, int level)
    {
        // The key is the prefix, the chapter, '_' and the order, for example "LevelStar_2_5". The
        // underscore keeps chapter 1 order 12 apart from chapter 11 order 2. Returns -1 when
        // nothing is saved.
        return CustomPlayerPrefs.GetInt(prefix + chapter + "_" + level, -1);
    }

    // A replay never lowers the saved stars.
    static void saveStar(string prefix, int chapter, int level, int star)
    {
        // The comparison is strictly greater. A first pass with 0 stars still saves (0 > -1) and
        // marks the level passed, while a saved 2 followed by a replay with 1 keeps the 2.
        if (star > getStar(prefix, chapter, level))
        {
            CustomPlayerPrefs.SetInt(prefix + chapter + "_" + level, star);
        }
    }

    // The order of the first level never passed, or 0 when all are passed.
    static int firstUnpass(string prefix, int chapter, int count)
    {
        // Orders are 1-based, so stars 3, -1, 2 return 2, and a count of 0 returns 0.
        for (int level = 1; level <= count; level++)
        {
            if (getStar(prefix, chapter, level) < 0)
            {
                return level;
            }
        }
        return 0;
    }

    static int starCount(string prefix, int chapter, int count)
    {
        int stars = 0;
        for (int level = 1; level <= count; level++)
        {
            // Levels never passed give -1, which is clamped to 0, so stars 3, -1, 2 sum to 5.
            stars += Math.Max(0, getStar(prefix, chapter, level));
        }
        return stars;
    }

    public void finishLevel(int chapter, int level, int star)
    {
        // This check must come before saveStar writes; otherwise the level would already read as
        // finished and the counter would never grow.
        if (!isLevelFinish(chapter, level))
        {
            CustomPlayerPrefs.SetInt("FinishLevelsCount", getFinishLevelsCount() + 1);
        }
        saveStar("LevelStar_", chapter, level, star);
    }

    public bool isLevelFinish(int chapter, int level)
    {
        return getStar("LevelStar_", chapter, level) >= 0;
    }

    public int getFirstUnpassLevel(int chapter)
    {
        return firstUnpass("LevelStar_", chapter, chapterAndLevels[chapter]);
    }

    // Line levels passed at least once.
    public int getFinishLevelsCount()
    {
        return CustomPlayerPrefs.GetInt("FinishLevelsCount", 0);
    }

    // Stars of the line chapters.
    public int getTotalStarCount()
    {
        int stars = 0;
        foreach (KeyValuePair<int, int> chapter in chapterAndLevels)
        {
            stars += starCount("LevelStar_", chapter.Key, chapter.Value);
        }
        return stars;
    }

    public void finishCutLevel(int chapter, int level, int star)
    {
        saveStar("CutLevelStar_", chapter, level, star);
    }

    public float getCutLevelStar(int chapter, int level)
    {
        return getStar("CutLevelStar_", chapter, level);
    }

    public bool isCutLevelFinish(int chapter, int level)
    {
        return getStar("CutLevelStar_", chapter, level) >= 0;
    }

    public int getFirstUnpassCutLevel(int chapter)
    {
        // Slice chapters start at 11, so chapter 11 reads slice_orderedLevelID[0]; any chapter
        // below 11 gives a negative index and throws.
        return firstUnpass("CutLevelStar_", chapter, slice_orderedLevelID[chapter - 11].Count);
    }

    public int getCutChapterStarCount(int chapter)
    {
        return starCount("CutLevelStar_", chapter, slice_orderedLevelID[chapter - 11].Count);
    }

    public bool needRate()
    {
        // Reads true until it is set otherwise, because an unset key falls back to true.
        return getBool("NeedRate", true);
    }

    public void setNeedRate(bool value)
    {
        setBool("NeedRate", value);
    }

    public bool hasShowRate()
    {
        return getBool("HasShowRate", false);
    }

    public void setHasShowRate(bool value)
    {
        setBool("HasShowRate", value);
    }

    public string getLastRateDate()
    {
        return CustomPlayerPrefs.GetString("LastRateDate", "");
    }

    public void setLastRateDate(string date)
    {
        CustomPlayerPrefs.SetString("LastRateDate", date);
    }

    public int get3StarCountSinceLastRate()
    {
        return CustomPlayerPrefs.GetInt("ThreeStarCountSinceLastRate", 0);
    }

    public void set3StarCountSinceLastRate(int count)
    {
        CustomPlayerPrefs.SetInt("ThreeStarCountSinceLastRate", count);
    }

    // 0 while the slice guide is still to be shown.
    public int GetNeedGuide()
    {
        return CustomPlayerPrefs.GetInt("NeedGuide", 0);
    }

    public void SetNeedGuide(int value)
    {
        CustomPlayerPrefs.SetInt("NeedGuide", value);
    }

    public int getGoOtherChapterDialogCounter()
    {
        return CustomPlayerPrefs.GetInt("GoOtherChapterDialogCounter", 0);
    }

    public void setGoOtherChapterDialogCounter(int counter)
    {
        CustomPlayerPrefs.SetInt("GoOtherChapterDialogCounter", counter);
    }

    public bool hasShowGoOtherChapterDialog()
    {
        return getBool("HasShowGoOtherChapterDialog", false);
    }

    public void setHasShowGoOtherChapterDialog(bool value)
    {
        setBool("HasShowGoOtherChapterDialog", value);
    }

    public bool getGameSound()
    {
        return getBool("GameSound", true);
    }

    public bool getGameMusic()
    {
        return getBool("GameMusic", true);
    }

    public bool adsValid()
    {
        return getBool("AdsValid", true);
    }

    public void setAdsStatus(bool value)
    {
        setBool("AdsValid", value);
    }

    public void setIAPStatus(string productId, bool value)
    {
        // The key is "IAP_" followed by the product id.
        setBool("IAP_" + productId, value);
    }

    public bool didUnlockSliceMode()
    {
        return getBool("SliceModeUnlocked", false);
    }

    public void setSliceModeStatus(bool value)
    {
        setBool("SliceModeUnlocked", value);
    }
}
