using System.Collections;
using UnityEngine;

/// <summary>
/// On the tutorial pen: moves it along one path per step (a path's children are its points, in
/// order), then lets the PenController start the next step. After the last path it starts over.
/// </summary>
public class MoveToEnd : MonoBehaviour {
	public Transform[] paths;
	public float speed = 2f;

	public IEnumerator Invoke (int index) {
		if (index >= paths.Length) {
			index = TutorialSetting.currentAniIndex = 0;
		}
		Transform path = paths [index];
		transform.position = path.GetChild (0).position;
		for (int i = 1; i < path.childCount; i++) {
			Vector3 target = path.GetChild (i).position;
			while (transform.position != target) {
				transform.position = Vector3.MoveTowards (transform.position, target, speed * Time.deltaTime);
				yield return null;
			}
		}
		yield return null;
		GetComponent<PenController> ().OnMoveToEnd ();
	}
}
