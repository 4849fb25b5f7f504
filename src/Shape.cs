/// <summary>
/// The kinds of shape an Obstacle can be given in its shape field.
/// </summary>
public enum Shape {
    Quad,
    Image,
    Circle
}
