/*
 * Draws a tutorial cut guide as a black dashed line, using the scene Slicer2DController's dash
 * settings at half its line width. In play mode the dash runs from the start point to the finger's
 * current position, so it grows as the finger moves. In the editor it spans start to end. Update
 * re-reads the endpoints when either one moves more than 0.01 units.
 */
using UnityEngine;

namespace PolygonCut
{
    [ExecuteInEditMode]
    public class TutorialLine : MonoBehaviour
    {
        Transform startPoint, endPoint, finger;
        Vector2f startPos, endPos;
        public Slicer2DController slicer;

        void Awake() {
            startPoint = transform.Find("StartPoint");
            endPoint = transform.Find("EndPoint");
            finger = transform.Find("Finger");
            startPos = new Vector2f(startPoint.localPosition);
            endPos = new Vector2f(endPoint.localPosition);
            slicer = FindObjectOfType<Slicer2DController>();
        }


        public void OnRenderObject()
        {
            Max2D.SetBorder(false);
            Max2D.SetSmooth(true);
            Max2D.SetLineWidth(slicer.lineWidth * 0.5f);
            Max2D.SetColor(Color.black);
            if (Application.isPlaying)
            {
                // Positions are local to this line's transform and are passed to the drawing call
                // as they are.
                Max2D.DrawDashLine(startPos, new Vector2f(finger.localPosition),
                0,
                slicer.dashLineLength,
                slicer.dashLineGap);
            }
            else
            {
                Max2D.DrawDashLine(startPos, endPos,
                0,
                slicer.dashLineLength,
                slicer.dashLineGap);
            }
            
        }

        private void Update()
        {
            // The cached positions change only past this 0.01 threshold, so tiny changes in the
            // editor are ignored.
            if (Vector3.Distance(startPos.Get(), startPoint.localPosition) > 0.01f ||
                Vector3.Distance(endPos.Get(), endPoint.localPosition) > 0.01f)
            {
                startPos = new Vector2f(startPoint.localPosition);
                endPos = new Vector2f(endPoint.localPosition);
            }
        }
    }
}
