/*
 * Chapter tile for slice mode. On enable it shows passed/total levels for cut chapter 11. On
 * enable and then every frame it switches between a locked view (progress hidden, lock and
 * animation shown) and an unlocked view, based on the slice unlock flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliceChapter : MonoBehaviour {

    public Image chapterBG;
    public Text unlockNotice;
    public Text levelPass;
    public GameObject lockImg;
    public GameObject AniGO;

    //初始化UI界面
    void OnEnable()
    {
        int totalLevelCount = GameDataManager.slice_orderedLevelID[0].Count;    //总关卡数

        //当前解开的关卡数
        int passedLevel = GameDataManager.instance.getFirstUnpassCutLevel(11) == 0 ? totalLevelCount : GameDataManager.instance.getFirstUnpassCutLevel(11) - 1;

        // A first unpassed level of 0 means every level is passed; otherwise one less is shown,
        // e.g. 8 with 20 levels gives "7/20".
        levelPass.text = passedLevel.ToString() + "/" + totalLevelCount.ToString();

        if (GameDataManager.instance.didUnlockSliceMode())
        {
            UnlockBehaviour();
        }
        else
        {
            LockBehaviour();
        }
    }

    /// <summary>
    /// Polling each frame lets an unlock made while the tile is showing switch it without
    /// re-enabling.
    /// </summary>
    void Update()
    {
        if (GameDataManager.instance.didUnlockSliceMode())
        {
            UnlockBehaviour();
        }
        else
        {
            LockBehaviour();
        }
    }

    private void LockBehaviour()
    {
        levelPass.gameObject.SetActive(false);
        lockImg.SetActive(true);
        AniGO.SetActive(true);
    }

    public void UnlockBehaviour()
    {
        levelPass.gameObject.SetActive(true);
        lockImg.SetActive(false);
        AniGO.SetActive(false);
    }
}
