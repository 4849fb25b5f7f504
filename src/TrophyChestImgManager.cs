/*
 * Shows trophy-chest progress and, when today's daily challenges are used up, a countdown to the
 * end of the local day. Start fills the count, fill bar and notice from DailyChallengeDataManager
 * and subscribes to its EnterAnotherDay event, which OnDestroy removes. Update refreshes the
 * countdown every frame until that event fires, then hides it while PassAnotherDay shows a
 * re-login message, and calls checkDay every updatePeriod seconds.
 */
using StartScene;
using UnityEngine;
using UnityEngine.UI;

public class TrophyChestImgManager : MonoBehaviour
{
    public Text trophyCount;
    public Text trophyNotice;
    public Text challengeCountdown;
    public Image trophyCountdownUpImg;
    public Text NCAText;

    private float timer = 0;
    private int updatePeriod = 10;
    private int trophyNeed;
    private bool isPassAnotherDay;

    void Start()
    {
        DailyChallengeDataManager.Instance.EnterAnotherDay += PassAnotherDay;
        isPassAnotherDay = false;
        timer = 0;
        trophyNeed = DailyChallengeDataManager.Instance.GetCurrentTrophyNeed();
        int count = DailyChallengeDataManager.Instance.GetTrophyCount();
        trophyCount.text = count.ToString() + "/" + trophyNeed.ToString();
        // The cast to float keeps the fraction, e.g. 3 of 10 trophies fills 0.3 of the bar.
        float countdownUpRatio = (float)count / trophyNeed;
        trophyCountdownUpImg.fillAmount = countdownUpRatio;
        trophyNotice.text = "Collect " + trophyNeed.ToString() + " trophies to open.";

        if (DailyChallengeDataManager.Instance.TodayDCTimeLeft <= 0)
        {
            challengeCountdown.gameObject.SetActive(true);
        }
    }

    void OnDestroy()
    {
        DailyChallengeDataManager.Instance.EnterAnotherDay -= PassAnotherDay;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (!isPassAnotherDay)
        {
            challengeCountdown.text = GetCountDown();
        }
        else
        {
            challengeCountdown.gameObject.SetActive(false);
        }
        if (timer >= updatePeriod)
        {
            timer = 0;
            // Every 10 s the date is checked, so a new day brings the re-login notice.
            DailyChallengeDataManager.Instance.checkDay();
        }
    }

    void PassAnotherDay()
    {
        isPassAnotherDay = true;
        NCAText.text = "  Re-login Please";
    }

    private string GetCountDown()
    {
        // At 13:05:20 this gives 10, 54 and 39, shown as "10 : 54 : 39"; minutes and seconds are
        // zero-padded, hours are not.
        int h_left = 23 - System.DateTime.Now.Hour;
        int m_left = 59 - System.DateTime.Now.Minute;
        int s_left = 59 - System.DateTime.Now.Second;
        string minute, second;
        minute = m_left < 10 ? "0" + m_left : m_left.ToString();
        second = s_left < 10 ? "0" + s_left : s_left.ToString();
        return h_left + " : " + minute + " : " + second;
    }
    /// <summary>
    /// Fraction of the local day already elapsed, e.g. 12:00:00 gives 43200 / 86400 = 0.5.
    /// </summary>
    private float GetTimeLeftRatio()
    {
        System.DateTime dateTime = System.DateTime.Now;
        int sum_time = dateTime.Hour * 3600 + dateTime.Minute * 60 + dateTime.Second;
        float ratio = 1.0f * sum_time / 86400;
        return ratio;
    }
}
