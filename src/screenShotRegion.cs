/*
 * Checks whether an object entering its 2D trigger carries the Character tag.
 */
using UnityEngine;

public class ScreenShotRegion : MonoBehaviour {
    void Start() {

    }

    void Update() {

    }

    void OnTriggerEnter2D(Collider2D other) {
        if ("Character".Equals(other.gameObject.tag)) {
        }
    }
}
