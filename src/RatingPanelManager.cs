using UnityEngine;

// On the rating panel: its star buttons and close button report to the delegates the caller set.
public class RatingPanelManager : MonoBehaviour {
	public static RatingPanelManager Instance;

	public OnRatingOkBtnClick ratingBtnClick;
	public OnRatingClose ratingClose;

	void Awake() {
		// Runs when RatingPlugins.ShowRating first activates the panel.
		Instance = this;
	}

	public void OnStarBtnClick(int starCount) {
		ratingBtnClick(starCount);
	}

	public void OnCloseBtnClick() {
		gameObject.SetActive(false);
		ratingClose();
	}
}
