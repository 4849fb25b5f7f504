// Stand-in for the iTween tweening asset: Hash and a linear MoveTo only.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Moves a GameObject linearly to a target over a set time, then removes itself and sends the
/// completion message; unlike iTween, whose default ease is not linear, it never eases.
/// </summary>
public class iTween : MonoBehaviour
{
    public enum EaseType { linear }

    public enum LoopType { none, loop, pingPong }

    private Vector3 from, to;
    private float time, elapsed;
    private bool ignoreTimeScale;
    private string onComplete;
    private GameObject onCompleteTarget;

    /// <summary>Key/value pairs; keys are case-insensitive.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    /// <summary>Moves target to "position" (a Transform or Vector3) over "time" seconds, replacing a running move.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween old = target.GetComponent<iTween>();
        if (old != null)
        {
            old.enabled = false;
            Destroy(old);
        }
        iTween tween = target.AddComponent<iTween>();
        object position = args["position"];
        tween.from = target.transform.position;
        tween.to = position is Transform ? ((Transform)position).position : (Vector3)position;
        tween.time = Convert.ToSingle(args["time"]);
        tween.ignoreTimeScale = true.Equals(args["ignoretimescale"]);
        tween.onComplete = args["oncomplete"] as string;
        tween.onCompleteTarget = args["oncompletetarget"] as GameObject ?? target;
    }

    void Update()
    {
        elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float t = time > 0 ? Math.Min(elapsed / time, 1) : 1;
        transform.position = Vector3.Lerp(from, to, t);
        if (t < 1)
        {
            return;
        }
        enabled = false;
        Destroy(this);
        if (onComplete != null)
        {
            onCompleteTarget.SendMessage(onComplete);
        }
    }
}
