using UnityEngine;

namespace PolygonCut
{
    /// <summary>
    /// Runs in edit mode so the base Obstacle Start and Update run in the editor.
    /// </summary>
    [ExecuteInEditMode]
    public class GreenObstacle : Obstacle
    {

        // Use this for initialization
        public void Start()
        {
            base.Start();
        }

        // Update is called once per frame
        void Update()
        {
            base.Update();
        }


    }
}
