// Stand-in for the Unity engine: 2D physics components as data holders (no solver).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum CollisionDetectionMode2D { Discrete, Continuous }
    public enum ForceMode2D { Force, Impulse }

    public class PhysicsMaterial2D : Object
    {
        public float bounciness;
        public PhysicsMaterial2D() { }
        public PhysicsMaterial2D(string name) { this.name = name; }
    }

    public sealed class Rigidbody2D : Component
    {
        float m = 1;
        public bool useAutoMass, simulated = true;
        public RigidbodyType2D bodyType;
        public float gravityScale = 1, drag, angularDrag = 0.05f, angularVelocity;
        public Vector2 velocity;
        public CollisionDetectionMode2D collisionDetectionMode;
        public PhysicsMaterial2D sharedMaterial;

        // With useAutoMass the mass is the area of the attached colliders times density 1, recomputed on each read.
        public float mass
        {
            get
            {
                if (!useAutoMass) return m;
                float area = 0;
                foreach (Collider2D c in GetComponentsInChildren<Collider2D>(true)) if (c.attachedRigidbody == this) area += c.Area();
                return area;
            }
            set { m = value; }
        }
        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
        public float rotation { get { return transform.eulerAngles.z; } set { transform.rotation = Quaternion.Euler(0, 0, value); } }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType == RigidbodyType2D.Dynamic) velocity += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1);
        }
        /// <summary>
        /// The position is ignored, so no torque comes of it; in Unity a force applied away from
        /// the centre of mass also turns the body.
        /// </summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force) { AddForce(force, mode); }
        /// <summary>
        /// Moves at once here; Unity's MovePosition moves the body during the next physics step.
        /// </summary>
        public void MovePosition(Vector2 position) { this.position = position; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public PhysicsMaterial2D sharedMaterial;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
        internal virtual float Area() { return 0; }
        internal float ScaleArea() { Vector3 s = transform.lossyScale; return Mathf.Abs(s.x * s.y); }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override float Area() { return Mathf.Abs(size.x * size.y) * ScaleArea(); }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Area()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            return Mathf.PI * r * r;
        }
    }

    public sealed class EdgeCollider2D : Collider2D
    {
        Vector2[] pts = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        public Vector2[] points { get { return (Vector2[])pts.Clone(); } set { pts = (Vector2[])value.Clone(); } }
        public int pointCount { get { return pts.Length; } }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        List<Vector2[]> paths = new List<Vector2[]> { new[] { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) } };

        public int pathCount
        {
            get { return paths.Count; }
            set { while (paths.Count > value) paths.RemoveAt(paths.Count - 1); while (paths.Count < value) paths.Add(new Vector2[0]); }
        }
        public Vector2[] GetPath(int index) { return (Vector2[])paths[index].Clone(); }
        public void SetPath(int index, Vector2[] points) { if (index >= paths.Count) pathCount = index + 1; paths[index] = (Vector2[])points.Clone(); }
        public Vector2[] points { get { return paths.Count > 0 ? GetPath(0) : new Vector2[0]; } set { SetPath(0, value); } }

        internal override float Area()
        {
            float sum = 0;
            foreach (Vector2[] p in paths)
            {
                float a = 0;
                for (int i = 0; i < p.Length; i++) { Vector2 u = p[i], v = p[(i + 1) % p.Length]; a += u.x * v.y - v.x * u.y; }
                sum += Mathf.Abs(a) / 2;
            }
            return sum * ScaleArea();
        }
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor, connectedAnchor;
    }

    public sealed class FixedJoint2D : AnchoredJoint2D { }

    public class Collision2D
    {
        public Collider2D collider { get; }
        public Rigidbody2D rigidbody { get; }
        public GameObject gameObject { get; }
        public Transform transform { get { return gameObject.transform; } }

        // Describes a contact with the object other (its collider, rigidbody and transform).
        public Collision2D(GameObject other)
        {
            gameObject = other;
            collider = other.GetComponent<Collider2D>() ?? other.GetComponentInChildren<Collider2D>(true);
            rigidbody = collider != null ? collider.attachedRigidbody : other.GetComponentInParent<Rigidbody2D>();
        }
    }
}
