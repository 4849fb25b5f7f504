using UnityEngine;

/// <summary>
/// Rating, purchase and cross-promotion popups. One object is kept across scenes; a later copy
/// destroys itself.
/// </summary>
public class RatingPlugins : MonoBehaviour {
	public static RatingPlugins Instance;

	public GameObject ratingPanel;
	public GameObject purchasePanel;
	public GameObject goPandadomPanel;
	public GameObject goGarmedexPanel;

	void Awake() {
		if (Instance != null) {
			DestroyImmediate(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void ShowRating() {
		ratingPanel.SetActive(true);
	}

	public void DisableRating() {
		ratingPanel.SetActive(false);
	}

	public void ShowPurchasePanel() {
		// ShowPurchasePanel destroys its panel on close, so each show opens a fresh copy.
		Instantiate(purchasePanel, purchasePanel.transform.parent).SetActive(true);
	}

	public void ShowGoPandadom() {
		goPandadomPanel.SetActive(true);
	}

	public void ShowGoGarmedex() {
		goGarmedexPanel.SetActive(true);
	}
}
