using UnityEngine;

/// <summary>
/// Base of the obstacles. Each is painted with its kind's colour from the chapter skin
/// (PolygonCut.GameSkinManager): a GreenObstacle green, one tagged "YellowObstacle" yellow. In
/// the editor the preview repaints every frame with skin 1; in play it paints once, on the first
/// frame after the skin has been read, and never in a scene without one.
/// </summary>
public class Obstacle : MonoBehaviour {
    public Shape shape;

    private SpriteRenderer spriteRenderer;
    private bool painted;

    public void Start() {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void Update() {
        if (spriteRenderer == null || (Application.isPlaying && (painted || PolygonCut.GameSkinManager.obstacleSkin == null))) {
            return;
        }
        if (this is PolygonCut.GreenObstacle) {
            spriteRenderer.color = PolygonCut.GameSkinManager.getObstacleColor(ObstacleType.Green);
        } else if (CompareTag("YellowObstacle")) {
            spriteRenderer.color = PolygonCut.GameSkinManager.getObstacleColor(ObstacleType.Yellow);
        }
        painted = true;
    }
}
