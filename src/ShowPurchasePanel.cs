/*
 * Panel for buying ad removal. The purchase button starts the in-app purchase only while
 * GameDataManager still reports ads as valid and IAPManager is initialized; otherwise it only
 * shows a toast. On completion it clears the ads flag in GameDataManager and AdsManager, records
 * the product as bought, and removes the panel.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class ShowPurchasePanel : MonoBehaviour {
	public void OnCloseClick()
	{
		// DestroyImmediate removes the panel in this same frame, so nothing on this component may
		// run after it.
		DestroyImmediate (this.gameObject);
	}

	public void OnPurchaseClick()
	{
		buyNoAds ();
	}

	//购买去广告
	public void buyNoAds()
	{
        //判断广告是否存在
        if (GameDataManager.instance.adsValid())
        {
            if (IAPManager.instance.initialized)
            {
                IAPManager.instance.iap("com.line.physics.collection.noads", onBuyNoAdsFinish, null);
            }
            else
            {
                showToast("In App Purchase is initializing ,try again later");
            }
        }
        else
        {
            showToast("You Bought It!");
        }
	}


    private void onBuyNoAdsFinish()
    {
        showToast("Successfully Purchased！");
        GameDataManager.instance.setAdsStatus(false);
        AdsManager.instance.userTurnOffAds=true;
        GameDataManager.instance.setIAPStatus("com.line.physics.collection.noads",true);
        DestroyImmediate(this.gameObject);
    }

    public void showToast(string info)
    {
        GameObject toast = Instantiate(Resources.Load<GameObject>("line_physics/Toast"));
        // The toast goes under whatever GameObject.Find returns for "Canvas", and SetAsLastSibling
        // draws it above the other children there.
        toast.transform.SetParent(GameObject.Find("Canvas").transform);
        toast.transform.SetAsLastSibling(); //last parent is canvas
        toast.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        Text toastinfo = toast.GetComponentInChildren<Text>();
        Debug.LogWarning(toastinfo);
        toastinfo.text = info;
        toastinfo.transform.parent.gameObject.SetActive(true);
    }
}
