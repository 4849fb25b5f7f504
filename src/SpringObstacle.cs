/*
 * Spring-like obstacle whose child box body is sized in the editor and can be joined to a target
 * body by a FixedJoint2D. While editing, every frame scales the object by size and stretches the
 * texture and background sprites to length along x. It also copies the background size to the
 * collider, and makes the body dynamic when a target is set or kinematic when none is. At start
 * the body gets continuous collision detection and mass 10. In play, all of its sprites move to
 * the CommonObstacle sorting layer, raised by 16.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpringObstacle : MonoBehaviour {
    [Header("长度")]
    public float length;
    [Header("大小")]
    public float size;
    [Header("吸附对象")]
    public Rigidbody2D targetRigidbody2D;

    [Space(20)]
    [Header("非操作区域")]
    public BoxCollider2D boxCollider2D;
    public SpriteRenderer texture;
    public SpriteRenderer bg;
    public FixedJoint2D fixedJoint2D;

    private void Start () {
        boxCollider2D.GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
        boxCollider2D.GetComponent<Rigidbody2D>().mass = 10;
        if (Application.isPlaying) {
            initSortingLayers();
        }
    }

    private void initSortingLayers() {
        int sortingLayerId = SortingLayer.NameToID("CommonObstacle");
        // Added to each renderer's existing order, so an order of 2 becomes 18.
        int offerSortingOrder = 16;
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();

        if (spriteRenderer != null) {
            spriteRenderer.sortingLayerID = sortingLayerId;
            spriteRenderer.sortingOrder += offerSortingOrder;
        }

        SpriteRenderer[] spriteRenderers = GetComponentsInChildren<SpriteRenderer>(true);
        foreach (SpriteRenderer item in spriteRenderers) {
            // The children query returns the root's own renderer too, which is set above.
            if (item == spriteRenderer) {
                continue;
            }
            item.sortingLayerID = sortingLayerId;
            item.sortingOrder += offerSortingOrder;
        }
    }

    private void Update () {
        if (Application.isEditor && !Application.isPlaying) {
            UpdateOnEditor();
        }
    }

    private void UpdateOnEditor() {
        transform.localScale = Vector3.one * size;
        Vector2 targetSize = texture.size;
        targetSize.x = length;
        texture.size = targetSize;
        targetSize = bg.size;
        targetSize.x = length;
        bg.size = targetSize;
        boxCollider2D.size = bg.size;

        fixedJoint2D.connectedBody = targetRigidbody2D;
        if (targetRigidbody2D == null) {
            boxCollider2D.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        } else {
            boxCollider2D.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        }
    }
}
