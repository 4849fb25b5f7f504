/// <summary>
/// Build switches.
/// </summary>
public class GlobalConfig
{
    // The subscription offer replaces the shop and the slice unlock panel.
    public static bool CAN_SUBS = true;
    // easyWin wins the level at once (for testing).
    public static bool EASY_WIN = false;
    // Moves the top UI below an iPhone X notch.
    public static bool IS_IPHONEX = false;
}
