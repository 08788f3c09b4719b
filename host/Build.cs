// What a scene file would hold, built in code: small helpers that make objects and wire them as the
// inspector would.
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class Build
    {
        /// <summary>A world object (not UI).</summary>
        public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        /// <summary>A prefab: an asset object that only Instantiate brings into a scene.</summary>
        public static GameObject Prefab(string name) { return Engine.MakeAsset(new GameObject(name)); }

        public static T Add<T>(this GameObject go) where T : Component { return go.AddComponent<T>(); }

        public static Camera Camera()
        {
            GameObject go = Obj("Main Camera");
            go.tag = "MainCamera";
            go.transform.position = new Vector3(0, 0, -10);
            return go.Add<Camera>();
        }

        /// <summary>A canvas in front of the camera: 1080 x 1920 units, one unit a screen pixel.</summary>
        public static RectTransform Canvas(string name, int sortingOrder = 0)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            RectTransform rt = (RectTransform)go.transform;
            rt.sizeDelta = new Vector2(1080, 1920);
            rt.localScale = new Vector3(0.01f, 0.01f, 1);
            go.Add<Canvas>().sortingOrder = sortingOrder;
            return rt;
        }

        /// <summary>A UI object centred at (x, y) in its parent, w by h units.</summary>
        public static RectTransform Ui(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            RectTransform rt = (RectTransform)go.transform;
            rt.SetParent(parent, false);
            rt.sizeDelta = new Vector2(w, h);
            rt.localPosition = new Vector3(x, y, 0);
            return rt;
        }

        /// <summary>A UI object that fills its parent.</summary>
        public static RectTransform Fill(string name, Transform parent)
        {
            RectTransform rt = Ui(name, parent, 0, 0, 0, 0);
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            return rt;
        }

        public static Text Label(string name, Transform parent, string text, float x = 0, float y = 0, float w = 300, float h = 80)
        {
            Text t = Ui(name, parent, x, y, w, h).gameObject.Add<Text>();
            t.text = text;
            t.raycastTarget = false;
            return t;
        }

        public static Image Img(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100, Sprite sprite = null)
        {
            Image i = Ui(name, parent, x, y, w, h).gameObject.Add<Image>();
            i.sprite = sprite;
            return i;
        }

        /// <summary>A button with a label, its click wired to target.method(args) as the inspector would; a click sound, as every button has.</summary>
        public static Button Btn(string name, Transform parent, string label, float x, float y, Object target, string method, params object[] args)
        {
            Image image = Img(name, parent, x, y, 240, 100);
            Button b = image.gameObject.Add<Button>();
            if (target != null) b.onClick.AddPersistentListener(target, method, args);
            if (label != null) Label("Text", image.transform, label, 0, 0, 240, 100);
            image.gameObject.Add<ButtonSoundRegister>();
            return b;
        }

        /// <summary>An EventTrigger entry wired as the inspector would.</summary>
        public static void Trigger(GameObject go, EventTriggerType type, Object target, string method, params object[] args)
        {
            EventTrigger trigger = go.GetComponent<EventTrigger>() ?? go.Add<EventTrigger>();
            EventTrigger.Entry entry = new EventTrigger.Entry { eventID = type };
            entry.callback.AddPersistentListener(target, method, args);
            trigger.triggers.Add(entry);
        }

        /// <summary>A popup panel (inactive until shown) with a dimmed background that takes the touches behind it.</summary>
        public static Popup Popup(string name, Transform parent)
        {
            RectTransform rt = Fill(name, parent);
            rt.gameObject.Add<Image>().color = new Color(0, 0, 0, 0.5f);
            Popup p = rt.gameObject.Add<Popup>();
            rt.gameObject.SetActive(false);
            return p;
        }

        static Texture2D blank;
        /// <summary>A blank placeholder picture w by h pixels (100 pixels a world unit).</summary>
        public static Sprite Sprite(string name, float w = 100, float h = 100)
        {
            if (blank == null) blank = new Texture2D(4, 4) { name = "blank" };
            Sprite s = UnityEngine.Sprite.Create(blank, new Rect(0, 0, w, h), new Vector2(0.5f, 0.5f), 100);
            s.name = name;
            return s;
        }
    }

    /// <summary>Raises the clip events that an Animator's clips would: after a trigger (or a bool turning off), calls the method after a delay, unless the cancel trigger comes first.</summary>
    public class ClipEvents : MonoBehaviour
    {
        public string trigger, cancelTrigger, boolOff;
        public float delay = 1;
        public Component target;
        public string method, cancelMethod;
        float due = -1;
        bool wasOn;

        void Update()
        {
            Animator anim = GetComponent<Animator>();
            if (!string.IsNullOrEmpty(trigger) && anim.IsTriggerSet(trigger)) { anim.ResetTrigger(trigger); due = Time.time + delay; }
            if (!string.IsNullOrEmpty(cancelTrigger) && anim.IsTriggerSet(cancelTrigger))
            {
                anim.ResetTrigger(cancelTrigger);
                due = -1;
                if (!string.IsNullOrEmpty(cancelMethod)) target.SendMessage(cancelMethod);
            }
            if (!string.IsNullOrEmpty(boolOff))
            {
                bool on = anim.GetBool(boolOff);
                if (wasOn && !on) due = Time.time + delay;
                wasOn = on;
            }
            if (due >= 0 && Time.time >= due) { due = -1; target.SendMessage(method); }
        }
    }
}
