// Stand-in for the Slicer2D asset: linear slicing of polygon-collider objects into new objects.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Layer filter of a slice; every layer (and null) means all objects.</summary>
public class Slice2DLayer
{
    public static Slice2DLayer Create()
    {
        return new Slice2DLayer();
    }
}

/// <summary>One object's cut: the new pieces and the world points where the line crossed its edges.</summary>
public class Slice2D
{
    public List<GameObject> gameObjects;
    public List<Vector2f> collisions;
}

/// <summary>Marks an object as sliceable; its shape is path 0 of its PolygonCollider2D.</summary>
public class Slicer2D : MonoBehaviour
{
    public delegate void Slice2DResultEvent(List<GameObject> pieces);

    private Slice2DResultEvent resultEvents;

    public void AddResultEvent(Slice2DResultEvent e)
    {
        resultEvents += e;
    }

    /// <summary>Cuts every enabled slicer whose polygon the segment crosses from outside to outside at exactly two edges.</summary>
    public static List<Slice2D> LinearSliceAll(Pair2f slice, Slice2DLayer layer)
    {
        List<Slice2D> result = new List<Slice2D>();
        foreach (Slicer2D slicer in FindObjectsOfType<Slicer2D>())
        {
            Slice2D cut = slicer.enabled ? slicer.LinearSlice(slice) : null;
            if (cut != null)
            {
                result.Add(cut);
            }
        }
        return result;
    }

    private Slice2D LinearSlice(Pair2f slice)
    {
        Polygon polygon = Polygon.CreateFromCollider(gameObject).ToWorldSpace(transform);
        if (polygon.PointInPoly(slice.A) || polygon.PointInPoly(slice.B))
        {
            return null;
        }
        List<Vector2f> points = polygon.pointsList;
        List<int> edges = new List<int>();
        List<Vector2f> collisions = new List<Vector2f>();
        Vector2 a = slice.A.Get(), r = slice.B.Get() - a;
        for (int i = 0; i < points.Count; i++)
        {
            Vector2 c = points[i].Get(), s = points[(i + 1) % points.Count].Get() - c;
            float d = Cross(r, s);
            if (d == 0)
            {
                continue;
            }
            float t = Cross(c - a, s) / d, u = Cross(c - a, r) / d;
            if (t >= 0 && t <= 1 && u >= 0 && u < 1)
            {
                edges.Add(i);
                collisions.Add(new Vector2f(a + r * t));
            }
        }
        if (edges.Count != 2)
        {
            return null;
        }
        List<GameObject> pieces = new List<GameObject>
        {
            CreatePiece(points, collisions[0], edges[0], collisions[1], edges[1]),
            CreatePiece(points, collisions[1], edges[1], collisions[0], edges[0])
        };
        Destroy(gameObject);
        if (resultEvents != null)
        {
            resultEvents(pieces);
        }
        return new Slice2D { gameObjects = pieces, collisions = collisions };
    }

    /// <summary>A copy of this object whose collider runs from crossing a along the outline to crossing b.</summary>
    private GameObject CreatePiece(List<Vector2f> points, Vector2f a, int edgeA, Vector2f b, int edgeB)
    {
        List<Vector2> path = new List<Vector2> { transform.InverseTransformPoint(a.Get()) };
        for (int k = (edgeA + 1) % points.Count; k != (edgeB + 1) % points.Count; k = (k + 1) % points.Count)
        {
            path.Add(transform.InverseTransformPoint(points[k].Get()));
        }
        path.Add(transform.InverseTransformPoint(b.Get()));
        GameObject piece = Instantiate(gameObject, transform.parent);
        piece.name = name;
        piece.transform.localPosition = transform.localPosition;
        piece.transform.localRotation = transform.localRotation;
        piece.transform.localScale = transform.localScale;
        piece.GetComponent<PolygonCollider2D>().SetPath(0, path.ToArray());
        return piece;
    }

    private static float Cross(Vector2 v, Vector2 w)
    {
        return v.x * w.y - v.y * w.x;
    }
}
