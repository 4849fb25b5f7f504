/*
 * Fills in and shows one of two panels: a coin prize shows prize.content as text, and a skin prize
 * loads the hat sprite named by prize.content and labels its chapter. Neither method hides the
 * other panel.
 */
using UnityEngine;
using UnityEngine.UI;

// Shows what a lottery spin won.
public class AwardPanelController : MonoBehaviour {
	public GameObject CoinPanelGO;
	public Text coinText;

	public GameObject SkinPanelGO;
	public Image skinImage;
	public Text skinChapterText;

	public void ShowCoinPanel(Prize prize) {
		coinText.text = prize.content;
		CoinPanelGO.SetActive(true);
	}

	public void ShowSkinPanel(Prize prize, int chapter) {
		skinImage.sprite = Resources.Load<Sprite>("line_physics/hats/" + prize.content);
		skinChapterText.text = "Chapter " + chapter;
		SkinPanelGO.SetActive(true);
	}
}
