/// <summary>
/// Tuning values. Counts are finished levels unless noted.
/// </summary>
public class GameConfig
{
    public static string GAME_APPSTORE_URL = "https://apps.apple.com/app/id1000000000";
    // Retries of a level before the hint is highlighted.
    public static int retry = 3;
    // Progress at which the first rating prompt shows.
    public static int score_first = 4;
    // Three-star wins between later rating prompts.
    public static int score_interval = 3;
    // Below this, no interstitials and free hints.
    public static int show_ad_min_level = 2;
    // Wins between later other-chapter popups.
    public static int theme_continue = 3;
    // Progress at which the first other-chapter popup shows.
    public static int theme_first = 3;
}
