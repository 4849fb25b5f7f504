/*
 * Click handler for a slice chapter tile. When slice mode is unlocked, the chapter number is saved
 * to PlayerPrefs and the level panel opens. Otherwise the subscription UI or the unlock panel
 * appears. A purchase event from that panel switches the parent SliceChapter to its unlocked view.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Text.RegularExpressions;

public class SliceChapterClick : MonoBehaviour, IPointerClickHandler
{
    public GameObject UnlockSlicePanelGO;

    private void Start()
    {
        // 添加未来新增章节的解锁触发
        UnlockSlicePanelGO.GetComponent<UnlockSlicePanelController>().OnPurchaseSliceFinish += Unlock;
    }

    public void Unlock()
    {
        // 子物体调用的父物体脚本中方法
        gameObject.GetComponentInParent<SliceChapter>().UnlockBehaviour();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Keeps only the digits of the clicked object's parent name, e.g. "Chapter12" gives "12";
        // int.Parse then throws if none remain.
        string numStr = Regex.Replace(eventData.pointerPress.transform.parent.name, @"[^0-9]+", String.Empty);

        int SliceChapterIndex =int.Parse(numStr);

        if (GameDataManager.instance.didUnlockSliceMode())
        {
            //记录下玩到的章节编号
            PlayerPrefs.SetInt("CurrentChapterIndex", SliceChapterIndex);

            //进入对应章节的具体关卡界面
            StartScene.SelectedPageController.Instance.EnterLevelPanel();
        }
        else
        {
            // With subscriptions enabled, a locked slice chapter opens the subscription UI instead
            // of the one-off unlock panel.
            if (GlobalConfig.CAN_SUBS)
            {
                GameSubsUI.instance.SetUIVisiable(true, true);
            }
            else
            {
                //显示解锁面板
                UnlockSlicePanelGO.SetActive(true);
            }
        }
    }
}
