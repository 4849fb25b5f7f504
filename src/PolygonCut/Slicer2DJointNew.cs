/*
 * Keeps a 2D anchored joint attached to whichever slice of its target body contains the joint's
 * anchor point. Start records the anchor in world space and subscribes to the target's slice
 * results. After each slice, the piece whose collider polygon contains that point becomes the
 * connected body and is subscribed in turn, so later cuts are followed too.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PolygonCut
{
    public class Slicer2DJointNew : MonoBehaviour
    {
        AnchoredJoint2D anchoredJoint;
        Rigidbody2D body2D;
        Vector2f anchorInWorld;
        // Start is called before the first frame update
        void Start()
        {
            anchoredJoint = GetComponent<AnchoredJoint2D>();
            var slicer = GetComponent<ObstacleFixedPoint>().targetRigidbody2D.GetComponent<Slicer2D>();
            slicer.AddResultEvent(OnSlice);
            body2D = GetComponent<ObstacleFixedPoint>().targetRigidbody2D.GetComponent<Rigidbody2D>();
            
            // The anchor is recorded once, so moving this object later does not update it.
            anchorInWorld = new Vector2f(transform.TransformPoint(anchoredJoint.anchor));

        }

        void OnSlice(List<GameObject> gList)
        {
            foreach(var go in gList)
            {
                // If no piece contains the point, the joint keeps its old body. If several do, the
                // last one in the list wins.
                if (Polygon.CreateFromCollider(go).ToWorldSpace(go.transform).PointInPoly(anchorInWorld))
                {
                    anchoredJoint.connectedBody = go.GetComponent<Rigidbody2D>();
                    var g = go.GetComponent<Slicer2D>();
                    g.AddResultEvent(OnSlice);
                }
            }
            
        }
    }
}
