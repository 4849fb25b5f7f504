using UnityEngine;

/// <summary>
/// Geometry of a dotted track: an unordered set of points where each point's neighbours are the
/// points closest to it.
/// </summary>
public static class DashedPathHelper {
    public enum MoveDir {
        LeftTop,
        RightBottom
    }

    /// <summary>
    /// The two points closest to current (current itself excluded), nearest first. Inside the
    /// track they are the previous and the next point; at an end they are the one neighbour and
    /// the point after it. With a single other point it is returned twice.
    /// </summary>
    public static Vector2[] getOptionalPositions(Vector2[] points, Vector2 current) {
        Vector2 first = current, second = current;
        float firstDis = float.MaxValue, secondDis = float.MaxValue;
        foreach (Vector2 point in points) {
            float dis = Vector2.Distance(point, current);
            if (dis < 0.001f) {
                continue;
            }
            if (dis < firstDis) {
                second = first;
                secondDis = firstDis;
                first = point;
                firstDis = dis;
            } else if (dis < secondDis) {
                second = point;
                secondDis = dis;
            }
        }
        if (secondDis == float.MaxValue) {
            second = first;
        }
        return new Vector2[] { first, second };
    }

    /// <summary>
    /// True when both candidates lie on the same side of current, i.e. current ends the track.
    /// </summary>
    public static bool isOnEdge(Vector2 current, Vector2 p1, Vector2 p2) {
        return Vector2.Dot(p1 - current, p2 - current) > 0;
    }

    /// <summary>
    /// LeftTop takes the candidate with the smaller x, or the larger y when the x values tie;
    /// RightBottom takes the other one.
    /// </summary>
    public static Vector2 decidePosition(Vector2 current, MoveDir dir, Vector2 p1, Vector2 p2) {
        Vector2 d1 = p1 - current, d2 = p2 - current;
        bool p1IsLeftTop = Mathf.Abs(d1.x - d2.x) > 0.001f ? d1.x < d2.x : d1.y > d2.y;
        return (dir == MoveDir.LeftTop) == p1IsLeftTop ? p1 : p2;
    }
}
