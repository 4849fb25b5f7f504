using System;
using System.Collections;
using UnityEngine;

public static class CoroutineHelper {
    /// <summary>
    /// Run with StartCoroutine: waits delay seconds of scaled time, then runs the action.
    /// </summary>
    public static IEnumerator StartCoroutineDelay(float delay, Action action) {
        yield return new WaitForSeconds(delay);
        action();
    }
}
