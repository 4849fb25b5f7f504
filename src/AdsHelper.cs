/// <summary>
/// Ad unit ids (made-up test values).
/// </summary>
public class AdsHelper
{
    /// <summary>
    /// AppStarter passes this app id to AdsManager.init, and the banner id to initBanner.
    /// </summary>
    public static string ADMOB_APP_ID = "ca-app-pub-0000000000000000~1000000000";
    public static string ADMOB_BANNER_ID = "ca-app-pub-0000000000000000/1000000001";
    public static string ADMOB_INTERSTITIAL_ID = "ca-app-pub-0000000000000000/1000000002";
    /// <summary>
    /// The three interstitial ids are added in the order main, backup, static, and the rewarded and
    /// native ids are added separately.
    /// </summary>
    public static string ADMOB_BACK_UP_INTERSTITIAL_ID = "ca-app-pub-0000000000000000/1000000003";
    public static string ADMOB_STATIC_INTERSTITIAL_ID = "ca-app-pub-0000000000000000/1000000004";
    public static string ADMOB_REWARDVIDEO_ID = "ca-app-pub-0000000000000000/1000000005";
    public static string ADMOB_NATIVE_ID = "ca-app-pub-0000000000000000/1000000006";
}
