using System;
using UnityEngine;

/// <summary>
/// Turns the wheel so that a slot stops under the pointer: a few full turns, slowing down.
/// Slot n sits (n - 1) * 60 degrees round the wheel.
/// </summary>
public class DialImitation : MonoBehaviour {
	public event Action RotateEnd;
	public bool isMoving;

	const float SPIN_TIME = 4f;
	const int FULL_TURNS = 5;

	float angle, startAngle, endAngle, timer;

	public void StartSpin(int index) {
		startAngle = angle % 360;
		endAngle = 360 * FULL_TURNS + (index - 1) * 60;
		timer = 0;
		isMoving = true;
	}

	void Update() {
		if (!isMoving) {
			return;
		}
		timer += Time.deltaTime;
		float t = Mathf.Clamp01(timer / SPIN_TIME);
		// Ease out: fast at first, stopping gently.
		angle = Mathf.Lerp(startAngle, endAngle, 1 - (1 - t) * (1 - t) * (1 - t));
		transform.localRotation = Quaternion.Euler(0, 0, angle);
		if (t >= 1) {
			isMoving = false;
			if (RotateEnd != null) {
				RotateEnd();
			}
		}
	}
}
