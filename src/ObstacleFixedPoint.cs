using UnityEngine;

/// <summary>
/// Marks a joint's fixed point on an obstacle: targetRigidbody2D is the cuttable body it holds,
/// which Slicer2DJointNew follows through slices.
/// </summary>
public class ObstacleFixedPoint : MonoBehaviour
{
    public Rigidbody2D targetRigidbody2D;
}
