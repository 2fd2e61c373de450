// Stand-in for UnityEngine.UI's layout types: layout groups and LayoutElement hold their settings and
// report preferred heights (a vertical group sums its children's); LayoutRebuilder moves nothing.
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface ILayoutElement
    {
        float minHeight { get; }
        float preferredHeight { get; }
        int layoutPriority { get; }
    }

    public class LayoutElement : UIBehaviour, ILayoutElement
    {
        [SerializeField] private bool m_IgnoreLayout;
        [SerializeField] private float m_MinHeight = -1;
        [SerializeField] private float m_PreferredHeight = -1;
        [SerializeField] private float m_FlexibleHeight = -1;
        [SerializeField] private int m_LayoutPriority = 1;

        public bool ignoreLayout { get => m_IgnoreLayout; set => m_IgnoreLayout = value; }
        public float minHeight { get => m_MinHeight; set => m_MinHeight = value; }
        public float preferredHeight { get => m_PreferredHeight; set => m_PreferredHeight = value; }
        public float flexibleHeight { get => m_FlexibleHeight; set => m_FlexibleHeight = value; }
        public int layoutPriority { get => m_LayoutPriority; set => m_LayoutPriority = value; }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour, ILayoutElement
    {
        [SerializeField] protected RectOffset m_Padding = new();

        public RectOffset padding { get => m_Padding; set => m_Padding = value; }
        /// <summary>
        /// Here the minimum height equals the preferred height, whereas Unity's layout groups
        /// report a separately summed minimum of their children.
        /// </summary>
        public virtual float minHeight => preferredHeight;
        public abstract float preferredHeight { get; }
        public virtual int layoutPriority => 0;

        /// <summary>Active children that take part in layout.</summary>
        protected RectTransform[] rectChildren => transform.Cast<Transform>().OfType<RectTransform>()
            .Where(c => c.gameObject.activeInHierarchy && !c.GetComponents<LayoutElement>().Any(e => e.isActiveAndEnabled && e.ignoreLayout))
            .ToArray();
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] protected float m_Spacing;
        [SerializeField] protected bool m_ChildControlHeight = true;

        public float spacing { get => m_Spacing; set => m_Spacing = value; }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        /// <summary>
        /// Summed anew on every read, whereas in Unity this returns the total stored by the last
        /// layout calculation.
        /// </summary>
        public override float preferredHeight
        {
            get
            {
                var children = rectChildren;
                float sum = m_Padding.top + m_Padding.bottom + m_Spacing * Mathf.Max(0, children.Length - 1);
                foreach (var c in children)
                    sum += m_ChildControlHeight ? LayoutUtility.GetPreferredHeight(c) : c.rect.height;
                return sum;
            }
        }
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Empty here, so nothing is recalculated or moved, whereas Unity's version recomputes and
        /// applies the layout under the given root at once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }

    public static class LayoutUtility
    {
        public static float GetMinHeight(RectTransform rect) => GetLayoutProperty(rect, e => e.minHeight, 0);

        public static float GetPreferredHeight(RectTransform rect) =>
            Mathf.Max(GetMinHeight(rect), GetLayoutProperty(rect, e => e.preferredHeight, 0));

        /// <summary>The value from the enabled layout elements of highest priority (the largest among equals).</summary>
        public static float GetLayoutProperty(RectTransform rect, System.Func<ILayoutElement, float> property, float defaultValue)
        {
            if (rect == null) return 0;
            float value = defaultValue;
            int maxPriority = int.MinValue;
            foreach (var e in rect.GetComponents<ILayoutElement>())
            {
                if (e is Behaviour b && !b.isActiveAndEnabled) continue;
                int priority = e.layoutPriority;
                if (priority < maxPriority) continue;
                float prop = property(e);
                if (prop < 0) continue;
                if (priority > maxPriority)
                {
                    value = prop;
                    maxPriority = priority;
                }
                else if (prop > value) value = prop;
            }
            return value;
        }
    }
}
