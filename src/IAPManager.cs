/*
 * Wraps StoreService for three product ids: init registers them and records whether the store
 * started, iap buys one, and restore writes the owned ones into GameDataManager and AdsManager.
 */
using System;
using Store;

// In-app purchases through the store.
public class IAPManager {
	public static IAPManager instance = new IAPManager();

	const string NOADS = "com.line.physics.collection.noads";
	const string SLICE = "com.line.physics.collection.slice";
	const string YEARLY = "com.line.physics.collection.yearly";

	public bool initialized;

	public void init() {
		StoreService.Initialize(new string[] { NOADS, SLICE, YEARLY }, ok => {
			// Holds the store's result, which is false when initialization failed.
			initialized = ok;
			Log.i("IAPManager initialized " + ok);
		});
	}

	public void iap(string productId, Action onSuccess, Action onFail) {
		StoreService.Purchase(productId, (ok, error) => {
			if (ok) {
				Log.i("IAPManager purchase success " + productId);
				// onSuccess is called without a null check, so callers must pass one; onFail may
				// be null.
				onSuccess();
			} else {
				Log.e("IAPManager purchase failed " + productId + ": " + error);
				if (onFail != null) {
					onFail();
				}
			}
		});
	}

	/// <summary>
	/// Records each owned product; no-ads and slice mode both turn ads off, slice also unlocks
	/// slice mode.
	/// </summary>
	public void restore(Action onFinish) {
		StoreService.RestorePurchases(ids => {
			foreach (string id in ids) {
				Log.i("IAPManager restored " + id);
				GameDataManager.instance.setIAPStatus(id, true);
				if (id == NOADS || id == SLICE) {
					GameDataManager.instance.setAdsStatus(false);
					AdsManager.instance.userTurnOffAds = true;
				}
				if (id == SLICE) {
					GameDataManager.instance.setSliceModeStatus(true);
				}
			}
			// Runs once after every restored id has been recorded, and must not be null.
			onFinish();
		});
	}
}
