/*
 * An obstacle that tags itself YellowObstacle at Start. While editing outside play mode, it tunes
 * shapes other than circles from Adjustment settings, scaling their mass and setting their angular
 * drag.
 */
using UnityEngine;

namespace PolygonCut
{
    [ExecuteInEditMode]
    public class YellowObstacle : Obstacle
    {
        Rigidbody2D rigidbody2D;
        
        void Awake()
        {
            rigidbody2D = GetComponent<Rigidbody2D>();

        }

        new void Start()
        {
            base.Start();
            gameObject.tag = "YellowObstacle";
        }
        
        new void Update()
        {
            base.Update();


            if (Application.isEditor && !Application.isPlaying)
            {
                config();
            }
        }

        /// <summary>
        /// The mass is taken from auto mass, which Unity derives from collider area and density,
        /// then multiplied by yellowObstacleMass and kept fixed. For example, auto mass 2 and
        /// factor 1.5 give 3. Starting from auto mass on every call keeps repeated editor frames
        /// from compounding.
        /// </summary>
        void setMass()
        {
            rigidbody2D.useAutoMass = true;
            var mass = rigidbody2D.mass;
            rigidbody2D.useAutoMass = false;
            rigidbody2D.mass = mass * Adjustment.instance.yellowObstacleMass;
        }

        void setAngularDrag()
        {
            rigidbody2D.angularDrag = Adjustment.instance.yellowAngularDrag;
        }

        public void config()
        {
            if (shape != Shape.Circle)
            {
                setMass();
                setAngularDrag();
            }
        }
    }

}
