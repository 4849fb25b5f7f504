/*
 * Base for clickable emoji buttons. Start takes child 1 as a hidden highlight and child 2's
 * Animator, then subscribes StopSeleted to the reward panel's countdown so the highlight clears
 * when it ends. A click reports emojiNum and this component to the reward panel, and subclasses
 * override EmojiSelected.
 */
using System;
using UnityEngine;
using StartScene;

public class CryEmojiBase : MonoBehaviour
{

    [HideInInspector]
    public int emojiNum;
    public string emojiName;
    protected GameObject selectedImg;
    protected Animator animator;

    protected void Start()
    {
        // A name like "Panda_1" yields "Panda"; a name with no underscore is kept whole.
        emojiName = gameObject.name.Split('_')[0];

        selectedImg = transform.GetChild(1).gameObject;
        selectedImg.SetActive(false);

        animator = transform.GetChild(2).GetComponent<Animator>();

        RewardPanelController.Instance.FiveSecondCountdownFinish += StopSeleted;
    }

    public virtual void EmojiSelected()
    {

    }

    public void StopSeleted()
    {
        selectedImg.SetActive(false);
    }

    public void NoticePanelController()
    {
        RewardPanelController.Instance.SetCurrentClickReward(emojiNum,this);
    }
}
