// Stand-in for the uGUI Picker package (namespace Picker): a small working replacement. A picker is a
// scroll rect whose content (its `content`, else its first child) holds the items one below the other;
// the scroll position, counted in items, puts the selected item at the content's centre. The "massive"
// layout group repeats its items endlessly, so its reels can spin (StartScroll) and stop on an item
// (StopScroll). Zoom effects keep a magnified copy of an item's graphics in step with them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Picker
{
    public class PickerItem : UIBehaviour { }

    public class MassivePickerItem : PickerItem { }

    public class PickerLayoutGroup : UIBehaviour
    {
        [SerializeField] float m_Spacing;

        public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }

        /// <summary>Whether the items repeat endlessly.</summary>
        internal virtual bool Loop { get { return false; } }
    }

    public class MassiveZoomPickerLayoutGroup : PickerLayoutGroup
    {
        internal override bool Loop { get { return true; } }

        /// <summary>The index-th item of the group, in sibling order; null past the end.</summary>
        public MassivePickerItem GetPickerItem(int index)
        {
            int i = 0;
            foreach (Transform child in transform)
            {
                MassivePickerItem item = child.GetComponent<MassivePickerItem>();
                if (item != null && i++ == index) return item;
            }
            return null;
        }
    }

    public class PickerScrollRect : ScrollRect
    {
        /// <summary>Items passed per second while spinning or moving to an item.</summary>
        [SerializeField] float m_ScrollSpeed = 10f;
        [NonSerialized] float m_Position;
        [NonSerialized] float m_Target = float.NaN;
        [NonSerialized] bool m_Spinning;

        protected Transform Content()
        {
            if (content != null) return content;
            return transform.childCount > 0 ? transform.GetChild(0) : null;
        }

        protected List<PickerItem> Items()
        {
            var items = new List<PickerItem>();
            Transform c = Content();
            if (c != null)
                foreach (Transform child in c)
                {
                    PickerItem item = child.GetComponent<PickerItem>();
                    if (item != null) items.Add(item);
                }
            return items;
        }

        bool Loops()
        {
            Transform c = Content();
            PickerLayoutGroup group = c == null ? null : c.GetComponent<PickerLayoutGroup>();
            return group != null && group.Loop;
        }

        /// <summary>The item at the centre, -1 when there is none.</summary>
        public int selectedIndex
        {
            get
            {
                int n = Items().Count;
                if (n == 0) return -1;
                int i = Mathf.RoundToInt(m_Position);
                return Loops() ? (int)Mod(i, n) : Mathf.Clamp(i, 0, n - 1);
            }
        }

        /// <summary>Brings the item to the centre, at once or scrolling forward to it.</summary>
        public void ScrollAt(int index, bool immediate)
        {
            m_Spinning = false;
            float target = index;
            int n = Items().Count;
            if (Loops() && n > 0) target = m_Position + Mod(index - m_Position, n);
            if (immediate) { m_Position = target; m_Target = float.NaN; Layout(); }
            else m_Target = target;
        }

        public void StartScroll() { m_Spinning = true; m_Target = float.NaN; }

        /// <summary>Stops spinning on the next item.</summary>
        public void StopScroll()
        {
            m_Spinning = false;
            m_Target = Mathf.Ceil(m_Position);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Layout();
        }

        void Update()
        {
            float step = m_ScrollSpeed * Time.deltaTime;
            if (m_Spinning) m_Position += step;
            else if (!float.IsNaN(m_Target))
            {
                m_Position = Mathf.MoveTowards(m_Position, m_Target, step);
                if (m_Position == m_Target) m_Target = float.NaN;
            }
            else return;
            Layout();
        }

        /// <summary>Places item i at (i - position) item heights below the centre (wrapped when the items loop).</summary>
        protected void Layout()
        {
            Transform c = Content();
            PickerLayoutGroup group = c == null ? null : c.GetComponent<PickerLayoutGroup>();
            List<PickerItem> items = Items();
            int n = items.Count;
            if (n == 0) return;
            bool loop = group != null && group.Loop;
            if (!loop) m_Position = Mathf.Clamp(m_Position, 0f, n - 1);
            for (int i = 0; i < n; i++)
            {
                float d = i - m_Position;
                if (loop) d = Mod(d + n / 2f, n) - n / 2f;
                RectTransform rt = items[i].transform as RectTransform;
                float h = (rt != null ? rt.sizeDelta.y : 0f) + (group != null ? group.spacing : 0f);
                Vector3 p = items[i].transform.localPosition;
                items[i].transform.localPosition = new Vector3(p.x, -d * h, p.z);
            }
        }

        static float Mod(float a, float n) { return a - n * Mathf.Floor(a / n); }
    }

    public class MassivePickerScrollRect : PickerScrollRect { }

    /// <summary>A picker of values: one item per value, filled by SetParameter.</summary>
    public abstract class Picker<TItem, TValue, TList> : PickerScrollRect
        where TItem : PickerItem
        where TList : IList<TValue>, new()
    {
        [SerializeField] TList m_Values = new TList();

        public TList values { get { return m_Values; } set { m_Values = value; Rebuild(); } }
        public TValue selectedValue { get { int i = selectedIndex; return i < 0 ? default(TValue) : m_Values[i]; } }

        protected abstract void SetParameter(TItem item, TValue param);

        protected override void Awake()
        {
            base.Awake();
            Rebuild();
        }

        void Rebuild()
        {
            Transform c = Content();
            if (c == null) return;
            foreach (PickerItem old in Items()) DestroyImmediate(old.gameObject);
            foreach (TValue value in m_Values)
            {
                var go = new GameObject("Item");
                go.transform.SetParent(c, false);
                SetParameter(go.AddComponent<TItem>(), value);
            }
            Layout();
        }
    }

    [Serializable]
    public class StringList : List<string> { }

    /// <summary>A copy of an item's graphic, drawn in the zoom layer.</summary>
    public class SyncGraphic : Graphic
    {
        public void Setup(Graphic source)
        {
            color = source.color;
            transform.position = source.transform.position;
        }
    }

    /// <summary>Keeps the zoom copy of the graphic it sits on at the graphic's place and colour, magnified.</summary>
    public class ZoomItemEffect : UIBehaviour
    {
        [SerializeField] float m_Zoom = 1.2f;
        [NonSerialized] Graphic m_Graphic;
        [NonSerialized] SyncGraphic m_Sync;

        public void Setup(Graphic graphic, SyncGraphic syncGraphic)
        {
            m_Graphic = graphic;
            m_Sync = syncGraphic;
        }

        void LateUpdate()
        {
            if (m_Graphic == null || m_Sync == null) return;
            Transform s = m_Sync.transform, g = m_Graphic.transform;
            s.position = g.position;
            s.rotation = g.rotation;
            s.localScale = g.lossyScale * m_Zoom;
            m_Sync.color = m_Graphic.color;
        }
    }

    public static class Util
    {
        public static void DestroyObject(UnityEngine.Object obj)
        {
            if (obj != null) UnityEngine.Object.Destroy(obj);
        }
    }
}
