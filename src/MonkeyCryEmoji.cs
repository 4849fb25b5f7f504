/*
 * Selection behaviour for the Brown emoji: it plays that animation and shout2, then shows the
 * highlight.
 */
using UnityEngine;

    public  class MonkeyCryEmoji:CryEmojiBase{
    public override void EmojiSelected()
    {
        animator.Play("Brown");
        AudioManager.Instance.PlayAudioEffect("shout2", 1f);

        selectedImg.SetActive(true);
    }
}
