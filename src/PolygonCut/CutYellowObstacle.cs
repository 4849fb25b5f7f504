/*
 * Turns a yellow obstacle's collider outline into a textured mesh, and keeps its physics in line
 * with the tuning values in Adjustment. On Start it tags the object, takes the SpriteRenderer off
 * its "Texture" child and saves that renderer's texture, colour and sorting values. One frame
 * later it builds a mesh on that child from the collider polygon and gives it a material, either
 * loaded from Resources or made from the saved values. A change to UVScale repeats this. When the
 * shape is not Quad, mass and angular drag are recomputed each editor frame and on every
 * "gamecontroller_player_finish_once_cut" event.
 */
using EasyMessageSystem;
using System.Collections;
using UnityEngine;

namespace PolygonCut
{
    [ExecuteInEditMode]
    public class CutYellowObstacle : Obstacle
    {
        private string matName = "cutYellowObstacle";
        private readonly string resourcePath = "Assets/Resources/";
        /// <summary>
        /// Resources.Load path, relative to a Resources folder, that is joined to matName to find a
        /// shared material.
        /// </summary>
        private readonly string saveMatPath = "PolygonCut/Materials/CutObjectMat/";
        private Rigidbody2D rigidbody2D;
        private Transform child;

        [Header("纹理调整")]
        public Vector2 UVScale;

        /// <summary>
        /// Last UVScale seen by ValueChanged; a difference from it makes the mesh rebuild.
        /// </summary>
        private Vector2 lastScale;
        /// <summary>
        /// Set after the first material assignment, so later mesh rebuilds keep the material they
        /// already have.
        /// </summary>
        private bool hasMaterial;
        /// <summary>
        /// These values are copied from the SpriteRenderer before it is destroyed, and are only
        /// used to build a new material.
        /// </summary>
        private Texture2D texture;
        private Color color;
        private int sortingLayerID;
        private string sortingLayerName;
        private int sortingOrder;

        private void Awake()
        {
            rigidbody2D = GetComponent<Rigidbody2D>();
            // Paired with the unregister in OnDestroy.
            EventManager.instance.register("gamecontroller_player_finish_once_cut", ResetMass);
        }

        /// <summary>
        /// Runs after each cut event, so mass is worked out again from the collider as it now
        /// stands.
        /// </summary>
        private void ResetMass(EventMessage msg)
        {
            if (shape != Shape.Quad)
            {
                setMass();
                setAngularDrag();
            }
        }

        private void Start()
        {
            base.Start();
            gameObject.tag = "YellowObstacle";
            // Taking the current value here stops the first Update from rebuilding the mesh a
            // second time.
            lastScale = UVScale;
            hasMaterial = false;
            SetTexture();
        }

        private void SetTexture()
        {
            // With no "Texture" child, no mesh is built.
            child = transform.FindChildByName("Texture");
            if (child != null)
            {
                SpriteRenderer sr = child.GetComponent<SpriteRenderer>();
                if (sr != null)
                {
                    texture = sr.sprite.texture;
                    color = sr.color;
                    sortingLayerID = sr.sortingLayerID;
                    sortingLayerName = sr.sortingLayerName;
                    sortingOrder = sr.sortingOrder;
                    // A GameObject can hold only one renderer, so the SpriteRenderer must go
                    // before the MeshRenderer can draw. A later call finds no SpriteRenderer and
                    // keeps the values saved the first time.
                    DestroyImmediate(sr);
                }

                StartCoroutine(AddMesh());
            }
        }

        IEnumerator AddMesh()
        {
            // Waits one frame before building the mesh.
            yield return null;
            PolygonGenerator2D.GenerateMesh(child.gameObject, Polygon.CreateFromCollider(gameObject), UVScale);
            MeshRenderer meshRenderer = child.GetComponent<MeshRenderer>();
            if (!hasMaterial)
            {
                Material material = Resources.Load<Material>(saveMatPath + matName);
                if (material == null)
                {
                    meshRenderer.material = new Material(Shader.Find("Sprites/Default"));
                    meshRenderer.material.mainTexture = texture;
                    meshRenderer.material.color = color;
                    meshRenderer.sortingLayerName = sortingLayerName;
                    meshRenderer.sortingLayerID = sortingLayerID;
                    meshRenderer.sortingOrder = sortingOrder;
                    // Saves the sorting order under "SortOrder", which the Resources-material
                    // branch reads back (default 1).
                    CustomPlayerPrefs.SetInt("SortOrder", sortingOrder);
                }
                else
                {
                    meshRenderer.material = material;
                    meshRenderer.sortingOrder = CustomPlayerPrefs.GetInt("SortOrder", 1);
                }

                hasMaterial = true;
            }
        }

        private void Update()
        {
            base.Update();
            // In edit mode, mass and drag are applied again every frame, so edits to Adjustment
            // show at once.
            if (Application.isEditor && !Application.isPlaying)
            {
                config();
            }
            if (ValueChanged())
            {
                SetTexture();
            }
        }

        /// <summary>
        /// Returns true only once per change, because it also updates lastScale.
        /// </summary>
        private bool ValueChanged()
        {
            bool result = false;
            if (lastScale != UVScale)
            {
                result = true;
                lastScale = UVScale;
            }

            return result;
        }

        private void setMass()
        {
            // Turning auto mass on makes the Rigidbody2D take its mass from collider area and
            // density. That value is then scaled and fixed, e.g. auto mass 2 with factor 1.5 gives
            // 3.
            rigidbody2D.useAutoMass = true;
            float mass = rigidbody2D.mass;
            rigidbody2D.useAutoMass = false;
            rigidbody2D.mass = mass * Adjustment.instance.yellowObstacleMass;
        }

        private void setAngularDrag()
        {
            rigidbody2D.angularDrag = Adjustment.instance.yellowAngularDrag;
        }

        /// <summary>
        /// Public form of ResetMass, used for edit-mode updates.
        /// </summary>
        public void config()
        {
            if (shape != Shape.Quad)
            {
                setMass();
                setAngularDrag();
            }
        }

        private void OnDestroy()
        {
            EventManager.instance.unregister("gamecontroller_player_finish_once_cut", ResetMass);
        }

    }
}
