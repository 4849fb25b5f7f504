/*
 * Turns each ad step (a request, its result, a show and a click) into one GameAnalytics design
 * event and logs the same name. Each public method only picks the event word and hands the rest to
 * send.
 */
using GameAnalyticsSDK;

// Ad events sent to analytics as design events "ad_<event>:<ad type code>:<platform>:<ad id>".
public class BELVERIOStatistics {
	public static BELVERIOStatistics instance = new BELVERIOStatistics();

	public void onAdRequst(string adId, string adType, string platform) {
		send("ad_request", adId, adType, platform);
	}

	public void onAdRequstFinish(string adId, string adType, bool success, string platform) {
		send(success ? "ad_request_success" : "ad_request_fail", adId, adType, platform);
	}

	public void onAdShow(string adId, string adType, string platform) {
		send("ad_show", adId, adType, platform);
	}

	public void onAdClick(string adId, string adType, string platform) {
		send("ad_click", adId, adType, platform);
	}

	void send(string eventName, string adId, string adType, string platform) {
		// The parts are joined in the order event, type, platform, id, whatever the argument
		// order. For example ("x", "banner", "ios") with ad_show gives ad_show:banner:ios:x.
		string name = eventName + ":" + adType + ":" + platform + ":" + adId;
		GameAnalytics.NewDesignEvent(name);
		Log.i("BELVERIOStatistics " + name);
	}
}
