/*
 * Selection behaviour for the Green emoji: it plays that animation and shout3, then shows the
 * highlight.
 */
using UnityEngine;

    public  class PandaCryEmoji:CryEmojiBase{
    public override void EmojiSelected()
    {
        animator.Play("Green");
        AudioManager.Instance.PlayAudioEffect("shout3", 1f);

        selectedImg.SetActive(true);
    }
}
