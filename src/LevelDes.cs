/// <summary>
/// The level being played. One object for the whole run, so its fields survive scene loads.
/// </summary>
public class LevelDes
{
    public enum LevelType { Default, DailyChallenge, InterestringLevel }

    public static readonly LevelDes instance = new LevelDes();

    public LevelType levelType;
    public string levelResName;
    public int mainLevelIndex;
    public int levelIndex;
    public int mainOrder;
    public int order;
    public int retryCount;
    public bool needShowHint;
    public bool thisTimePassLevel;
}
