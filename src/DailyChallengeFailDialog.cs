using UnityEngine;
using UnityEngine.UI;

// Shown by GameUIController with SetActive; its buttons call GameUIController. It shows how many
// challenges are left today.
public class DailyChallengeFailDialog : MonoBehaviour {
	public Text timeLeftText;

	void OnEnable () {
		timeLeftText.text = DailyChallengeDataManager.Instance.TodayDCTimeLeft.ToString ();
	}
}
