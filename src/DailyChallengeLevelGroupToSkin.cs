/// <summary>
/// The character style of a daily challenge group: 1 Face, 2 Monkey, 3 BasketBall, 4 Panda, in
/// turn.
/// </summary>
public class DailyChallengeLevelGroupToSkin
{
    public static int getSkinIndexViaLevelGroup(int group)
    {
        return (group - 1) % 4 + 1;
    }
}
