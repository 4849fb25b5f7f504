using PolygonCut;
using UnityEngine;

/// <summary>
/// Obstacle that rides the line of its parent LineSlider (the EdgeCollider2D points). Once
/// beginMove has been called it is moved every physics step at the slider's speed, turning back
/// at the ends of an open line and running round a closed one (last point on the first).
/// </summary>
public class LineSliderObstacle : MonoBehaviour
{
    private LineSlider slider;
    private Vector2[] points;
    private int nextIndex;
    private int step = 1;
    private bool canMove;
    private Quaternion rotation;

    private void Start()
    {
        slider = GetComponentInParent<LineSlider>();
        slider.addSliderObstacle(this);
        rotation = transform.rotation;
        // As for SliderObstacle: heavy and weightless, so lighter bodies barely push it off the
        // line and it never falls.
        Rigidbody2D body = GetComponent<Rigidbody2D>();
        GetComponent<Collider2D>().sharedMaterial = Adjustment.instance.sliderObstaclePhysicsMaterial2D;
        body.sharedMaterial = Adjustment.instance.sliderObstaclePhysicsMaterial2D;
        body.bodyType = RigidbodyType2D.Dynamic;
        body.mass = 9999;
        body.gravityScale = 0;
    }

    private void Update()
    {
        transform.rotation = rotation;
    }

    /// <summary>
    /// Reads the line in world space, snaps onto its closest point and heads for the far end of
    /// that segment.
    /// </summary>
    public void correctPosition()
    {
        Vector2[] localPoints = slider.edges.points;
        points = new Vector2[localPoints.Length];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = slider.transform.TransformPoint(localPoints[i]);
        }
        Vector2 current = transform.position;
        Vector2 minPoint = points[0];
        float minDis = float.MaxValue;
        for (int i = 0; i < points.Length - 1; i++)
        {
            Vector2 segment = points[i + 1] - points[i];
            float t = Mathf.Clamp01(Vector2.Dot(current - points[i], segment) / segment.sqrMagnitude);
            Vector2 point = points[i] + segment * t;
            float dis = Vector2.Distance(current, point);
            if (dis < minDis)
            {
                minDis = dis;
                minPoint = point;
                nextIndex = i + 1;
            }
        }
        step = 1;
        transform.position = minPoint;
    }

    public void beginMove()
    {
        canMove = true;
    }

    private void FixedUpdate()
    {
        if (!canMove)
        {
            return;
        }
        float speed = slider.speed > 0 ? slider.speed : Adjustment.instance.sliderSpeed;
        float moveDis = speed * Time.fixedDeltaTime;
        Vector2 position = transform.position;
        // Uses up the step distance across as many line points as it covers.
        while (moveDis > Vector2.Distance(position, points[nextIndex]))
        {
            moveDis -= Vector2.Distance(position, points[nextIndex]);
            position = points[nextIndex];
            nextPoint();
        }
        GetComponent<Rigidbody2D>().MovePosition(Vector2.MoveTowards(position, points[nextIndex], moveDis));
    }

    private void nextPoint()
    {
        if (nextIndex + step < 0 || nextIndex + step >= points.Length)
        {
            if (points[0] == points[points.Length - 1])
            {
                // Closed: the last point is the first, so go on from the other end.
                nextIndex = step > 0 ? 0 : points.Length - 1;
            }
            else
            {
                step = -step;
            }
        }
        nextIndex += step;
    }
}
