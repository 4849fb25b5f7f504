using UnityEngine;

/// <summary>
/// One tuning profile of the slicing game's physics. PolygonCut.AdjustmentManager keeps one per
/// AdjustmentType and publishes the active one as instance.
/// </summary>
public class Adjustment : MonoBehaviour {
    public static Adjustment instance;

    public float characterMass = 1f;
    public float characterLinearDrag = 0f;
    public float characterAngularDrag = 0.05f;
    // Share of the character's speed kept on each physics step while it touches a slider.
    public float characterDecay = 0.9f;

    // Factor on the mass the collider area gives.
    public float yellowObstacleMass = 1f;
    public float yellowAngularDrag = 0.05f;

    public float sliderSpeed = 2f;
    public PhysicsMaterial2D sliderObstaclePhysicsMaterial2D;
}
