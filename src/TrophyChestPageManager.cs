/*
 * With no daily challenges left today, the page shows the countdown and home button and hides the
 * challenge entrance; otherwise it shows only the entrance. Only a count of exactly zero counts as
 * none left.
 */
using UnityEngine;

    public class TrophyChestPageManager : MonoBehaviour
    {
        public GameObject CountdownGO;
        public GameObject DCEntrance;
        public GameObject HomeBtn;

        // Use this for initialization
        void Start()
        {
            if(DailyChallengeDataManager.Instance.TodayDCTimeLeft == 0)
            {
                CountdownGO.SetActive(true);
                HomeBtn.SetActive(true);
                DCEntrance.SetActive(false);
            }
            else
            {
                HomeBtn.SetActive(false);
                CountdownGO.SetActive(false);
                DCEntrance.SetActive(true);
            }
        }

    }
