/*
 * Dialog that lets the player skip the current level by paying 200 coins or by watching a rewarded
 * video. show plays the show animation and picks the coin or ad layout from the coin total. Update
 * refreshes the ad icon every frame: a still video sprite when a rewarded video is ready, and a
 * spinning loading sprite otherwise. The click handler tries coins first, then the video, and
 * otherwise posts a toast event. Both paying paths end in passLevelNow, which hides the dialog and
 * posts the pass-level event.
 */
using UnityEngine;
using UnityEngine.UI;

public class PassLevelDialog : MonoBehaviour {
    public Image icon;

    public Text coinsText;
    public GameObject coinsContent;

    public Text passText;
    public Sprite videoAdsImg;
    public Sprite loadingImg;

    /// <summary>
    /// Saved in Awake so show can put the text back after centering it for the coin layout.
    /// </summary>
    private Vector3 passTextPosition;

    void Awake() {
        passTextPosition = passText.transform.localPosition;
    }

    public void show() {
        this.GetComponent<Animator>().Play("show");
        // With 200 or more coins the ad icon is hidden and the coin price shows; with fewer the
        // icon and the text's own place come back. This must match the 200 used in the click handler.
        if (SkinShopDataManager.Instance.GetTotalCoin() >= 200) {
            passText.transform.localPosition = Vector3.zero;
            icon.gameObject.SetActive(false);
            coinsContent.SetActive(true);
        } else {
            passText.transform.localPosition = passTextPosition;
            icon.gameObject.SetActive(true);
            coinsContent.SetActive(false);
        }
    }

    void Update() {
        if (AdsManager.instance.isRewardedVideoValid(AdsHelper.ADMOB_REWARDVIDEO_ID)) {
            icon.sprite = videoAdsImg;
            icon.transform.rotation = Quaternion.Euler(Vector3.zero);
        } else {
            icon.sprite = loadingImg;
            // Adds 10 degrees each frame, so the spin speed follows the frame rate.
            icon.transform.Rotate(0, 0, 10);
        }
    }

    public void onPlayerClickPassLevelInDialog() {
        if (SkinShopDataManager.Instance.GetTotalCoin() >= 200) {
            SkinShopDataManager.Instance.ConsumeCoin(200);
            passLevelNow();
        } else if (AdsManager.instance.isRewardedVideoValid(AdsHelper.ADMOB_REWARDVIDEO_ID)) {
            AdsManager.instance.rewardedVideo(AdsHelper.ADMOB_REWARDVIDEO_ID, passLevelNow, hide);
        } else {
            EasyMessageSystem.EventMessage msg = new EasyMessageSystem.EventMessage();
            msg.param = "There is no rewarded video.";
            EasyMessageSystem.EventManager.instance.notify("gameuicontroller_toast_in_game", msg);
        }
    }

    private void passLevelNow() {
        hide();
        EasyMessageSystem.EventManager.instance.notify("gameuicontroller_player_finish_pass_level_task", null);
    }

    public void hide() {
        this.GetComponent<Animator>().Play("hide");
        // Deactivates the object one second later, leaving time for the hide animation to play.
        StartCoroutine(CoroutineHelper.StartCoroutineDelay(1, () => {
            gameObject.SetActive(false);
        }));
    }
}
