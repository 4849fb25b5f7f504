/*
 * Fail dialog that shows itself by activating its game object.
 */
using UnityEngine;

public class FailDialog : MonoBehaviour {
	public void show() {
		gameObject.SetActive(true);
	}
}
