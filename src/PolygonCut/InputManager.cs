/*
 * Static helpers that read the mouse in the editor and the first touch on a device, converting
 * positions to world space through the main camera.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace PolygonCut
{
    public class InputManager
    {
        /// <summary>
        /// On a device the button index is ignored and only touch 0 entering the Began phase counts
        /// as a press.
        /// </summary>
        public static bool GetTouchDown(int i)
        {
            if (Application.isEditor)
                return Input.GetMouseButtonDown(i);

            return Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began;
        }

        public static bool GetTouch(int i)
        {
            if (Application.isEditor)
                return Input.GetMouseButton(i);
            {
                return Input.touchCount > 0;
            }
        }

        /// <summary>
        /// On a device this returns the origin when no touch is active.
        /// </summary>
        public static Vector2 GetPosition()
        {
            if (Application.isEditor)
                return Camera.main.ScreenToWorldPoint(Input.mousePosition);

            if (Input.touchCount > 0)
                return Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);

            return Vector2.zero;
        }


        public static bool IsPointerOverUI()
        {
            if (Application.isEditor)
                return EventSystem.current.IsPointerOverGameObject();

            return EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
        }
    }

}
