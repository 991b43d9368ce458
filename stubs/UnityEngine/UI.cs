// Stand-in for Unity's UI package (com.unity.ugui): UnityEngine.EventSystems (pointer handlers,
// EventTrigger, and PointerDispatch, the host's way to deliver a pointer the way the EventSystem does)
// and UnityEngine.UI (Selectable, Button, Toggle, ToggleGroup, Slider, Graphic, Image, Text), plus CanvasGroup.
// Plain state holders: nothing is drawn and nothing is ray-cast.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;

        /// <summary>False when an enabled CanvasGroup on go or above it has the flag off.</summary>
        internal static bool Allows(GameObject go, bool forInteraction)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                    if (g.enabled && !(forInteraction ? g.interactable : g.blocksRaycasts)) return false;
            return true;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        /// <summary>Screen position of the pointer.</summary>
        public Vector2 position;
    }

    public class UIBehaviour : MonoBehaviour { }

    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4 }

    /// <summary>Runs the callbacks of its entries whose eventID matches the pointer event it receives.</summary>
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        List<Entry> m_Triggers;
        public List<Entry> triggers { get { return m_Triggers ?? (m_Triggers = new List<Entry>()); } set { m_Triggers = value; } }

        void Run(EventTriggerType id, BaseEventData data)
        {
            foreach (Entry e in triggers.ToArray())
                if (e != null && e.eventID == id && e.callback != null) e.callback.Invoke(data);
        }
        public virtual void OnPointerEnter(PointerEventData eventData) { Run(EventTriggerType.PointerEnter, eventData); }
        public virtual void OnPointerExit(PointerEventData eventData) { Run(EventTriggerType.PointerExit, eventData); }
        public virtual void OnPointerDown(PointerEventData eventData) { Run(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { Run(EventTriggerType.PointerUp, eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { Run(EventTriggerType.PointerClick, eventData); }
    }

    /// <summary>
    /// One pointer, delivered as Unity's EventSystem delivers it to the object a ray cast would hit.
    /// Handlers are the components of an object implementing the handler interface that are active
    /// and enabled. Down and click go to the nearest object, from the target up through its parents,
    /// that has a handler for them; enter/exit go to every object of the chain that the pointer
    /// enters/leaves. A target that is inactive, or under a CanvasGroup that does not block raycasts,
    /// is not hit: the pointer is then over nothing. A handler's exception is logged and the rest go on.
    /// </summary>
    public static class PointerDispatch
    {
        /// <summary>The object the pointer is over (null: none).</summary>
        public static GameObject Hovered { get; private set; }
        /// <summary>The object that got the pointer down and gets the pointer up (null: none).</summary>
        public static GameObject Pressed { get; private set; }
        static GameObject pressClick;
        static PointerEventData data = new PointerEventData();

        /// <summary>Whether a pointer at go would hit it (active, and every CanvasGroup above blocks raycasts).</summary>
        public static bool Reachable(GameObject go)
        {
            return go != null && go.activeInHierarchy && CanvasGroup.Allows(go, false);
        }

        /// <summary>Pointer moves onto go (null: onto nothing): exit to the objects it leaves, enter to those it enters.</summary>
        public static void Enter(GameObject go, Vector2 screenPos)
        {
            data.position = screenPos;
            if (!Reachable(go)) go = null;
            List<GameObject> old = Chain(Hovered), now = Chain(go);
            Hovered = go;
            foreach (GameObject o in old)
                if (!now.Contains(o)) Send<IPointerExitHandler>(o, h => h.OnPointerExit(data));
            foreach (GameObject o in now)
                if (!old.Contains(o)) Send<IPointerEnterHandler>(o, h => h.OnPointerEnter(data));
        }

        /// <summary>Pointer leaves everything it is over.</summary>
        public static void Exit(Vector2 screenPos) { Enter(null, screenPos); }

        /// <summary>Pointer down over go.</summary>
        public static void Down(GameObject go, Vector2 screenPos)
        {
            data.position = screenPos;
            if (!Reachable(go)) { Pressed = pressClick = null; return; }
            pressClick = Handler<IPointerClickHandler>(go);
            GameObject down = Handler<IPointerDownHandler>(go);
            Pressed = down ?? pressClick;
            if (down != null) Send<IPointerDownHandler>(down, h => h.OnPointerDown(data));
        }

        /// <summary>Pointer up over go (null: over nothing): up to the pressed object, then a click if
        /// go's click handler is the one found at the press.</summary>
        public static void Up(GameObject go, Vector2 screenPos)
        {
            data.position = screenPos;
            GameObject pressed = Pressed, click = pressClick;
            Pressed = pressClick = null;
            if (pressed != null) Send<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
            if (click != null && Reachable(go) && Handler<IPointerClickHandler>(go) == click)
                Send<IPointerClickHandler>(click, h => h.OnPointerClick(data));
        }

        /// <summary>A tap as a touchscreen delivers it: enter, down, up and click, exit.</summary>
        public static void Click(GameObject go, Vector2 screenPos)
        {
            Enter(go, screenPos);
            Down(go, screenPos);
            Up(go, screenPos);
            Exit(screenPos);
        }

        static List<GameObject> Chain(GameObject go)
        {
            List<GameObject> l = new List<GameObject>();
            if (go != null)
                for (Transform t = go.transform; t != null; t = t.parent) l.Add(t.gameObject);
            return l;
        }

        static List<T> Handlers<T>(GameObject go) where T : class
        {
            List<T> l = new List<T>();
            if (go == null || !go.activeInHierarchy) return l;
            foreach (Component c in go.GetComponents<Component>())
            {
                T h = c as T;
                if (h != null && (!(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled)) l.Add(h);
            }
            return l;
        }

        static GameObject Handler<T>(GameObject go) where T : class
        {
            foreach (GameObject o in Chain(go))
                if (Handlers<T>(o).Count > 0) return o;
            return null;
        }

        static void Send<T>(GameObject go, Action<T> call) where T : class
        {
            foreach (T h in Handlers<T>(go))
            {
                try { call(h); }
                catch (Exception e) { Debug.LogError(e); }
            }
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Interactable when its flag is on and no enabled CanvasGroup above forbids interaction.</summary>
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public bool interactable { get; set; } = true;
        public virtual bool IsInteractable() { return interactable && CanvasGroup.Allows(gameObject, true); }
        // A Selectable takes the pointer (for its pressed/highlighted look, not drawn here).
        void IPointerDownHandler.OnPointerDown(PointerEventData eventData) { }
        void IPointerUpHandler.OnPointerUp(PointerEventData eventData) { }
        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData) { }
        void IPointerExitHandler.OnPointerExit(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        bool m_IsOn = true;
        ToggleGroup m_Group;
        /// <summary>Setting it raises onValueChanged only when the value changes. In a group it is not
        /// switched off by itself, and switching it on first switches the group's other toggles off.</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value || !value && m_Group != null) return;
                if (m_Group != null)
                    foreach (Toggle other in m_Group.toggles.ToArray())
                        if (other != this && other.m_IsOn) { other.m_IsOn = false; other.onValueChanged.Invoke(false); }
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }
        public ToggleGroup group
        {
            get { return m_Group; }
            set { m_Group?.toggles.Remove(this); m_Group = value; m_Group?.toggles.Add(this); }
        }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable()) isOn = !isOn;
        }
    }

    /// <summary>The toggles of one group: at most one is on, and none is switched off by itself.</summary>
    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        float m_Value;
        public float minValue { get; set; } = 0f;
        public float maxValue { get; set; } = 1f;
        /// <summary>Setting it raises onValueChanged when the value changes.</summary>
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Math.Clamp(value, Math.Min(minValue, maxValue), Math.Max(minValue, maxValue));
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
        public float normalizedValue
        {
            get { return minValue == maxValue ? 0f : Math.Clamp((value - minValue) / (maxValue - minValue), 0f, 1f); }
            set { this.value = minValue + (maxValue - minValue) * Math.Clamp(value, 0f, 1f); }
        }
    }

    public class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        public virtual Material material { get; set; }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        float m_Fill = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get { return m_Fill; } set { m_Fill = Math.Clamp(value, 0f, 1f); } }
    }

    public class Text : MaskableGraphic
    {
        string m_Text = "";
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public Font font { get; set; }
    }
}
