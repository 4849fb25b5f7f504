// Stand-in for the Slicer2D asset: its mutable point and point-pair classes.
using System;
using UnityEngine;

public class Vector2f
{
    public float x, y;

    public Vector2f(Vector2 point)
    {
        x = point.x;
        y = point.y;
    }

    public Vector2f(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public Vector2 Get()
    {
        return new Vector2(x, y);
    }

    public void Set(Vector2f point)
    {
        x = point.x;
        y = point.y;
    }

    public void Set(float x, float y)
    {
        this.x = x;
        this.y = y;
    }

    public static float Atan2(Vector2f a, Vector2f b)
    {
        return (float)Math.Atan2(a.y - b.y, a.x - b.x);
    }

    public static float Distance(Vector2f a, Vector2f b)
    {
        return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
    }
}

public class Pair2f
{
    public Vector2f A, B;

    public Pair2f(Vector2f pointA, Vector2f pointB)
    {
        A = pointA;
        B = pointB;
    }

    public static Pair2f Zero()
    {
        return new Pair2f(new Vector2f(0, 0), new Vector2f(0, 0));
    }
}
