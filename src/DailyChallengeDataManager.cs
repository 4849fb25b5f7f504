using System;

/// <summary>
/// The daily challenge's saved state: each day plays the next of the four level groups, three
/// challenges a day. Each group keeps its own next level. Every won challenge gives a trophy, and
/// the three rewards unlock at the trophy counts in TROPHY_NEED.
/// </summary>
public class DailyChallengeDataManager
{
    public static readonly DailyChallengeDataManager Instance = new DailyChallengeDataManager();

    // Levels in each group, groups 1-4.
    public static readonly int[] GROUP_LEVELS = { 54, 55, 15, 38 };
    const int CHALLENGES_PER_DAY = 3;
    static readonly int[] TROPHY_NEED = { 10, 20, 30 };

    // Raised when a read finds that a new day has begun.
    public Action EnterAnotherDay;

    public int TodayGroup
    {
        get
        {
            checkDay();
            return CustomPlayerPrefs.GetInt("DCGroup", 1);
        }
    }

    public int TodayLevel
    {
        get
        {
            return CustomPlayerPrefs.GetInt("DCLevel_" + TodayGroup, 1);
        }
    }

    public int TodayDCTimeLeft
    {
        get
        {
            checkDay();
            return CustomPlayerPrefs.GetInt("DCTimeLeft", CHALLENGES_PER_DAY);
        }
    }

    /// <summary>
    /// On the first read of a new day: the next group, three challenges, and the lottery offered on
    /// the first daily challenge click ("FirstTimeOpen").
    /// </summary>
    public void checkDay()
    {
        string today = GameDataManager.getDateString();
        if (CustomPlayerPrefs.GetString("DCDate", "") == today)
        {
            return;
        }
        CustomPlayerPrefs.SetString("DCDate", today);
        CustomPlayerPrefs.SetInt("DCGroup", CustomPlayerPrefs.GetInt("DCGroup", 0) % GROUP_LEVELS.Length + 1);
        CustomPlayerPrefs.SetInt("DCTimeLeft", CHALLENGES_PER_DAY);
        CustomPlayerPrefs.SetInt("FirstTimeOpen", 1);
        if (EnterAnotherDay != null)
        {
            EnterAnotherDay();
        }
    }

    /// <summary>
    /// A won challenge: one fewer left today, one more trophy, and the group's next level (after
    /// its last level the group starts over).
    /// </summary>
    public void FinishTodayChallenge()
    {
        CustomPlayerPrefs.SetInt("DCTimeLeft", TodayDCTimeLeft - 1);
        CustomPlayerPrefs.SetInt("DCTrophyCount", GetTrophyCount() + 1);
        CustomPlayerPrefs.SetInt("DCLevel_" + TodayGroup, TodayLevel % GROUP_LEVELS[TodayGroup - 1] + 1);
    }

    public int GetTrophyCount()
    {
        return CustomPlayerPrefs.GetInt("DCTrophyCount", 0);
    }

    // The trophies needed for the next locked reward, or for the last one once all are unlocked.
    public int GetCurrentTrophyNeed()
    {
        foreach (int need in TROPHY_NEED)
        {
            if (GetTrophyCount() < need)
            {
                return need;
            }
        }
        return TROPHY_NEED[TROPHY_NEED.Length - 1];
    }

    // Rewards 1-3 are the Classic, Monkey and Panda cry emojis.
    public bool isRewardUnlock(int index)
    {
        return GetTrophyCount() >= TROPHY_NEED[index - 1];
    }
}
