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

	// A rating also ends the panel (the caller hides it), so its close is reported too and a popup
	// queue waiting on it moves on.
	public void OnStarBtnClick(int starCount) {
		ratingBtnClick(starCount);
		ratingClose();
	}

	public void OnCloseBtnClick() {
		gameObject.SetActive(false);
		ratingClose();
	}
}
