/*
 * Enlarges a desk item to a fixed spot and shrinks it back, tracking four states so that requests
 * overlapping a tween resolve predictably. ScaleUpInternal stores the current position and
 * rotation, tweens to scaleFactor, zero rotation and scaleUpPosition, and lifts the item with
 * overrideSorting. ScaleDownInternal tweens back to the stored values and the scale taken in
 * Awake. The static LastScalable holds the one item that is enlarged or enlarging, so enlarging
 * another item shrinks it first. Hover scaling is held back while the item is up and resumes after
 * a scale-down if the pointer is still over it.
 */
using UnityEngine;
using Utils.Moduls;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine.Events;
using Utils.Audio;

namespace DeskObjects
{
    public class ScalableDeskObject : MonoBehaviour, IScalable
    {
        [Header("Settings")]
        [SerializeField] private float doubleClickTime = 0.3f;
        [SerializeField] private float scaleFactor = 2.5f;
        [SerializeField] private float scaleTime = 0.2f;
        [SerializeField] private Vector3 scaleUpPosition = new Vector3(650, 528, 0);
        
        [Space]
        [SerializeField, Tooltip("Will be invoked when the object is scaled down")] private UnityEvent<bool> onScale;
        [Space]
        [SerializeField] private UnityEvent onScaleUp;
        [SerializeField] private UnityEvent onScaleDown;
        [SerializeField] private UnityEvent onScaleUpDone;

        [Header("Vfx")]
        [SerializeField] private OneShotAudio scaleUpAudio;
        [SerializeField] private OneShotAudio scaleDownAudio;
        [SerializeField] private VfxScaleModule scale;

        [Header("References")]
        [SerializeField] private Canvas canvas;
        [SerializeField] private Shadow shadow;
        
        /// <summary>
        /// True during the double-click window opened by a first press.
        /// </summary>
        private bool readyToScale;
        private ScaleStatus scaleStatus;
        
        private bool originalOverrideSorting;
        private Vector3 originalScale;
        private Vector3 originalPosition;
        private Vector3 originalRotation;
        
        private bool isMouseHover;
        
        public static IScalable LastScalable { get; set; }
        
        #region Unity Callbacks

            private void OnValidate()
            {
                if (canvas == null)
                {
                    canvas = GetComponent<Canvas>();
                }
            }

            private void Awake()
            {
                // canvas must be assigned by now, and OnValidate fills it in the editor.
                // originalScale is read once here and reused by every scale-down.
                originalScale = transform.localScale;
                originalOverrideSorting = canvas.overrideSorting;
            }

            private void OnDestroy()
            {
                // Clears the slot only when this object holds it.
                if (LastScalable == this)
                {
                    LastScalable = null;
                }
            }

        #endregion
        
        #region Trigger
            
            public void OnPointerEnter()
            {
                // Hover scaling is skipped while the item is enlarged or enlarging, so it does not
                // fight the scale tween; during a scale-down it still plays.
                switch (scaleStatus)
                {
                    case ScaleStatus.SCALED_UP:
                    case ScaleStatus.SCALING_UP:
                        return;
                }
                
                scale.Scale(false);
                
                isMouseHover = true;
            }
            public void OnPointerExit()
            {
                scale.Rewind();
                
                isMouseHover = false;
            }
            
            
            
            [UsedImplicitly]
            public void ObjectFieldButtonPressed()
            {
                // The first press only arms the window for doubleClickTime seconds, and any press
                // while it is armed calls Scale. Example: with the default 0.3 s, presses 0.2 s
                // apart toggle the scale, while presses 0.4 s apart do not.
                if (!readyToScale)
                {
                    readyToScale = true;
                    StartCoroutine(DoubleClickTimer(doubleClickTime));
                    return;
                }
                Scale();
            }
            public void ScaleDown()
            {
                // Acts only from the settled state; calls made during a tween are ignored.
                if (scaleStatus != ScaleStatus.SCALED_UP)
                {
                    return;
                }
                ScaleDownInternal();
            }
            public void ScaleUp()
            {
                if (scaleStatus != ScaleStatus.SCALED_DOWN)
                {
                    return;
                }
                ScaleUpInternal();
            }
            [UsedImplicitly]
            public void Scale()
            {
                switch (scaleStatus)
                {
                    // A running scale-up can be reversed, a running scale-down is left to finish,
                    // and an undefined status throws.
                    case ScaleStatus.SCALED_DOWN:   ScaleUpInternal();      break;
                    case ScaleStatus.SCALED_UP:     ScaleDownInternal();    break;
                    case ScaleStatus.SCALING_UP:    ScaleDownInternal();    break;
                    case ScaleStatus.SCALING_DOWN: break;
                    
                    default: throw new System.ArgumentOutOfRangeException();
                }
            }
            [UsedImplicitly]
            public void Close()
            {
                if (scaleStatus != ScaleStatus.SCALED_UP)
                {
                    return;
                }
                ScaleDownInternal();
            }
            
            private void ScaleUpInternal()
            {
                transform.SetAsLastSibling();
                
                scaleStatus = ScaleStatus.SCALING_UP;
                
                scale.Rewind();

                // Captured before any tween starts, so ScaleDownInternal returns the item to where
                // it lay and how it was turned.
                originalPosition = transform.localPosition;
                originalRotation = transform.rotation.eulerAngles;
                
                // The target scale is absolute, scaleFactor on every axis, not a multiple of
                // originalScale.
                transform.DOScale(Vector3.one * scaleFactor, scaleTime);
                transform.DORotate(Vector3.zero, scaleTime);
                transform.DOLocalMove(scaleUpPosition, scaleTime).OnComplete(()=>
                {
                    // A scale-down that began during the tween keeps its own status.
                    if (scaleStatus != ScaleStatus.SCALING_UP)
                    {
                        return;
                    }
                    scaleStatus = ScaleStatus.SCALED_UP;
                    
                    onScaleUpDone.Invoke();
                });
                
                onScale.Invoke(false);
                onScaleUp.Invoke();
                
                AudioManager.Instance.Play(scaleUpAudio);
                
                if (shadow != null)
                {
                    shadow.enabled = false;    
                }
                
                // With overrideSorting, a nested canvas uses its own sort order, so the enlarged
                // item draws over its siblings; ScaleDownInternal restores the stored setting.
                canvas.overrideSorting = true;
                
                // Shrinks the previously enlarged or enlarging item; it clears LastScalable before
                // this line sets it.
                LastScalable?.Scale();
                
                LastScalable = this;
            }
            
            private void ScaleDownInternal()
            {
                scaleStatus = ScaleStatus.SCALING_DOWN;
                
                transform.DOScale(originalScale, scaleTime);
                transform.DORotate(originalRotation, scaleTime);
                transform.DOLocalMove(originalPosition, scaleTime).OnComplete(()=>
                {
                    // The status settles only when the move tween ends. Hover scaling resumes if
                    // the pointer stayed over the item, and the shadow turned off on scale-up
                    // comes back.
                    scaleStatus = ScaleStatus.SCALED_DOWN;
                    if (isMouseHover)
                        scale.Scale(true);
                    if (shadow != null)
                    {
                        shadow.enabled = true;
                    }
                });
                
                onScale.Invoke(true);
                onScaleDown.Invoke();
                
                AudioManager.Instance.Play(scaleDownAudio);
                
                canvas.overrideSorting = originalOverrideSorting;
                
                // Frees the single enlarged slot, whether reached directly or through another
                // item's scale-up.
                LastScalable = null;
            }
            
            
            
            public bool GetScaleStatus()
            {
                // Counts a scale-up in progress as up, but not a scale-down.
                return scaleStatus == ScaleStatus.SCALED_UP || scaleStatus == ScaleStatus.SCALING_UP;
            }

        #endregion

        private IEnumerator DoubleClickTimer(float time)
        {
            yield return new WaitForSeconds(time);
            // Closes the double-click window after the delay.
            readyToScale = false;
        }
        
        /// <summary>
        /// Settled states alternate with their in-progress tween states, and Scale's switch covers
        /// all four.
        /// </summary>
        private enum ScaleStatus
        {
            SCALED_DOWN,
            SCALING_UP,
            SCALED_UP,
            SCALING_DOWN,
        }
        
        /// <summary>
        /// Serializable, so Unity stores its three sprite slots as one Inspector group.
        /// </summary>
        [System.Serializable]
        private class ButtonSpriteContainer
        {
            [SerializeField] public Sprite normal;
            [SerializeField] public Sprite highlighted;
            [SerializeField] public Sprite pressed;
        }
    }
}
