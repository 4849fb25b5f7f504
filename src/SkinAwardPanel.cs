using UnityEngine;

// On the skin award panel inside the lottery panel.
public class SkinAwardPanel : MonoBehaviour {
	public void OnNoBtnClick() {
		// The lottery panel masks the slots already won before the panel closes.
		GetComponentInParent<TurnTablePanelController>().ShowMask();
		gameObject.SetActive(false);
	}
}
