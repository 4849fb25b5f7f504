using UnityEngine;

/// <summary>
/// A level's hint: dashed lines to draw and a pen that walks them one step after another.
/// </summary>
public class TutorialSetting : MonoBehaviour {
	// The step the pen is moving along; PenController advances it.
	public static int currentAniIndex;
	public SpriteRenderer[] allDashed;
	public GameObject penPicture;

	public void show (bool visible) {
		foreach (SpriteRenderer item in allDashed) {
			item.gameObject.SetActive (visible);
		}
		penPicture.SetActive (visible);
		if (visible) {
			currentAniIndex = 0;
			PenController pen = penPicture.GetComponent<PenController> ();
			pen.StopAllCoroutines ();
			pen.StartCoroutine (pen.moveToEnd.Invoke (currentAniIndex));
		}
	}
}
