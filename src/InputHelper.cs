using System;
using UnityEngine;

/// <summary>
/// Turns the mouse (in the editor) and the first touch (on a device, where the mouse only follows
/// the finger) into down, move and up calls with world positions. Call mouseInput and touchInput
/// once a frame.
/// </summary>
public class InputHelper {
    public Action<Vector3> onTouchDown;
    public Action<Vector3> onTouchMove;
    public Action<Vector3> onTouchUp;

    public void mouseInput() {
        if (!Application.isEditor) {
            return;
        }
        if (Input.GetMouseButtonDown(0)) {
            invoke(onTouchDown, toWorld(Input.mousePosition));
        } else if (Input.GetMouseButton(0)) {
            // Fires every frame the button is held after the down frame.
            invoke(onTouchMove, toWorld(Input.mousePosition));
        }
        if (Input.GetMouseButtonUp(0)) {
            invoke(onTouchUp, toWorld(Input.mousePosition));
        }
    }

    public void touchInput() {
        if (Input.touchCount == 0) {
            return;
        }
        Touch touch = Input.GetTouch(0);
        switch (touch.phase) {
            case TouchPhase.Began:
                invoke(onTouchDown, toWorld(touch.position));
                break;
            case TouchPhase.Moved:
                invoke(onTouchMove, toWorld(touch.position));
                break;
            case TouchPhase.Ended:
            case TouchPhase.Canceled:
                invoke(onTouchUp, toWorld(touch.position));
                break;
        }
    }

    private void invoke(Action<Vector3> action, Vector3 position) {
        if (action != null) {
            action(position);
        }
    }

    private Vector3 toWorld(Vector3 screenPosition) {
        Vector3 position = Camera.main.ScreenToWorldPoint(screenPosition);
        position.z = 0;
        return position;
    }
}
