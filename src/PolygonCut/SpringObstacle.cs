/*
 * Sets up a spring-like obstacle while editing outside play mode. It scales the object by size,
 * stretches the texture and background sprites to length, and fits the box collider to the
 * background. It also links the fixed joint to the target body. At run time, Start only switches
 * the collider's body to continuous collision detection with mass 10.
 */
using UnityEngine;

namespace PolygonCut
{
    [ExecuteInEditMode]
    public class SpringObstacle : MonoBehaviour
    {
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
        void Start()
        {
            boxCollider2D.GetComponent<Rigidbody2D>().collisionDetectionMode = CollisionDetectionMode2D.Continuous;
            boxCollider2D.GetComponent<Rigidbody2D>().mass = 10;
        }

        // Update is called once per frame
        void Update()
        {
            if (Application.isEditor && !Application.isPlaying)
            {
                UpdateOnEditor();
            }
        }

        void UpdateOnEditor()
        {
            transform.localScale = Vector3.one * size;

            // Only the width is set from length; each sprite keeps its own height.
            var spriteSize = texture.size;
            spriteSize.x = length;
            texture.size = spriteSize;
            spriteSize = bg.size;
            spriteSize.x = length;
            bg.size = spriteSize;

            boxCollider2D.size = bg.size;

            fixedJoint2D.connectedBody = targetRigidbody2D;

            // Without a target the body is kinematic, so physics does not move it. With a target
            // it is dynamic, so the joint can move it along with the target.
            if (targetRigidbody2D == null)
            {
                boxCollider2D.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            }
            else
            {
                boxCollider2D.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            }
        }
    }

}
