using DG.Tweening;
using UnityEngine;

namespace Utils.Moduls
{
    /// <summary>
    /// Plays a ScaleFx on this transform, as a punch or as a plain scale; Rewind puts the scale
    /// back.
    /// </summary>
    public class VfxScaleModule : MonoBehaviour
    {
        [SerializeField] private ScaleFx scaleFx;

        private Tween tween;

        /// <summary>
        /// Restarts the effect from the current scale. skipDelay plays it at once, e.g. when the
        /// pointer already rests on an object that has just shrunk back.
        /// </summary>
        public void Scale(bool skipDelay)
        {
            Rewind();
            tween = scaleFx.usePunchScale
                ? transform.DOPunchScale(scaleFx.scale, scaleFx.duration)
                : transform.DOScale(scaleFx.scale, scaleFx.duration);
            // Kept after completion so Rewind can still put the scale back.
            tween.SetDelay(skipDelay ? 0f : scaleFx.delay).SetAutoKill(false);
        }

        public void Rewind()
        {
            tween?.Rewind();
            tween?.Kill();
            tween = null;
        }
    }
}
