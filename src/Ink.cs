/*
 * Tracks the ink spent while drawing. Update feeds mouse and touch input to InputHelper. Its move
 * callback estimates the running total from DrawingManager's new vertices and reports it through
 * onInkUsing, and its up callback commits that total to usedInk. InkHelper holds the conversions
 * from line length to ink and from used fraction to a 1 to 3 star rating.
 */
using System.Collections.Generic;
using UnityEngine;


public class InkController : MonoBehaviour {

	public DrawingManager drawingManager;
	InputHelper inputHelper = new InputHelper ();
	[HideInInspector]
	public float limitInk = 100;
	[HideInInspector]
	public float usedInk = 0;
	public Delegates.CallBackWith1Params<float> onInkUsing;

	public float lastonTouchMoveInkUsed = 0;

	void Awake() {
		initInput ();
	}

	void Start () {
	}

	void Update () {
		inputHelper.mouseInput ();
		inputHelper.touchInput ();
	}

	public void initInput() {
		inputHelper.onTouchDown = onTouchDown;
		inputHelper.onTouchMove = onTouchMove;
		inputHelper.onTouchUp = onTouchUp;
	}

	void onTouchDown(Vector3 position) {
		
	}

	void onTouchUp(Vector3 position) {
		if (!drawingManager.isActiveAndEnabled) {
			return;
		}
		// Commits the last move's total; a touch with no move leaves usedInk unchanged.
		usedInk = lastonTouchMoveInkUsed;
	}

	void onTouchMove(Vector3 position) {
		if (!drawingManager.isActiveAndEnabled) {
			return;
		}
		if (limitInk > 0 && onInkUsing != null) {
			if (drawingManager.newVerticies.Count >= 2) {
				// Stroke ink is its polyline length times 7.5 on top of the committed ink; two
				// points 2 units apart add 15.
				lastonTouchMoveInkUsed = usedInk + InkHelper.drawingManagerLineToInk (InkHelper.getPointsLength (drawingManager.newVerticies));
				onInkUsing (lastonTouchMoveInkUsed);
			} else if(drawingManager.canDraw){
				// Before the stroke has two vertices, a drawable touch still costs 1% of the
				// limit.
				lastonTouchMoveInkUsed = usedInk + limitInk * 0.01f;
				onInkUsing(lastonTouchMoveInkUsed);
			}

		}
	}
}

/// <summary>
/// 墨水量相关的计算
/// </summary>
public class InkHelper {

	public static float  TutorialPathPointToInk(int tutorialPathPoints) {
		return tutorialPathPoints;
	}

	/// <summary>
	/// Takes the used fraction: under 0.34 gives 3 stars, under 0.67 gives 2, anything else 1; a
	/// negative value returns -1.
	/// </summary>
	public static int usedInkToStars(float usedInk) {
		if (usedInk < 0) {
			return -1;
		} else {
			float notUsedInk = 1 - usedInk;
			if (notUsedInk > 0.66) {
				return 3;
			} else if (notUsedInk > 0.33) {
				return 2;
			} else {
				return 1;
			}
		}
	}

	public static float drawingManagerLineToInk(float lineLength) {
		return lineLength * 7.5f;
	}

	public static float getPointsLength(List<Vector2> points) {
		float length = 0;
		for (int i = 1; i < points.Count; i++) {
			length += Vector2.Distance (points [i - 1], points [i]);
		}
		return length;
	}
}
