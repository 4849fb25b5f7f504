/*
 * Holds a transfer flag that clears itself two seconds of scaled time after being set. While the
 * flag is unset, the timer stays at zero.
 */
using UnityEngine;

public class TransferObject : MonoBehaviour {
    public bool IsTransfering;
    float timer = 0;

    void Update() {
        if (!IsTransfering) {
            timer = 0;
        }
        if (IsTransfering) {
            timer += Time.deltaTime;
            if (timer >= 2) {
                this.IsTransfering = false;
                timer = 0;
            }
        }
    }
}
