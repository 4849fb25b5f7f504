using UnityEngine;
using UnityEngine.UI;

// Shown by GameUIController with SetActive; its buttons call GameUIController. It shows the
// trophies collected against those the next reward needs.
public class DailyChallengeWinDialog : MonoBehaviour {
	public Text trophyText;

	void OnEnable () {
		trophyText.text = DailyChallengeDataManager.Instance.GetTrophyCount () + "/" + DailyChallengeDataManager.Instance.GetCurrentTrophyNeed ();
	}
}
