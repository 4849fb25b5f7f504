/*
 * When a move finishes, starts the coroutine moveToEnd returns for the next shared tutorial
 * animation index.
 */
using UnityEngine;

public class PenController : MonoBehaviour {
    public MoveToEnd moveToEnd;

    void Start() {

    }

    void Update() {

    }

    public void OnMoveToEnd() {
        Debug.Log("moveto finish from pen!");
        StartCoroutine(moveToEnd.Invoke(++TutorialSetting.currentAniIndex));
    }
}
