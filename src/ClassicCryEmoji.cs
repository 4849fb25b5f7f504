/*
 * Selection behaviour for the Yellow emoji: it plays that animation and the shout1 sound, then
 * shows the highlight.
 */
using UnityEngine;

    public  class ClassicCryEmoji:CryEmojiBase{
    public override void EmojiSelected()
    {
        animator.Play("Yellow");
        AudioManager.Instance.PlayAudioEffect("shout1", 1f);

        selectedImg.SetActive(true);
    }
}
