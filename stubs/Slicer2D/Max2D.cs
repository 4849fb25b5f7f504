// Stand-in for the Slicer2D asset: its immediate-mode line drawing and mesh generator (renderer work; nothing is drawn).
using UnityEngine;

public class Max2D
{
    public static void SetColor(Color color) { }

    public static void SetLineWidth(float size) { }

    public static void SetBorder(bool border) { }

    public static void SetSmooth(bool smooth) { }

    public static void DrawLine(Vector2f pointA, Vector2f pointB, float z) { }

    public static void DrawDashLine(Vector2f pointA, Vector2f pointB, float z, float dashLength, float dashGap) { }

    public static void DrawLineSquare(Vector2f p, float size, float z) { }
}

public class PolygonGenerator2D
{
    /// <summary>Leaves a MeshRenderer on the object, as the mesh would need.</summary>
    public static void GenerateMesh(GameObject gameObject, Polygon polygon, Vector2 UVScale)
    {
        if (gameObject.GetComponent<MeshRenderer>() == null)
        {
            gameObject.AddComponent<MeshRenderer>();
        }
    }
}
