// Stand-in for the Unity engine's UI (not Unity's code): the components the scripts use, with no
// drawing. A button under a non-interactable CanvasGroup can't be pressed.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
    }

    // Orthographic, looking at its own position.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5, nearClipPlane = 0.3f;

        /// <summary>
        /// This returns any camera found, with no check of the MainCamera tag, unlike Unity, which
        /// returns the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }

        public Vector3 ViewportToWorldPoint(Vector3 p)
        {
            float h = orthographicSize, w = h * Screen.width / Screen.height;
            var c = transform.position;
            return new Vector3(c.x + (p.x * 2 - 1) * w, c.y + (p.y * 2 - 1) * h, c.z + p.z);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        protected List<Delegate> calls = new List<Delegate>();

        // A copied object gets its own listeners, starting with the ones set in its scene.
        internal UnityEventBase Copy()
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.calls = new List<Delegate>(calls);
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { calls.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
                call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
                call(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool maskable = true, raycastTarget = true;

        // The sprite's pixel size; nothing for no sprite.
        public void SetNativeSize()
        {
            // This sizes from the whole texture, unlike Unity, which uses the sprite's rect and
            // pixels per unit.
            if (sprite != null && transform is RectTransform rt)
                rt.sizeDelta = new Vector2(sprite.texture.width, sprite.texture.height);
        }
    }

    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        public bool IsInteractable()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group != null && !group.interactable)
                    return false;
            }
            return interactable;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }

        public SliderEvent onValueChanged = new SliderEvent();
        float value;

        // A change calls onValueChanged.
        public float normalizedValue
        {
            get { return value; }
            set
            {
                float v = Math.Clamp(value, 0f, 1f);
                if (v == this.value)
                    return;
                this.value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    // The content's children stand one under another, each as high as its LayoutElement asks, as
    // the layout group on the content does in the game's scene.
    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        float position = 1;
        float pointerY;

        float range { get { return Math.Max(0, content.sizeDelta.y - ((RectTransform)transform).sizeDelta.y); } }

        // 1 shows the top of the content, 0 its bottom.
        public float verticalNormalizedPosition
        {
            get { return position; }
            set
            {
                position = Math.Clamp(value, 0f, 1f);
                Layout();
            }
        }

        void Update() { Layout(); }

        void Layout()
        {
            float y = 0;
            foreach (Transform child in content)
                if (child.gameObject.activeSelf && child is RectTransform rt)
                {
                    var le = rt.GetComponent<LayoutElement>();
                    if (le != null)
                        rt.sizeDelta = new Vector2(le.preferredWidth, le.preferredHeight);
                    rt.localPosition = new Vector3(0, -y - rt.sizeDelta.y / 2, 0);
                    y += rt.sizeDelta.y;
                }
            content.sizeDelta = new Vector2(content.sizeDelta.x, y);
            content.localPosition = new Vector3(0, ((RectTransform)transform).sizeDelta.y / 2 + (1 - position) * range, 0);
        }

        public void OnBeginDrag(PointerEventData eventData) { pointerY = eventData.position.y; }

        public void OnDrag(PointerEventData eventData)
        {
            if (range > 0)
                verticalNormalizedPosition -= (eventData.position.y - pointerY) / range;
            pointerY = eventData.position.y;
        }

        /// <summary>
        /// A drag ends with no inertia or elastic return, unlike Unity's ScrollRect, which by
        /// default keeps moving after release.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData) { }
    }

    public class LayoutElement : MonoBehaviour
    {
        public float preferredWidth, preferredHeight;
        public bool ignoreLayout;
    }

    /// <summary>
    /// This never resizes anything in the stub, unlike Unity's fitter, which sets the
    /// RectTransform's size from aspectRatio and the mode.
    /// </summary>
    public class AspectRatioFitter : MonoBehaviour
    {
        public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent }

        public float aspectRatio = 1;
        public AspectMode aspectMode;
    }
}
