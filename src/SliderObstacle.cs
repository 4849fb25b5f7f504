/*
 * Obstacle held to a slider track. In the editor it snaps to the nearest track point and keeps its
 * registration with the assigned GameSlider current. In play it becomes a heavy, gravity-free
 * dynamic body that, once beginMove is called, moves along the track at the slider's speed each
 * physics step. Rotation is held by restoring the rotation saved at Start every frame. FixedUpdate
 * spends the step distance going from point to point and asks getNextPosition for each new target.
 * That method picks between DashedPathHelper's two candidate points and avoids the point just
 * left.
 */
using PolygonCut;
using UnityEngine;

[ExecuteInEditMode]
public class SliderObstacle : Obstacle {
    [Space(20)]
    [Header("滑块所属轨道")]
    public GameSlider slider;
    [Header("滑块默认方向")]
    public DashedPathHelper.MoveDir moveDir;

    /// <summary>
    /// The slider seen on the last editor frame, used to move the registration when the slider
    /// field changes.
    /// </summary>
    private GameSlider preSlider;

    [Space(20)]
    [Header("非操作区域")]
    public GameObject pointFlag1;
    public GameObject pointFlag2;
    private Quaternion rotaition;
    private bool canMove;
    private Vector3 transformNextPosition;
    private bool isBeginMove;
    private Vector3 prePosition;

    public new void Start() {
        base.Start();
        if (slider != null) {
            slider.addSliderObstacle(this);
        }
        if (Application.isEditor && !Application.isPlaying) {
            StartOnEditor();
        }
        if (Application.isPlaying) {
            rotaition = transform.rotation;
            fix();
        }
    }

    /// <summary>
    /// Mass 9999 and zero gravity mean other bodies barely move it and it does not fall while
    /// MovePosition drives it.
    /// </summary>
    private void fix() {
        GetComponent<Collider2D>().sharedMaterial = Adjustment.instance.sliderObstaclePhysicsMaterial2D;
        GetComponent<Rigidbody2D>().sharedMaterial = Adjustment.instance.sliderObstaclePhysicsMaterial2D;
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        gameObject.GetComponent<Rigidbody2D>().mass = 9999;
        gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;
    }

    private void StartOnEditor() {
        preSlider = slider;
        correctPosition();
        Rigidbody2D rigidbody2D = gameObject.GetComponent<Rigidbody2D>();
        if (rigidbody2D == null) {
            rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
        }
    }

    private void Update() {
        base.Update();
        if (Application.isEditor && !Application.isPlaying) {
            UpdateOnEditor();
        }
        if (Application.isPlaying) {
            // Reset every frame to the rotation saved in Start, so contacts cannot leave it
            // turned.
            transform.rotation = rotaition;
        }
    }

    private void FixedUpdate() {
        if (!canMove) {
            return;
        }
        float moveDis = slider.speed * Time.fixedDeltaTime;
        Vector2 start = transform.position;
        // Uses up the step distance across as many track points as it covers, each leg measured
        // from the point passed before it. Example: speed 5 with a fixedDeltaTime of 0.02 gives
        // 0.1; if the target point is 0.04 away, 0.06 is left and the target advances.
        while (moveDis - Vector2.Distance(start, transformNextPosition) > 0) {
            moveDis -= Vector2.Distance(start, transformNextPosition);
            start = transformNextPosition;
            calNextPosition();
        }
        // If the target equals the last point passed, the normalized direction is zero and the body
        // stays there this step.
        Vector2 dir = ((Vector2)transformNextPosition - start).normalized;
        Vector2 nextPos = start + moveDis * dir;
        GetComponent<Rigidbody2D>().MovePosition(nextPos);
    }

    private void calNextPosition() {
        transformNextPosition = getNextPosition(transformNextPosition);
    }

    private void UpdateOnEditor() {
        if (preSlider != slider) {
            if (preSlider != null) {
                preSlider.delSliderObstacle(this);
            }
            if (slider != null) {
                slider.addSliderObstacle(this);
            }
            preSlider = slider;
        }
        correctPosition();
    }

    /// <summary>
    /// Snaps to the nearest track point. If no point lies within 999 units, minPoint stays at zero
    /// and the obstacle moves to the world origin.
    /// </summary>
    public void correctPosition() {
        if (slider != null) {
            Vector2 minPoint = Vector2.zero;
            float minDis = 999;
            foreach (Vector2 point in slider.allPoints) {
                float currentDis = Vector2.Distance(transform.position, point);
                if (currentDis < minDis) {
                    minDis = currentDis;
                    minPoint = point;
                }
            }
            transform.position = minPoint;
            // The snapped point also becomes the first movement target, so FixedUpdate starts from
            // it.
            transformNextPosition = minPoint;
        }
    }

    public void beginMove() {
        canMove = true;
    }

    private Vector3 getNextPosition(Vector3 currentPosition) {
        Vector2[] posArray = DashedPathHelper.getOptionalPositions(slider.allPoints.ToArray(), currentPosition);
        // The two flag objects are moved onto the candidate points, marking them in the scene.
        pointFlag1.transform.position = posArray[0];
        pointFlag2.transform.position = posArray[1];
        // The first call takes this branch, as does any call where isOnEdge reports the current
        // point as lying between the two candidates.
        if (!isBeginMove || DashedPathHelper.isOnEdge(currentPosition, posArray[0], posArray[1])) {
            isBeginMove = true;
            prePosition = currentPosition;
            Vector2 newPosition = Vector2.zero;
            if (DashedPathHelper.isOnEdge(currentPosition, posArray[0], posArray[1])) {
                if (moveDir == 0) {
                    moveDir = DashedPathHelper.MoveDir.LeftTop;
                }
                if (moveDir == DashedPathHelper.MoveDir.LeftTop) {
                    moveDir = DashedPathHelper.MoveDir.RightBottom;
                }
                newPosition = posArray[0];
            } else {
                newPosition = DashedPathHelper.decidePosition(currentPosition, moveDir, posArray[0], posArray[1]);
            }
            return newPosition;
        } else {
            // After the first move, a first candidate within 0.001 of the previous point is the
            // one just left, so the other candidate is returned. prePosition then records the
            // point being left.
            if (Vector2.Distance(posArray[0], prePosition) < 0.001f) {
                prePosition = currentPosition;
                return posArray[1];
            } else {
                prePosition = currentPosition;
                return posArray[0];
            }
        }
    }
}
