// Stand-in for the Unity engine: UnityEngine.UI, UnityEngine.EventSystems and UnityEngine.Events (data holders, clicks by the host).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke() { foreach (UnityAction a in calls.ToArray()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in calls.ToArray()) a(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public GameObject pointerPress;
        public Vector2 position;
        public int pointerId = -1;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> enabledOnes = new List<EventSystem>();
        static EventSystem hidden;
        GameObject selected;

        // The last enabled EventSystem of the scene, else a hidden one owned by the host.
        public static EventSystem current
        {
            // Unity gives null when no EventSystem is enabled.
            get { return enabledOnes.Count > 0 ? enabledOnes[enabledOnes.Count - 1] : hidden ?? (hidden = new EventSystem()); }
        }
        internal static void Clear() { enabledOnes.Clear(); hidden = null; }

        void OnEnable() { enabledOnes.Remove(this); enabledOnes.Add(this); }
        void OnDisable() { enabledOnes.Remove(this); }

        public GameObject currentSelectedGameObject { get { return selected; } }
        public void SetSelectedGameObject(GameObject selected) { this.selected = selected; }
        public bool IsPointerOverGameObject() { return Host.PointerOverUI; }
        /// <summary>
        /// The pointer id is ignored; Unity answers for that one pointer.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) { return Host.PointerOverUI; }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        float fill = 1;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
        public void SetNativeSize() { if (sprite != null && sprite.rect.width > 0) rectTransform.sizeDelta = sprite.rect.size; }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public struct SpriteState
    {
        public Sprite pressedSprite, disabledSprite;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public SpriteState spriteState;
        public Graphic targetGraphic;
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
        public virtual bool IsInteractable() { return interactable; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        /// <summary>
        /// Any pointer button counts here; Unity's Button reacts only to the left one.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) onClick.Invoke(); }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        float max = 1, val;
        public SliderEvent onValueChanged = new SliderEvent();

        public float maxValue { get { return max; } set { max = value; Set(val); } }
        public float value { get { return val; } set { Set(value); } }

        void Set(float v)
        {
            // The lower bound is always 0; Unity's Slider has a settable minValue.
            v = Mathf.Clamp(v, 0, max);
            if (v == val) return;
            val = v;
            onValueChanged.Invoke(v);
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
    }
}
