// Native ad requests retried from AdsManager.
public class AdmobNativeAdIOSInterfaces {
	public static AdmobNativeAdIOSInterfaces instance = new AdmobNativeAdIOSInterfaces();

	public void requestNativeAds() {
		AdsManager.instance.requestAdmobNativeAd();
	}
}
