/*
 * Slides this object across the bounds rectangle to follow a fill percentage. On Start it snaps to
 * that spot, and on each later change it tweens there.
 */
using DG.Tweening;
using Plugins.ScriptableVariables;
using UnityEngine;

namespace Utils.Moduls
{
    public class GameObjectMoveLerpModule : MonoBehaviour
    {
        [SerializeField]
        private RectTransform bounds;
        [SerializeField]
        private FloatReader fillPercentage;
        [SerializeField]
        private float moveDuration = 0.4f;
        
        private Tween lerpTween;
        
        private float Height => bounds.rect.height;
        private float Distance => bounds.rect.width;

        private void Start()
        {
            transform.localPosition = GetEndPosition();
            fillPercentage.AutoBindListener(Move);
        }

        private void Move()
        {
            // Killing the running tween first keeps only one move active, so rapid changes head
            // straight to the newest target.
            lerpTween?.Kill();
            lerpTween = transform.DOLocalMove(GetEndPosition(), moveDuration);
        }
        
        /// <summary>
        /// x runs from -width/2 at 0 to +width/2 at 1; e.g. width 200 and fill 0.75 give x = 200 *
        /// 0.25 = 50, while y stays at -0.7 * height.
        /// </summary>
        private Vector3 GetEndPosition() => new Vector3(Distance * (Mathf.Clamp01(fillPercentage.Value) - 0.5f), -Height * 0.7f, 0f);
    }
}
