using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws the player's lines: the dragged points become an object tagged "Line" with an edge
/// collider and a rigidbody when the finger lifts. Drawing stops once the ink runs out.
/// </summary>
public class DrawingManager : MonoBehaviour {
	public InkController inkController;
	[HideInInspector]
	public bool canDraw = true;
	// World points of the line being drawn, kept until the next press.
	[HideInInspector]
	public List<Vector2> newVerticies = new List<Vector2> ();
	// Shortest distance between two points of a line.
	public float minStep = 0.1f;
	InputHelper inputHelper = new InputHelper ();

	void Awake () {
		inputHelper.onTouchDown = onTouchDown;
		inputHelper.onTouchMove = onTouchMove;
		inputHelper.onTouchUp = onTouchUp;
	}

	void Update () {
		inputHelper.mouseInput ();
		inputHelper.touchInput ();
	}

	void onTouchDown (Vector3 position) {
		newVerticies.Clear ();
		canDraw = inkController.usedInk < inkController.limitInk;
		if (canDraw) {
			newVerticies.Add (position);
		}
	}

	void onTouchMove (Vector3 position) {
		// lastonTouchMoveInkUsed is the ink with this line counted; it only grows where ink is
		// limited (common levels).
		canDraw = inkController.lastonTouchMoveInkUsed < inkController.limitInk;
		if (canDraw && newVerticies.Count > 0 && Vector2.Distance (newVerticies [newVerticies.Count - 1], position) > minStep) {
			newVerticies.Add (position);
		}
	}

	void onTouchUp (Vector3 position) {
		if (newVerticies.Count < 2) {
			return;
		}
		GameObject line = new GameObject ("Line");
		line.tag = "Line";
		line.AddComponent<EdgeCollider2D> ().points = newVerticies.ToArray ();
		line.AddComponent<Rigidbody2D> ();
	}
}
