/*
 * Panel for buying slice mode: the click starts the purchase with OnPurchaseSliceFinish as its
 * success callback, and Awake adds Unlock to it. Unlock saves slice mode on, ads off and the
 * product as bought, then hides the panel.
 */
using StartScene;
using UnityEngine;

public class UnlockSlicePanelController : MonoBehaviour
{
    public System.Action OnPurchaseSliceFinish;
	// Use this for initialization
	void Awake () {
	    OnPurchaseSliceFinish += Unlock;
	}

    public void Unlock()
    {
        GameDataManager.instance.setSliceModeStatus(true);
        GameDataManager.instance.setAdsStatus(false);
        AdsManager.instance.userTurnOffAds = true;
        GameDataManager.instance.setIAPStatus("com.line.physics.collection.slice", true);
        gameObject.SetActive(false);
    }

    public void PuchaseSliceClick()
    {
        if (IAPManager.instance.initialized)
        {
            IAPManager.instance.iap("com.line.physics.collection.slice", OnPurchaseSliceFinish, null);
        }
        else
        {
            // Without an initialised IAP manager the panel closes and a toast asks the player to
            // try again.
            gameObject.SetActive(false);
            UICanvasManager.Instance.showToast("In App Purchase is initializing ,try again later");
        }
    }
}
