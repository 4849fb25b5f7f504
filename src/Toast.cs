using UnityEngine;
using UnityEngine.UI;

public class Toast : MonoBehaviour {
	public Text infoText;

	void OnEnable() {
		// Hides itself again 2 s after it is shown.
		StartCoroutine(CoroutineHelper.StartCoroutineDelay(2, () => {
			gameObject.SetActive(false);
		}));
	}
}
