/// <summary>
/// The Start scene's colour themes.
/// </summary>
public enum SkinColor { Blue, Yellow, Red, Green, Purple }
