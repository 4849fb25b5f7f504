// Stand-in for the Slicer2D asset: its polygon class (collider shape, world space, point test).
using System;
using System.Collections.Generic;
using UnityEngine;

public class Polygon
{
    public List<Vector2f> pointsList = new List<Vector2f>();

    /// <summary>Path 0 of the PolygonCollider2D in local space; a box or circle collider is approximated.</summary>
    public static Polygon CreateFromCollider(GameObject gameObject)
    {
        Polygon polygon = new Polygon();
        PolygonCollider2D poly = gameObject.GetComponent<PolygonCollider2D>();
        BoxCollider2D box = gameObject.GetComponent<BoxCollider2D>();
        CircleCollider2D circle = gameObject.GetComponent<CircleCollider2D>();
        if (poly != null)
        {
            foreach (Vector2 p in poly.GetPath(0))
            {
                polygon.pointsList.Add(new Vector2f(p));
            }
        }
        else if (box != null)
        {
            foreach (Vector2 corner in new[] { new Vector2(-1, -1), new Vector2(1, -1), new Vector2(1, 1), new Vector2(-1, 1) })
            {
                polygon.pointsList.Add(new Vector2f(box.offset + new Vector2(corner.x * box.size.x, corner.y * box.size.y) * 0.5f));
            }
        }
        else if (circle != null)
        {
            for (int i = 0; i < 16; i++)
            {
                polygon.pointsList.Add(new Vector2f(circle.offset + new Vector2((float)Math.Cos(i * Math.PI / 8), (float)Math.Sin(i * Math.PI / 8)) * circle.radius));
            }
        }
        return polygon;
    }

    public Polygon ToWorldSpace(Transform transform)
    {
        Polygon polygon = new Polygon();
        foreach (Vector2f p in pointsList)
        {
            polygon.pointsList.Add(new Vector2f(transform.TransformPoint(p.Get())));
        }
        return polygon;
    }

    public bool PointInPoly(Vector2f point)
    {
        bool inside = false;
        for (int i = 0, j = pointsList.Count - 1; i < pointsList.Count; j = i++)
        {
            Vector2f a = pointsList[i], b = pointsList[j];
            if ((a.y > point.y) != (b.y > point.y) && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
            {
                inside = !inside;
            }
        }
        return inside;
    }
}
