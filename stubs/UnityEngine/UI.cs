// Stand-in for the Unity engine: UI (graphics, buttons, scroll rect, layout) and the event system that routes the pointer to them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public class Canvas : Behaviour { public int sortingOrder; }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        void Awake()
        {
            UIInput.ensure();
            if (!(transform is RectTransform)) gameObject.AddComponent<RectTransform>();
        }
        internal bool hit(Vector3 world)
        {
            RectTransform rt = rectTransform;
            return rt != null && rt.rect.Contains((Vector2)rt.InverseTransformPoint(world));
        }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] int m_FontSize = 14;
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class Selectable : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        /// <summary>
        /// Every enabled CanvasGroup from here up to the root can block interaction, unlike Unity,
        /// where a group set to ignore parent groups stops the search.
        /// </summary>
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
                foreach (CanvasGroup g in t.gameObject.GetComponents<CanvasGroup>())
                    if (g.enabled && !g.interactable) return false;
            return true;
        }
        /// <summary>
        /// Pointer down and up do nothing in this stub, unlike Unity's Selectable, which on a left
        /// press selects the object and moves it through its pressed transition state.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
        /// <summary>
        /// This stub's PointerEventData has no button, so any press reaching here clicks, unlike
        /// Unity, where only a left click invokes onClick.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable()) m_OnClick.Invoke();
        }
    }

    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
    }

    public class LayoutElement : MonoBehaviour { public bool ignoreLayout; }

    public abstract class LayoutGroup : MonoBehaviour
    {
        public RectOffset padding = new RectOffset();
        void Awake() { UIInput.ensure(); }
        internal abstract void arrange();
        protected List<RectTransform> items { get { return transform.children.OfType<RectTransform>().Where(c => !c.destroyed && c.gameObject.activeSelf && !(c.GetComponent<LayoutElement>() is LayoutElement e && e.ignoreLayout)).ToList(); } }
        protected static void place(RectTransform c, float x, float y)
        {
            Vector3 p = c.localPosition;
            if (Math.Abs(p.x - x) > 0.01f || Math.Abs(p.y - y) > 0.01f) c.localPosition = new Vector3(x, y, p.z);
        }
    }

    /// <summary>Places the active children in rows of constraintCount cells from the top left.</summary>
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100, 100), spacing;
        /// <summary>
        /// Defaults to 3 here, where Unity's default is 2. The grid always keeps a fixed column
        /// count from the top left and ignores Unity's constraint mode, start corner and child
        /// alignment.
        /// </summary>
        public int constraintCount = 3;
        internal override void arrange()
        {
            Rect r = ((RectTransform)transform).rect;
            List<RectTransform> cells = items;
            for (int i = 0; i < cells.Count; i++)
            {
                int col = i % Math.Max(1, constraintCount), row = i / Math.Max(1, constraintCount);
                if (cells[i].sizeDelta != cellSize) cells[i].sizeDelta = cellSize;
                place(cells[i], r.xMin + padding.left + col * (cellSize.x + spacing.x) + cells[i].pivot.x * cellSize.x,
                    r.yMax - padding.top - row * (cellSize.y + spacing.y) - (1 - cells[i].pivot.y) * cellSize.y);
            }
        }
    }

    public class HorizontalLayoutGroup : LayoutGroup
    {
        public float spacing;

        // The size first (its listeners may note the children's positions), then the children's x.
        internal override void arrange()
        {
            RectTransform rt = transform as RectTransform;
            if (rt == null) return;
            RectOffset pad = padding ?? new RectOffset();
            List<RectTransform> items = this.items;
            // The group resizes itself to fit its children, unlike Unity's HorizontalLayoutGroup,
            // which leaves that to a ContentSizeFitter. Children keep their widths and y here,
            // which Unity's group can set.
            float width = pad.left + pad.right + spacing * Math.Max(0, items.Count - 1) + items.Sum(c => c.rect.width);
            if (Math.Abs(rt.rect.width - width) > 0.01f) rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
            float x = rt.rect.xMin + pad.left;
            foreach (RectTransform c in items)
            {
                if (c.destroyed) continue;
                float w = c.rect.width, target = x + c.pivot.x * w;
                Vector3 p = c.localPosition;
                if (Math.Abs(p.x - target) > 0.01f) c.localPosition = new Vector3(target, p.y, p.z);
                x += w + spacing;
            }
        }
    }

    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool vertical = true;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        Vector2 m_Velocity;
        bool dragging, seen;
        Vector3 pointerStart, contentStart, lastPosition;
        Vector2 lastSize;

        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public void StopMovement() { m_Velocity = Vector2.zero; }

        RectTransform viewRect { get { return viewport != null ? viewport : transform as RectTransform; } }
        public Vector2 normalizedPosition
        {
            get
            {
                RectTransform view = viewRect;
                if (content == null || view == null) return Vector2.zero;
                Rect v = view.rect, c = content.rect;
                Vector2 lo = view.InverseTransformPoint(content.TransformPoint(c.min)), hi = view.InverseTransformPoint(content.TransformPoint(c.max));
                return new Vector2(norm(v.xMin, v.width, lo.x, hi.x - lo.x), norm(v.yMin, v.height, lo.y, hi.y - lo.y));
            }
        }
        static float norm(float viewMin, float viewSize, float contentMin, float contentSize)
        {
            if (contentSize - viewSize <= 0.0001f) return viewMin > contentMin ? 1 : 0;
            return Mathf.Clamp01((viewMin - contentMin) / (contentSize - viewSize));
        }

        void Awake() { UIInput.ensure(); }

        // The pointer in the space of the content's parent, where the content's localPosition lives.
        bool pointerLocal(PointerEventData data, out Vector3 local)
        {
            local = Vector3.zero;
            Camera cam = Camera.main;
            if (cam == null || content == null) return false;
            Vector3 world = cam.ScreenToWorldPoint(new Vector3(data.position.x, data.position.y, 0));
            local = content.parent != null ? content.parent.InverseTransformPoint(world) : world;
            return true;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            // Any button starts a drag here, unlike Unity, where a ScrollRect drags only with the
            // left button.
            if (!isActiveAndEnabled || !pointerLocal(eventData, out pointerStart)) return;
            contentStart = content.localPosition;
            m_Velocity = Vector2.zero;
            dragging = true;
        }
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!dragging || !isActiveAndEnabled || !pointerLocal(eventData, out Vector3 p)) return;
            Vector3 d = p - pointerStart, now = content.localPosition;
            Vector3 target = new Vector3(horizontal ? contentStart.x + d.x : now.x, vertical ? contentStart.y + d.y : now.y, now.z);
            content.localPosition = target;
        }
        public virtual void OnEndDrag(PointerEventData eventData) { dragging = false; }

        /// <summary>
        /// Velocity is measured while dragging but never moves the content, and nothing keeps the
        /// content within bounds. Unity's ScrollRect by default glides on with inertia and springs
        /// back elastically.
        /// </summary>
        void LateUpdate()
        {
            if (content == null) return;
            Vector3 p = content.localPosition;
            // While dragging, the velocity eases toward the content's motion this frame, so a resting finger lets it fall.
            if (dragging) m_Velocity = Vector2.Lerp(m_Velocity, (Vector2)(p - lastPosition) / Time.unscaledDeltaTime, Time.unscaledDeltaTime * 10);
            Vector2 size = content.rect.size;
            if (seen && p == lastPosition && size == lastSize) return;
            seen = true;
            lastPosition = p;
            lastSize = size;
            try { m_OnValueChanged.Invoke(normalizedPosition); } catch (Exception ex) { Engine.report(ex); }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }

    public class BaseEventData
    {
        public BaseEventData() { }
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData() { }
        public PointerEventData(EventSystem eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 delta { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public bool dragging { get; set; }
        public bool eligibleForClick { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    /// <summary>
    /// Empty here: UIInput routes the pointer. In Unity, pointer events reach UI only through an
    /// EventSystem in the scene.
    /// </summary>
    public class EventSystem : MonoBehaviour { }

    /// <summary>
    /// Only the eight handled kinds can fire here. Entries for Drop, Scroll, Select, Submit and the
    /// other kinds never do, unlike Unity's EventTrigger.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,
        IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> triggers = new List<Entry>();

        void execute(EventTriggerType id, BaseEventData data)
        {
            foreach (Entry e in triggers.ToArray()) if (e != null && e.eventID == id && e.callback != null) e.callback.Invoke(data);
        }
        public virtual void OnPointerEnter(PointerEventData eventData) { execute(EventTriggerType.PointerEnter, eventData); }
        public virtual void OnPointerExit(PointerEventData eventData) { execute(EventTriggerType.PointerExit, eventData); }
        public virtual void OnPointerDown(PointerEventData eventData) { execute(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { execute(EventTriggerType.PointerUp, eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { execute(EventTriggerType.PointerClick, eventData); }
        public virtual void OnBeginDrag(PointerEventData eventData) { execute(EventTriggerType.BeginDrag, eventData); }
        public virtual void OnDrag(PointerEventData eventData) { execute(EventTriggerType.Drag, eventData); }
        public virtual void OnEndDrag(PointerEventData eventData) { execute(EventTriggerType.EndDrag, eventData); }
    }

    /// <summary>The host's call for its `click` command: down, up and click on the handlers found upward from target, with no pointer.</summary>
    public static class PointerSimulator
    {
        public static void Click(GameObject target)
        {
            if (target == null) return;
            RectTransform rt = target.transform as RectTransform;
            Vector3 world = rt != null ? rt.TransformPoint(rt.rect.center) : target.transform.position;
            Camera cam = Camera.main;
            Vector2 screen = cam != null ? (Vector2)cam.WorldToScreenPoint(world) : Vector2.zero;
            PointerEventData data = new PointerEventData { position = screen, pressPosition = screen, eligibleForClick = true };
            GameObject down = UIInput.handler<IPointerDownHandler>(target);
            UIInput.send<IPointerDownHandler>(down, data, h => h.OnPointerDown(data));
            GameObject click = UIInput.handler<IPointerClickHandler>(target);
            data.pointerPress = down != null ? down : click;
            UIInput.send<IPointerUpHandler>(data.pointerPress, data, h => h.OnPointerUp(data));
            if (data.pointerPress != null && data.pointerPress == click) UIInput.send<IPointerClickHandler>(click, data, h => h.OnPointerClick(data));
        }
    }

    // The mouse as Unity's StandaloneInputModule and GraphicRaycaster see it, plus the layout pass.
    internal static class UIInput
    {
        static bool subscribed;
        static PointerEventData pointer;

        internal static void ensure()
        {
            if (subscribed) return;
            subscribed = true;
            Engine.onBeforeUpdate += route;
            Engine.onCanvasUpdate += layout;
        }

        static void layout()
        {
            List<LayoutGroup> groups = Engine.behaviours().OfType<LayoutGroup>().ToList();
            for (int i = groups.Count - 1; i >= 0; i--)
            {
                if (!groups[i] || !groups[i].isActiveAndEnabled) continue;
                try { groups[i].arrange(); } catch (Exception ex) { Engine.report(ex); }
            }
        }

        /// <summary>
        /// Only the left button is read and no enter, exit or drop events are sent, unlike Unity's
        /// StandaloneInputModule.
        /// </summary>
        static void route()
        {
            Vector2 pos = Input.mousePosition;
            if (Input.GetMouseButtonDown(0)) press(pos);
            else if (pointer != null && Input.GetMouseButtonUp(0)) release(pos);
            else if (pointer != null && Input.GetMouseButton(0)) move(pos);
        }

        static void press(Vector2 pos)
        {
            PointerEventData data = pointer = new PointerEventData { position = pos, pressPosition = pos, eligibleForClick = true };
            GameObject hit = raycast(pos);
            GameObject down = handler<IPointerDownHandler>(hit);
            send<IPointerDownHandler>(down, data, h => h.OnPointerDown(data));
            data.pointerPress = down != null ? down : handler<IPointerClickHandler>(hit);
            data.pointerDrag = up(hit, go => handles<IDragHandler>(go) || handles<IBeginDragHandler>(go));
        }

        static void move(Vector2 pos)
        {
            PointerEventData data = pointer;
            data.delta = pos - data.position;
            data.position = pos;
            if (data.delta == Vector2.zero || data.pointerDrag == null) return;
            if (!data.dragging && (pos - data.pressPosition).sqrMagnitude >= 100)
            {
                send<IBeginDragHandler>(data.pointerDrag, data, h => h.OnBeginDrag(data));
                data.dragging = true;
                data.eligibleForClick = false;
            }
            if (!data.dragging) return;
            if (data.pointerPress != null && data.pointerPress != data.pointerDrag)
            {
                send<IPointerUpHandler>(data.pointerPress, data, h => h.OnPointerUp(data));
                data.pointerPress = null;
            }
            send<IDragHandler>(data.pointerDrag, data, h => h.OnDrag(data));
        }

        static void release(Vector2 pos)
        {
            PointerEventData data = pointer;
            pointer = null;
            data.delta = pos - data.position;
            data.position = pos;
            GameObject pressed = data.pointerPress;
            send<IPointerUpHandler>(pressed, data, h => h.OnPointerUp(data));
            GameObject click = handler<IPointerClickHandler>(raycast(pos));
            if (pressed != null && pressed == click && data.eligibleForClick)
                send<IPointerClickHandler>(click, data, h => h.OnPointerClick(data));
            if (data.dragging && data.pointerDrag != null) send<IEndDragHandler>(data.pointerDrag, data, h => h.OnEndDrag(data));
            data.pointerPress = null;
            data.pointerDrag = null;
            data.dragging = false;
        }

        static bool handles<T>(GameObject go) where T : class
        {
            return go.activeInHierarchy && enabled<T>(go).Any();
        }
        static IEnumerable<T> enabled<T>(GameObject go) where T : class
        {
            return go.GetComponents<T>().Where(h => !(h is Behaviour b) || (b && b.isActiveAndEnabled));
        }
        // The first object from go upward (go included) with an enabled component handling T.
        internal static GameObject handler<T>(GameObject go) where T : class { return up(go, handles<T>); }
        static GameObject up(GameObject go, Func<GameObject, bool> test)
        {
            if (go == null) return null;
            for (Transform t = go.transform; t != null; t = t.parent) if (test(t.gameObject)) return t.gameObject;
            return null;
        }
        internal static void send<T>(GameObject go, PointerEventData data, Action<T> call) where T : class
        {
            if (go == null || !go.activeInHierarchy) return;
            // The enabled handlers are gathered first and then all called, even if one hides the object.
            foreach (T h in enabled<T>(go).ToList())
            {
                try { call(h); } catch (Exception ex) { Engine.report(ex); }
            }
        }

        // The topmost raycast-target Graphic under a screen point: higher Canvas sortingOrder, then later in the hierarchy.
        internal static GameObject raycast(Vector2 screen)
        {
            Camera cam = Camera.main;
            if (cam == null) return null;
            Vector3 world = cam.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0));
            Graphic best = null;
            int bestOrder = int.MinValue;
            foreach (Transform root in Engine.liveRoots()) walk(root, 0, world, ref best, ref bestOrder);
            return best != null ? best.gameObject : null;
        }
        /// <summary>
        /// Graphics are tested whether or not a Canvas with a GraphicRaycaster is above them,
        /// unlike Unity. Any nested Canvas sets the order for its subtree, even one that does not
        /// override sorting.
        /// </summary>
        static void walk(Transform t, int order, Vector3 world, ref Graphic best, ref int bestOrder)
        {
            if (t.destroyed || !t.gameObject.activeSelf) return;
            List<Component> components = t.gameObject.components;
            foreach (Component c in components)
            {
                if (c.destroyed) continue;
                if (c is Canvas canvas) order = canvas.sortingOrder;
                else if (c is CanvasGroup g && g.enabled && !g.blocksRaycasts) return;
            }
            foreach (Component c in components)
                if (c is Graphic g && !g.destroyed && g.isActiveAndEnabled && g.raycastTarget && order >= bestOrder && g.hit(world)) { best = g; bestOrder = order; }
            foreach (Transform child in t.children) walk(child, order, world, ref best, ref bestOrder);
        }
    }
}
