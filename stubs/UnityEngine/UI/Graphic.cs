// Stand-in for Unity's UnityEngine.UI graphics (Graphic, MaskableGraphic, Image, Text) (the engine can't be had here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [field: SerializeField] public virtual Color color { get; set; } = Color.white;

        [field: SerializeField] public virtual bool raycastTarget { get; set; } = true;

        public RectTransform rectTransform => transform as RectTransform;

        /// <summary>
        /// The fade is a render tint laid over color and leaves color itself unchanged; nothing
        /// renders here, so there is nothing to change.
        /// </summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private float fill = 1f;
        private Sprite overridden;

        [field: SerializeField] public Sprite sprite { get; set; }

        /// <summary>
        /// Reads back the sprite shown: the override when set, otherwise sprite.
        /// </summary>
        public Sprite overrideSprite
        {
            get => overridden != null ? overridden : sprite;
            set => overridden = value;
        }

        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp01(value);
        }
    }

    public class Text : MaskableGraphic
    {
    }
}
