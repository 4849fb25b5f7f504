/// <summary>
/// The page the Start scene opens on ("LoadStartSceneMode"): 1 chapters, 2 levels, 3 trophy chest,
/// 4 shop.
/// </summary>
public enum START_MODE
{
    THEME_MODE = 1,
    BACK_FROM_GAMESCENE = 2,
    CHALLENGE_MODE = 3,
    MYCUP_MODE = 3,
    SHOP_MODE = 4
}
