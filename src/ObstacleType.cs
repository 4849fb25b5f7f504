/// <summary>
/// The obstacle kinds that Obstacle paints by, each coloured through
/// GameSkinManager.getObstacleColor.
/// </summary>
public enum ObstacleType {
    Green,
    Yellow
}
