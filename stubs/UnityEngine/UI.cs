// Stand-in for the Unity engine (no Unity here): UnityEvent, the UI components (they hold values; nothing is drawn) and EventSystems.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        protected readonly List<Delegate> listeners = new List<Delegate>();

        // Instantiate copies listeners like persistent calls: a target inside the copied hierarchy is remapped.
        internal UnityEventBase CloneWith(Dictionary<object, object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate d in listeners)
            {
                object target;
                if (d.Target != null && map.TryGetValue(d.Target, out target))
                    copy.listeners.Add(Delegate.CreateDelegate(d.GetType(), target, d.Method));
                else copy.listeners.Add(d);
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (Delegate d in listeners.ToArray()) ((UnityAction)d)(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        static EventSystem instance;

        /// <summary>Created on demand.</summary>
        public static EventSystem current
        {
            get
            {
                // Unity's EventSystem.current is null when no EventSystem exists; this stub
                // instead builds one on a new GameObject the first time it is read.
                if (instance == null)
                {
                    GameObject go = new GameObject("EventSystem");
                    go.dontDestroy = true;
                    instance = go.AddComponent<EventSystem>();
                }
                return instance;
            }
            set { instance = value; }
        }

        /// <summary>Nothing is drawn, so nothing is ever hit.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { }
    }

    public class PointerEventData
    {
        public Vector2 position { get; set; }
        /// <summary>
        /// The event system argument is ignored, unlike Unity, whose PointerEventData keeps the
        /// event system it was made with.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult { }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class CanvasRenderer : Component
    {
        /// <summary>
        /// Does nothing here, unlike Unity's CanvasRenderer, which stores the alpha so GetAlpha
        /// returns it; any alpha passed through CrossFadeAlpha is lost.
        /// </summary>
        public void SetAlpha(float alpha) { }
    }

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public CanvasRenderer canvasRenderer
        {
            get { return GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); }
        }

        /// <summary>No fading: the renderer's alpha is set at once.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { canvasRenderer.SetAlpha(alpha); }
    }

    public class Text : Graphic
    {
        static readonly Font arial = new Font("Arial");

        public string text = "";
        public Font font = arial;
        public int fontSize = 14;
        public FontStyle fontStyle = FontStyle.Normal;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_MinValue = 0f;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] float m_Value;

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }
        public float value { get { return m_Value; } set { Set(value); } }

        void Set(float v) { m_Value = Mathf.Clamp(v, m_MinValue, m_MaxValue); }
    }

    public class InputField : Selectable
    {
        [SerializeField] string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }
}
