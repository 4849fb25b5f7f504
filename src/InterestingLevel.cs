using UnityEngine;

/// <summary>
/// Root of an interesting level prefab (chapters 99 and up); its tutorials are the hint.
/// </summary>
public class InterestingLevel : MonoBehaviour {
	public GameObject dynamicText, finalRemind;
	public GameObject[] tutorials;

	public void show (bool visible) {
		foreach (GameObject item in tutorials) {
			item.SetActive (visible);
		}
	}
}
