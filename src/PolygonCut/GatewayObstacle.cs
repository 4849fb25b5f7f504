/*
 * The end of a gateway. FrontEdge children report objects to it: characters are passed to the
 * GateWay on its parent, with this end as the source, and other objects are destroyed while the
 * "gush" animation plays. Start takes the last child as the gush object.
 */
using UnityEngine;

namespace PolygonCut
{
    [ExecuteInEditMode]
    public class GatewayObstacle : MonoBehaviour
    {
        public Transform spawnPoint;
        private EdgeCollider2D frontEdge;
        public GameObject gush;

        // Use this for initialization
        void Start()
        {
            // The gush object must be the last child.
            gush = transform.GetChild(transform.childCount - 1).gameObject;
        }

        // Update is called once per frame
        void Update()
        {
            
        }

        public void FrontEdgeDetectBall(GameObject character)
        {
            transform.parent.GetComponent<GateWay>().TransformCharacter(character, this);
        }

        public void FrontEdgeDectectObject(GameObject GO)
        {
            GameObject.Destroy(GO);
            PlayGetInAni();
        }

        public void PlayGetInAni()
        {
            if (!gush.activeSelf)
            {
                gush.SetActive(true);
            }
            // Rebind resets the Animator, so the clip starts over even if it is already playing.
            gush.GetComponent<Animator>().Rebind();
            gush.GetComponent<Animator>().Play("Ai_Delivery_Gush_blue");
        }

        public void PlayGetOutAni()
        {
            if (!gush.activeSelf)
            {
                gush.SetActive(true);
            }
            gush.GetComponent<Animator>().Rebind();
            // Same steps as PlayGetInAni, with the exit clip.
            gush.GetComponent<Animator>().Play("Ai_Delivery_Gush2_blue 1");
        }
    }
}
