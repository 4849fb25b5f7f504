using EasyMessageSystem;
using UnityEngine;

public class WinDialog : MonoBehaviour {
	public GameObject[] stars;

	public void show(int starCount) {
		for (int i = 0; i < stars.Length; i++) {
			stars[i].SetActive(i < starCount);
		}
		// No box popup opens from this dialog, so the popup queue may start.
		EventMessage msg = new EventMessage();
		msg.param = false;
		EventManager.instance.notify("windialog_finish_handle_box", msg);
	}
}
