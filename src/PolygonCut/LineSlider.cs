/*
 * A slider track defined by the points of an EdgeCollider2D. In edit mode, every Update snaps the
 * last point onto the first when the two are close and sets isClosed. It then copies the points
 * into the LineRenderer and rebuilds the joint sprites. In play mode the collider is turned off,
 * and after one frame each registered LineSliderObstacle is corrected and starts moving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PolygonCut
{
    [ExecuteInEditMode]
    public class LineSlider : MonoBehaviour
    {
        [Header("轨道滑块速度")]
        public float speed;

        [Header("闭环（请勿修改，仅供显示参考）")]
        public bool isClosed;

        [Space(20)]
        [Header("非操作区域")]
        public GameObject jointSprite;
        private LineRenderer lineRenderer;

        [HideInInspector]
        public EdgeCollider2D edges;
        [HideInInspector]
        private HashSet<LineSliderObstacle> sliderObstacles = new HashSet<LineSliderObstacle>();

        private void Start()
        {
            lineRenderer = GetComponent<LineRenderer>();
            edges = GetComponent<EdgeCollider2D>();
            if (Application.isEditor && !Application.isPlaying)
            {
                StartOnEditor();
            }

            if (Application.isPlaying)
            {
                StartCoroutine(go());
                // In play the collider only holds the shape, so it takes no part in collisions.
                edges.enabled = false;
            }
        }

        public IEnumerator go()
        {
            yield return 0;
            foreach (var item in sliderObstacles)
            {
                item.correctPosition();
                item.beginMove();
            }
        }

        private void StartOnEditor()
        {
            if (speed <= 0)
            {
                speed = Adjustment.instance.sliderSpeed;
            }
        }

        private void Update()
        {
            if (Application.isEditor && !Application.isPlaying)
            {
                UpdateOnEditor();
            }
        }

        private void UpdateOnEditor()
        {
            fixHeadTail();
            updatePath();
        }

        private void updatePath()
        {
            // Removes the previous joints before recreating them, from the last child down, as
            // each removal shifts the children after it.
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                Transform t = transform.GetChild(i);
                if (t.name.Contains("LineSliderJoint"))
                {
                    DestroyImmediate(t.gameObject);
                }
            }

            // Copies the collider points into the line as Vector3 values with z set to 0.
            lineRenderer.SetVertexCount(edges.points.Length);
            List<Vector3> list = new List<Vector3>();
            for (int i = 0; i < edges.points.Length; i++)
            {
                list.Add(edges.points[i]);
            }
            lineRenderer.SetPositions(list.ToArray());

            // Joints go on the inner points only, so 5 points give joints at points 1 to 3.
            for (int i = 1; i < edges.points.Length - 1; i++)
            {
                GameObject cube = GameObject.Instantiate(
                    jointSprite,
                    transform
                    );
                cube.transform.localPosition = edges.points[i];
                cube.transform.localScale = Vector3.one * 1.75f;
            }

            // A closed track also gets a joint at point 0, where the last point meets it.
            if (isClosed)
            {
                GameObject cube = GameObject.Instantiate(
                    jointSprite,
                    transform
                    );
                cube.transform.localPosition = edges.points[0];
                cube.transform.localScale = Vector3.one * 1.75f;
            }
        }

        private void fixHeadTail()
        {
            // Needs at least 4 points. If the ends are under 5 units apart, e.g. (0,0) and (3,0),
            // the last point becomes (0,0) and the track is closed. The changed array is written
            // back through the property so that the collider takes it.
            if (edges.pointCount > 3)
            {
                if (Vector2.Distance(edges.points[0], edges.points[edges.pointCount - 1]) < 5f)
                {
                    Vector2[] edges2d = edges.points;
                    edges2d[edges.pointCount - 1] = edges2d[0];
                    edges.points = edges2d;
                    isClosed = true;
                }
                else isClosed = false;
            }
            else isClosed = false;
        }

        /// <summary>
        /// An obstacle is registered once; go starts it.
        /// </summary>
        public void addSliderObstacle(LineSliderObstacle lso)
        {
            if (!sliderObstacles.Contains(lso))
            {
                sliderObstacles.Add(lso);
            }
        }
    }
}
