using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The wheel's six slots; slot n is slots[n - 1], holding a Text and a child "Mask" shown once
/// its prize is won.
/// </summary>
public class TurnTable : MonoBehaviour {
	public GameObject[] slots;

	public void SetContent(int index, Prize prize) {
		slots[index - 1].GetComponentInChildren<Text>().text = prize.content;
	}

	public void ActiveMask(int index) {
		slots[index - 1].transform.Find("Mask").gameObject.SetActive(true);
	}
}
