/*
 * Fills a scroll view's holder slots with the reward emojis that the daily challenge data reports
 * as unlocked, and shows a description panel for the emoji the player taps. Start caches one
 * RectTransform per content child and places rewards 1, 2 and 3 into holders 0, 1 and 2.
 * SetCurrentClickReward selects or toggles the tapped emoji and restarts a five-second timer.
 * Update uses that timer to hide the panel, clear the selection and raise
 * FiveSecondCountdownFinish.
 */
using System.Collections.Generic;
using StartScene;
using UnityEngine;
using UnityEngine.UI;

public class RewardPanelController : Singleton<RewardPanelController>
{
    public RectTransform[] holdersRecttransform;
    private int holderCount;
    public GameObject rewardDescriptionGO;
    private ScrollRect scrollRect;
    private Text rewardNotice;
    /// <summary>
    /// -1 means no reward is selected; Update only runs the countdown while this is 0 or above.
    /// </summary>
    private int currentClickReward = -1;
    private float timer = 0;
    /// <summary>
    /// Emojis are added only once they have been tapped, so OnDisable and the deselect loops reach
    /// only those.
    /// </summary>
    private List<CryEmojiBase> AllEmoji;

    public System.Action FiveSecondCountdownFinish;
    
	// Use this for initialization
	void Start ()
	{
	    AllEmoji = new List<CryEmojiBase>();
	    scrollRect = GetComponent<ScrollRect>();
	    // The holder count follows the number of children under the scroll content, so the three
	    // unlock checks below need at least three children.
	    holderCount = scrollRect.content.transform.childCount;
	    holdersRecttransform = new RectTransform[holderCount];
	    for (int i = 0; i < holderCount; i++)
	    {
	        Transform t_holder = scrollRect.content.GetChild(i).transform;
	        holdersRecttransform[i] = t_holder.GetComponent<RectTransform>();
	    }
	    rewardNotice = rewardDescriptionGO.GetComponentInChildren<Text>();
	    rewardDescriptionGO.SetActive(false);

	    // Start attaches this logging handler, so the action has a subscriber by the time Update
	    // invokes it.
	    FiveSecondCountdownFinish += () => { Debug.Log("Five second has pass");};

	    if (DailyChallengeDataManager.Instance.isRewardUnlock(1))
	    {
	        var ClassicCry = Instantiate(Resources.Load<GameObject>("line_physics/Pre/Classic_Cry"));
	        ClassicCry.GetComponent<CryEmojiBase>().emojiNum = 1;
	        SetGameObjectInCorrectPos(ClassicCry, holdersRecttransform[0]);
	    }

	    if (DailyChallengeDataManager.Instance.isRewardUnlock(2))
	    {
	        var MonkeyCry = Instantiate(Resources.Load<GameObject>("line_physics/Pre/Monkey_Cry"));
	        MonkeyCry.GetComponent<CryEmojiBase>().emojiNum = 2;
	        SetGameObjectInCorrectPos(MonkeyCry, holdersRecttransform[1]);
	    }

	    if (DailyChallengeDataManager.Instance.isRewardUnlock(3))
	    {
	        var PandaCry = Instantiate(Resources.Load<GameObject>("line_physics/Pre/Panda_Cry"));
	        PandaCry.GetComponent<CryEmojiBase>().emojiNum = 3;
	        SetGameObjectInCorrectPos(PandaCry, holdersRecttransform[2]);
	    }
	}
    void Update()
    {
        if (currentClickReward >= 0)
        {
            timer += Time.deltaTime;
            // Reached only after five seconds without another tap, since every call to
            // SetCurrentClickReward sets timer back to 0.
            if (timer >= 5)
            {
                timer = 0;
                currentClickReward = -1;
                rewardDescriptionGO.SetActive(false);
                FiveSecondCountdownFinish();
            }
        }
    }

    void OnDisable()
    {
        timer = 0;
        currentClickReward = -1;
        rewardDescriptionGO.SetActive(false);
        foreach (CryEmojiBase cryEmojiBase in AllEmoji)
        {
            cryEmojiBase.StopSeleted();
        }
    }

    public void SetCurrentClickReward(int index, CryEmojiBase cryEmoji)
    {
        if (!AllEmoji.Contains(cryEmoji))
        {
            AllEmoji.Add(cryEmoji);
        }
        // Tapping a different reward selects it, shows its notice and deselects every other known
        // emoji; tapping the selected one again hides the panel and clears the selection.
        if (index != currentClickReward)
        {
            cryEmoji.EmojiSelected();
            rewardDescriptionGO.SetActive(true);
            rewardNotice.text = GetRewardNotice(cryEmoji.emojiName);
            currentClickReward = index;

            foreach (CryEmojiBase cryEmojiBase in AllEmoji)
            {
                if (cryEmojiBase != cryEmoji)
                {
                    cryEmojiBase.StopSeleted();
                }
            }
        }
        else
        {
            rewardDescriptionGO.SetActive(false);
            currentClickReward = -1;
            foreach (CryEmojiBase cryEmojiBase in AllEmoji)
            {
                cryEmojiBase.StopSeleted();
            }
        }
        
        timer = 0;
    }

    private void SetGameObjectInCorrectPos(GameObject go, Transform target)
    {
        // Reparenting keeps the world transform, so anchors, position and scale are reset to
        // centre the emoji in its holder at unit scale.
        go.transform.SetParent(target);
        var t_rectTransform = go.GetComponent<RectTransform>();
        t_rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
        t_rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
        t_rectTransform.anchoredPosition = Vector2.zero;
        go.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Maps an emoji name to its notice text; any name other than the three listed falls to the
    /// default string.
    /// </summary>
    private string GetRewardNotice(string name)
    {
        string s = " ";
        switch (name)
        {
            case "Classic":
                s = "Scared emoji will be triggered when falling from high places.";
                break;
            case "Panda":
                s = "Scared emoji will be triggered when falling from high places.";
                break;
            case "Monkey":
                s = "Scared emoji will be triggered when falling from high places.";
                break;
            default:
                s = "Unknow";
                break;
        }
        return s;
    }
}
