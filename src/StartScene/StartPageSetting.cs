/*
 * Sets up start-page buttons once, in Start. The daily challenge unlocks when total stars plus the
 * stars from cut chapter 11 reach 30, e.g. 25 + 5. Below 30 it is disabled and the lock is shown.
 * Once unlocked, the chest button is enabled too, and the circle appears when today's challenge
 * has time left. With subscriptions enabled, the shop button is given the two subscription sprites
 * for normal and pressed states.
 */
using UnityEngine;
using UnityEngine.UI;

namespace StartScene
{
    public class StartPageSetting : MonoBehaviour
    {
        public Button DCBtn;
        public Button ChestBtn;
        public GameObject Circle;
        public GameObject LockImg;
        public GameObject ShopBtn;

        private int DCUnlockStarCount = 30;

        public Sprite SubsImg1;
        public Sprite SubsImg2;

        private void Start()
        {
            //注意！因为切片模式已经解锁，所以这里加上了切片章节获得的总星数

            if (GameDataManager.instance.getTotalStarCount() + GameDataManager.instance.getCutChapterStarCount(11) < DCUnlockStarCount)
            {
                DCBtn.interactable = false;
                Circle.SetActive(false);
                LockImg.SetActive(true);
            }
            else
            {
                ChestBtn.interactable = true;
                DCBtn.interactable = true;
                if (DailyChallengeDataManager.Instance.TodayDCTimeLeft > 0)
                {
                    Circle.SetActive(true);
                }
                LockImg.SetActive(false);
            }

            if (GlobalConfig.CAN_SUBS)
            {
                ShopBtn.GetComponent<Image>().sprite = SubsImg1;
                Button btn = ShopBtn.GetComponent<Button>();
                // SpriteState is a struct, so it is copied out, changed, and assigned back for the
                // button to take the new pressed sprite.
                SpriteState spriteState = btn.spriteState;
                spriteState.pressedSprite = SubsImg2;
                btn.spriteState = spriteState;
            }
        }
    }
}
