/*
 * Turns a press-drag-release gesture into one straight cut across every sliceable object.
 * LateUpdate pins endpoint A when the touch starts and moves endpoint B to the pointer each frame
 * the touch is held. When the touch is released it slices along the segment and may push the
 * resulting pieces. While the touch is held, OnRenderObject draws the segment and a square at each
 * endpoint. The mouseDown flag is the state the two methods share: it gates the drawing and its
 * drop marks the release.
 */
using System.Collections.Generic;
using UnityEngine;

public class Slicer2DLinearController : MonoBehaviour
{
    public float zPosition = 0;

    /// <summary>
    /// Set while the touch is held; the frame it goes from true back to false is the one that
    /// performs the slice.
    /// </summary>
    private bool mouseDown = false;

    public bool addForce = true;

    public float addForceAmount = 5;

    public bool drawSlicer = true;

    public float lineWidth = 1;

    public Color slicerColor = Color.black;

    private Pair2f linearPair = Pair2f.Zero();

    /// <summary>
    /// Cleared at the start of every LateUpdate, so it holds at most the single line released
    /// during the current frame.
    /// </summary>
    private List<Pair2f> linearEvents = new List<Pair2f>();

    private int cutCount = 0;

    public void OnRenderObject()
    {
        if (!drawSlicer)
        {
            return;
        }
        if (mouseDown)
        {
            Max2D.SetBorder(true);
            Max2D.SetSmooth(true);
            Max2D.SetLineWidth(lineWidth * 0.5f);
            Max2D.SetColor(slicerColor);
            Max2D.DrawLineSquare(linearPair.A, 0.5f, zPosition);
            Max2D.DrawLineSquare(linearPair.B, 0.5f, zPosition);
            Max2D.DrawLine(linearPair.A, linearPair.B, zPosition);
        }
    }

    public void LateUpdate()
    {
        linearEvents.Clear();

        Vector2f mousePos = new Vector2f(Camera.main.ScreenToWorldPoint(Input.mousePosition));

        if (PolygonCut.InputManager.GetTouchDown(0))
        {
            linearPair.A.Set(mousePos);
        }
        if (PolygonCut.InputManager.GetTouch(0))
        {
            linearPair.B.Set(mousePos);
            mouseDown = true;
        }

        // This check runs after B was last updated, so on the first frame without a touch the
        // slice uses the final held position as its end.
        if (mouseDown)
        {
            if (!PolygonCut.InputManager.GetTouch(0))
            {
                mouseDown = false;
                LinearSlice(linearPair);
                linearEvents.Add(linearPair);
            }
        }
    }

    private void LinearSlice(Pair2f slice)
    {
        List<Slice2D> result = Slicer2D.LinearSliceAll(slice, null);
        // A line that cut something is a finished cut; the level's first one also wakes the character.
        if (result.Count > 0)
        {
            // The post-increment compares the old value, so only the first cut with results sends
            // the first-line event, and every such cut sends the per-cut event.
            if (cutCount++ == 0)
            {
                EasyMessageSystem.EventManager.instance.notify("gamecontroller_player_first_line_finish");
            }
            EasyMessageSystem.EventManager.instance.notify("gamecontroller_player_finish_once_cut");
        }
        if (addForce)
        {
            // Treated as radians by Mathf.Cos and Mathf.Sin, so the force below always has length
            // addForceAmount (5 gives a push of length 5) pointing along this angle.
            float dir = Vector2f.Atan2(slice.B, slice.A);
            foreach (Slice2D res in result)
            {
                foreach (GameObject go in res.gameObjects)
                {
                    Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                    if (body)
                    {
                        // Force is applied once per collision point of the slice, so a body from a
                        // slice with two collision points gets pushed twice.
                        foreach (Vector2f collision in res.collisions)
                        {
                            body.AddForceAtPosition(new Vector2(Mathf.Cos(dir) * addForceAmount, Mathf.Sin(dir) * addForceAmount), collision.Get());
                        }
                    }
                }
            }
        }
    }
}
