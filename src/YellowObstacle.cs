/*
 * Obstacle tagged YellowObstacle. In the editor, each frame config rescales the body's computed
 * mass by a tuning factor and sets its angular drag, except for Image-shaped obstacles. In play
 * its sprite and mesh renderers move to the CommonObstacle sorting layer with their order
 * unchanged.
 */
using UnityEngine;

[ExecuteInEditMode]
public class YellowObstacle : Obstacle {
    private Rigidbody2D rigidbody2D;

    void Awake() {
        rigidbody2D = GetComponent<Rigidbody2D>();
    }

    void Start() {
        base.Start();

        gameObject.tag = "YellowObstacle";

        if (Application.isPlaying) {
            initSortingLayers();
        }
    }

    private void initSortingLayers() {
        int sortingLayerId = SortingLayer.NameToID("CommonObstacle");
        int offerSortingOrder = 0;
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();

        if (spriteRenderer != null) {
            spriteRenderer.sortingLayerID = sortingLayerId;
            spriteRenderer.sortingOrder += offerSortingOrder;
        }

        MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
        if (meshRenderer != null) {
            meshRenderer.sortingLayerID = sortingLayerId;
            meshRenderer.sortingOrder += offerSortingOrder;
        }
    }

    new void Update() {
        base.Update();
        if (Application.isEditor && !Application.isPlaying) {
            config();
        }
    }

    /// <summary>
    /// Turning auto mass on recomputes the base mass before it is read, so repeated calls don't
    /// compound. A base of 2 with a factor of 3 gives 6.
    /// </summary>
    private void setMass() {
        rigidbody2D.useAutoMass = true;
        float mass = rigidbody2D.mass;
        rigidbody2D.useAutoMass = false;
        rigidbody2D.mass = mass * Adjustment.instance.yellowObstacleMass;
    }

    private void setAngularDrag() {
        rigidbody2D.angularDrag = Adjustment.instance.yellowAngularDrag;
    }

    public void config() {
        if (shape != Shape.Image) {
            setMass();
            setAngularDrag();
        }
    }
}
