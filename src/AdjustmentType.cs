/// <summary>
/// Keys the Adjustment profiles, naming which one is active.
/// </summary>
public enum AdjustmentType {
    Default,
    Mode2,
    Mode3,
    Mode4
}
