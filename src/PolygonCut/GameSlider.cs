/*
 * Builds a slider track from a dashed sprite and draws it as a chain of markers at run time. In
 * edit mode, every Update rebuilds allPoints with one world point per dash, using the centre of
 * each outline path the sprite produces. In play mode, go waits a frame, shifts the points by the
 * current level's position when there is one, and starts each registered SliderObstacle.
 * initSlider then hides the sprite and walks from dash to dash through DashedPathHelper, in one
 * direction and then the other. It drops a marker every divDis units and stops at a track end or
 * when the walk closes a loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PolygonCut
{
    [ExecuteInEditMode]
    public class GameSlider : MonoBehaviour
    {
        [Header("轨道虚线图片")]
        public Sprite pathSprite;
        [Header("轨道滑块速度")]
        public float speed;

        [Space(20)]
        [Header("非操作区域")]
        public List<Vector2> allPoints = new List<Vector2>();

        private SpriteRenderer pathSpriteRenderer;
        /// <summary>
        /// Spacing between markers along the track, in world units.
        /// </summary>
        public const float divDis = 0.15f;

        /// <summary>
        /// Position of the last marker placed; generateNextPathPoint steps on from it.
        /// </summary>
        private Vector2 prePathPointPosition;
        /// <summary>
        /// Odd counts give full-size markers and even counts give smaller ones.
        /// </summary>
        private int pathPointCounter;

        /// <summary>
        /// The walk's current dash point. generateNextPathPoint measures distance from here.
        /// </summary>
        private Vector2 initSliderPoint;

        private DashedPathHelper.MoveDir moveDir;

        /// <summary>
        /// Sliders that registered themselves; go starts each of them once.
        /// </summary>
        private HashSet<SliderObstacle> sliderObstacles = new HashSet<SliderObstacle>();

        private void Start()
        {
            if (Application.isEditor && !Application.isPlaying)
            {
                StartOnEditor();
            }

            if (Application.isPlaying)
            {
                StartCoroutine(go());
            }
        }

        public IEnumerator go()
        {
            // Waits one frame before shifting points or moving sliders.
            yield return 0;

            // The line game's scene has no slicing GameController; its tracks stay as placed.
            if (GameController.Instance != null && GameController.Instance.currentLevel != null)
            {
                // Moves each point by the level's position, so the track goes with the level.
                for (int i = 0; i < allPoints.Count; i++)
                {
                    allPoints[i] = allPoints[i] + (Vector2)GameController.Instance.currentLevel.transform.position;
                }
            }

            foreach (var item in sliderObstacles)
            {
                // Each slider is corrected and starts moving before any marker is drawn.
                item.correctPosition();
                item.beginMove();
            }

            initSlider();
        }

        public void generatePathPoint(Vector2 position, bool isBig)
        {
            var parent = GameObject.Find("PathPointContainer");
            // All markers share one container, which is created on first use.
            if (parent == null) parent = new GameObject("PathPointContainer");

            GameObject go = Instantiate(
                FixSprite.instance.SliderPathPoint,
                parent.transform
                );
            go.transform.position = position;
            // Small markers are two thirds of the prefab's scale.
            if (!isBig) go.transform.localScale = go.transform.localScale / 3 * 2;
        }

        /// <summary>
        /// Adds the distance from the current dash to nextPoint to the leftover length, then places
        /// a marker every divDis along the direction from the last marker. It returns what is left.
        /// Example: leftover 0.1 plus distance 0.3 gives 0.4, so markers go down at 0.4→0.25→0.1
        /// and 0.1 is returned.
        /// </summary>
        private float generateNextPathPoint(Vector2 nextPoint, float length)
        {
            var dir = (nextPoint - prePathPointPosition).normalized;
            length += Vector2.Distance(initSliderPoint, nextPoint);
            while (length >= divDis)
            {
                prePathPointPosition += dir * divDis;
                // Pre-increment: after the first marker the counter is 1, so the next marker is 2
                // (small) and the one after is 3 (big).
                generatePathPoint(prePathPointPosition, (++pathPointCounter) % 2 == 1);
                length -= divDis;
            }

            return length;
        }

        /// <summary>
        /// Places a blue marker at a third of the prefab's scale, drawn with sorting order 999 and
        /// not put in the container.
        /// </summary>
        public void generateDashedPoint(Vector2 position)
        {
            GameObject go = Instantiate(
                FixSprite.instance.SliderPathPoint               
                );
            go.transform.position = position;
            go.transform.localScale = go.transform.localScale / 3;
            go.GetComponent<SpriteRenderer>().color = Color.blue;
            go.GetComponent<SpriteRenderer>().sortingOrder = 999;
        }

        private void initSlider()
        {
            // Hides the dashed sprite so that only the markers show.
            GetComponent<SpriteRenderer>().enabled = false;

            bool over = false;
            float length;
            Vector2[] pos;
            Vector2 forwardP = Vector2.zero;
            // Dash points already visited, used to find a closed loop.
            HashSet<Vector3> hash = new HashSet<Vector3>();
            moveDir = DashedPathHelper.MoveDir.LeftTop;

            initSliderPoint = allPoints[0];
            pos = DashedPathHelper.getOptionalPositions(allPoints.ToArray(), initSliderPoint);
            // When isOnEdge holds for the first point and its two candidates, the walk starts from
            // the first candidate instead.
            if (DashedPathHelper.isOnEdge(initSliderPoint, pos[0], pos[1]))
            {
                forwardP = pos[0];
            }
            else
            {
                forwardP = allPoints[0];
            }

            // forwardP is kept so the second pass starts from the same place.
            initSliderPoint = forwardP;

            prePathPointPosition = initSliderPoint;
            generatePathPoint(initSliderPoint, true);
            hash.Add(initSliderPoint);

            pathPointCounter = 1;
            length = 0;
            Vector2 initNextPoint = Vector2.zero;
            Vector2 lastPoint = Vector2.zero;
            pos = DashedPathHelper.getOptionalPositions(allPoints.ToArray(), initSliderPoint);
            // DashedPathHelper picks the first step using the LeftTop direction.
            Vector2 nextPoint = DashedPathHelper.decidePosition(
                initSliderPoint,
                moveDir,
                pos[0],
                pos[1]
                );
            // The candidate not chosen is saved as the first step of the second pass.
            if(Vector2.Distance(pos[0],nextPoint) < 0.001f)
            {
                initNextPoint = pos[1];
            }
            else
            {
                initNextPoint = pos[0];
            }

            length = generateNextPathPoint(nextPoint, length);
            lastPoint = initSliderPoint;
            initSliderPoint = nextPoint;
            hash.Add(initSliderPoint);
            pos = DashedPathHelper.getOptionalPositions(allPoints.ToArray(), initSliderPoint);

            // Each step goes to the neighbour that is not lastPoint, until isOnEdge reports an
            // end.
            while (!DashedPathHelper.isOnEdge(initSliderPoint, pos[0], pos[1]))
            {
                if (Vector2.Distance(pos[0], lastPoint) < 0.001f)
                {
                    nextPoint = pos[1];
                }
                else
                {
                    nextPoint = pos[0];
                }

                lastPoint = initSliderPoint;

                // Reaching a visited point means a closed loop: its last dash closes it.
                if (hash.Contains(nextPoint))
                {
                    length = generateNextPathPoint(nextPoint, length);
                    over = true;
                    break;
                }

                length = generateNextPathPoint(nextPoint, length);

                initSliderPoint = nextPoint;
                hash.Add(initSliderPoint);
                pos = DashedPathHelper.getOptionalPositions(allPoints.ToArray(), initSliderPoint);
            }

            // A closed loop has already covered the whole track, so the second pass is skipped.
            if (over) return;

            // The second pass walks from the start in the other direction, with the counter and
            // leftover length reset.
            initSliderPoint = forwardP;
            prePathPointPosition = initSliderPoint;

            pathPointCounter = 1;
            length = 0;
            nextPoint = initNextPoint;

            length = generateNextPathPoint(nextPoint, length);
            lastPoint = initSliderPoint;
            initSliderPoint = nextPoint;
            hash.Add(initSliderPoint);
            pos = DashedPathHelper.getOptionalPositions(allPoints.ToArray(), initSliderPoint);

            // Same walk as the first loop, but without the visited-point check.
            while (!DashedPathHelper.isOnEdge(initSliderPoint, pos[0], pos[1]))
            {
                if (Vector2.Distance(pos[0], lastPoint) < 0.001f)
                {
                    nextPoint = pos[1];
                }
                else
                {
                    nextPoint = pos[0];
                }

                lastPoint = initSliderPoint;

                length = generateNextPathPoint(nextPoint, length);
                initSliderPoint = nextPoint;
                pos = DashedPathHelper.getOptionalPositions(allPoints.ToArray(), initSliderPoint);
            }
        }

        private void StartOnEditor()
        {
            // A speed of zero or less is replaced by the default from Adjustment.
            if (speed <= 0)
            {
                speed = Adjustment.instance.sliderSpeed;
            }
            pathSpriteRenderer = GetComponent<SpriteRenderer>();
            if (pathSpriteRenderer == null)
            {
                pathSpriteRenderer = gameObject.AddComponent<SpriteRenderer>();
            }
        }

        private void Update()
        {
            if (Application.isEditor && !Application.isPlaying)
            {
                UpdateOnEditor();
            }
        }

        /// <summary>
        /// The point list is rebuilt from scratch each editor frame, and cleared when there is no
        /// sprite.
        /// </summary>
        private void UpdateOnEditor()
        {
            if (pathSpriteRenderer.sprite != pathSprite)
            {
                pathSpriteRenderer.sprite = pathSprite;
            }

            if (pathSprite != null)
            {
                deleteData();
                initPoints();
            }
            else
            {
                deleteData();
            }
        }

        private void initPoints()
        {
            Vector2[] points = getDashedPositionFromSprite(pathSpriteRenderer);
            allPoints.AddRange(points);
        }

        private void deleteData()
        {
            allPoints.Clear();
        }

        public static Vector2[] getDashedPositionFromSprite(SpriteRenderer sr)
        {
            // A newly added PolygonCollider2D makes its paths from the sprite's shape, one path
            // per separate piece, so each dash gives one path.
            PolygonCollider2D PC = sr.gameObject.AddComponent<PolygonCollider2D>();
            Vector2[] result = new Vector2[PC.pathCount];

            for (int j = 0; j < PC.pathCount; j++)
            {
                // The path's centre is worked out in local space, then moved to world space.
                Vector2 divPoint = pathCenterPoint(PC.GetPath(j));

                divPoint = PC.transform.TransformPoint(divPoint);
                result[j] = divPoint;
            }
            // The temporary collider is removed at once, so it never stays on the object.
            DestroyImmediate(PC);
            return result;
        }

        /// <summary>
        /// Averages the vertices: (0,0), (2,0), (2,2), (0,2) give (1,1). An empty array gives NaN,
        /// since 0/0 in floats is NaN.
        /// </summary>
        public static Vector2 pathCenterPoint(Vector2[] pathPoints)
        {
            float x = 0, y = 0;
            foreach (var point in pathPoints)
            {
                x += point.x;
                y += point.y;
            }

            Vector2 result = Vector2.zero;
            result.x = x / pathPoints.Length;
            result.y = y / pathPoints.Length;
            return result;
        }

        /// <summary>
        /// An obstacle that is already registered is not added again.
        /// </summary>
        public void addSliderObstacle(SliderObstacle so)
        {
            if (!sliderObstacles.Contains(so))
            {
                sliderObstacles.Add(so);
            }
        }

        public void delSliderObstacle(SliderObstacle so)
        {
            if (sliderObstacles.Contains(so))
            {
                sliderObstacles.Remove(so);
            }
        }
    }
}
