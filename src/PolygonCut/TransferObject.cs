/*
 * Acts as a timed flag. Once IsTransfering is set true, it clears itself after two seconds of
 * scaled game time, and clearing it early resets the timer.
 */
using UnityEngine;

namespace PolygonCut
{
    public class TransferObject : MonoBehaviour
    {
        public bool IsTransfering;
        private float timer = 0;
        
        private void Update()
        {
            if (!IsTransfering)
                this.timer = 0;

            if (IsTransfering)
            {
                this.timer += Time.deltaTime;
                if (this.timer >= 2f)
                {
                    IsTransfering = false;
                    this.timer = 0;
                }
            }
        }
    }
}
