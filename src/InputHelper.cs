using System;
using UnityEngine;

/// <summary>
/// Turns the mouse and the first touch into down, move and up calls with world positions. Call
/// mouseInput and touchInput once a frame.
/// </summary>
public class InputHelper {
    public Action<Vector3> onTouchDown;
    public Action<Vector3> onTouchMove;
    public Action<Vector3> onTouchUp;

    public void mouseInput() {
        if (Input.GetMouseButtonDown(0)) {
            onTouchDown?.Invoke(toWorld(Input.mousePosition));
        } else if (Input.GetMouseButton(0)) {
            // Fires every frame the button is held after the down frame.
            onTouchMove?.Invoke(toWorld(Input.mousePosition));
        }
        if (Input.GetMouseButtonUp(0)) {
            onTouchUp?.Invoke(toWorld(Input.mousePosition));
        }
    }

    public void touchInput() {
        if (Input.touchCount == 0) {
            return;
        }
        Touch touch = Input.GetTouch(0);
        switch (touch.phase) {
            case TouchPhase.Began:
                onTouchDown?.Invoke(toWorld(touch.position));
                break;
            case TouchPhase.Moved:
                onTouchMove?.Invoke(toWorld(touch.position));
                break;
            case TouchPhase.Ended:
            case TouchPhase.Canceled:
                onTouchUp?.Invoke(toWorld(touch.position));
                break;
        }
    }

    private Vector3 toWorld(Vector3 screenPosition) {
        Vector3 position = Camera.main.ScreenToWorldPoint(screenPosition);
        position.z = 0;
        return position;
    }
}
