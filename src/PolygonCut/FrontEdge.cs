/*
 * Trigger on one edge of a gateway; its parent must carry a GatewayObstacle. A Character that
 * enters without a transfer already under way is marked as transferring in its TransferObject,
 * which is added if missing, and is then handed to the parent. A Line or YellowObstacle that
 * enters is passed to the parent, which destroys it. Leaving clears the flag, so the character can
 * be sent through again.
 */
using UnityEngine;

namespace PolygonCut {
    public class FrontEdge : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D collision)
        {
            // check if it was ball or cube
            if (collision.tag == "Character")
            {

                // The flag is set before the parent is called, so contacts during the transfer do
                // not start a second one.
                if (collision.gameObject.GetComponent<TransferObject>() == null)
                {
                    collision.gameObject.AddComponent<TransferObject>().IsTransfering = true;
                    transform.parent.GetComponent<GatewayObstacle>().FrontEdgeDetectBall(collision.gameObject);
                }
                else if (!collision.gameObject.GetComponent<TransferObject>().IsTransfering)
                {
                    collision.gameObject.GetComponent<TransferObject>().IsTransfering = true;
                    transform.parent.GetComponent<GatewayObstacle>().FrontEdgeDetectBall(collision.gameObject);
                }
            }
            else if (collision.tag == "Line" || collision.tag == "YellowObstacle")
            {
                transform.parent.GetComponent<GatewayObstacle>().FrontEdgeDectectObject(collision.gameObject);
            }
        }

        /// <summary>
        /// Catches a character that is still inside after its flag was cleared. It reads the
        /// TransferObject without adding one.
        /// </summary>
        private void OnTriggerStay2D(Collider2D other)
        {
            if (other.tag == "Character" && !other.gameObject.GetComponent<TransferObject>().IsTransfering)
            {
                transform.parent.GetComponent<GatewayObstacle>().FrontEdgeDetectBall(other.gameObject);
                other.gameObject.GetComponent<TransferObject>().IsTransfering = true;
            }
        }

        private void OnTriggerExit2D(Collider2D collision)
        {
            if (collision.tag == "Character")
            {
                // On exit the component is added if missing, so the character always leaves with
                // the flag false.
                if (collision.gameObject.GetComponent<TransferObject>() == null)
                {
                    (collision.gameObject.AddComponent<TransferObject>()).IsTransfering = false;

                }
                else
                {
                    collision.gameObject.GetComponent<TransferObject>().IsTransfering = false;
                }

            }
        }

    }
}
