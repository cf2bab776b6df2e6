// Stand-in for Unity's UnityEngine.UI scrolling, layout and effect components (the engine can't be had here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [field: SerializeField] public RectTransform content { get; set; }

        [field: SerializeField] public RectTransform viewport { get; set; }
    }

    /// <summary>
    /// Layout is not computed here: children keep the positions and sizes they are given.
    /// </summary>
    public abstract class LayoutGroup : UIBehaviour
    {
        public virtual void SetLayoutHorizontal()
        {
        }

        public virtual void SetLayoutVertical()
        {
        }
    }

    public class VerticalLayoutGroup : LayoutGroup
    {
    }

    public class ContentSizeFitter : UIBehaviour
    {
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }

    public class Shadow : UIBehaviour
    {
    }
}
