/*
 * Lets a UI object on a canvas be dragged with the mouse so that the point it was grabbed at stays
 * under the pointer. The object is kept inside the canvas and tilts slightly as it moves.
 * OnBeginDrag records the object-to-pointer offset and enlarges the object. Each OnDrag converts
 * the mouse to canvas-local space, adds that offset, limits the result with ClampToScreen and
 * tilts the object with HandleRotation. OnEndDrag restores the scale. lastPosition carries the
 * previous pointer position from one call to the next, and Enable switches all three handlers on
 * or off together.
 */
using JetBrains.Annotations;
using Utils.Audio;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DeskObjects
{
    public class DragableDeskObject : Selectable, IDragHandler, IEndDragHandler, IBeginDragHandler
    {
        /// <summary>
        /// Scratch buffer for GetWorldCorners. Being static, every ClampToScreen call on every
        /// instance reuses it instead of allocating; each call fills and reads it within one pass.
        /// </summary>
        private static readonly Vector3[] Corners = new Vector3[4];
        
        [SerializeField] private OneShotAudio dragAudio;
        [SerializeField] private OneShotAudio dropAudio;
        
        [Header("Settings")]
        [SerializeField] private bool isRotatable = true;
        [SerializeField] private bool randomRotate = true;
        /// <summary>
        /// Upper bound in degrees of the random jitter per drag event; the fixed 0.25 step in
        /// HandleRotation does not use it.
        /// </summary>
        [SerializeField] private float rotationRate = 0.25f;
        /// <summary>
        /// Allowed tilt in degrees, with x as the minimum and y as the maximum, compared against
        /// the angle folded into -180..180.
        /// </summary>
        [SerializeField] private Vector2 clampRotation = new Vector2(-25f,25f);
        
        private bool canDrag = true;
        
        private RectTransform rectTransform;
        private Camera camera;
        private Canvas canvas;
        private RectTransform canvasRect;
        
        private Vector3 lastPosition;
        /// <summary>
        /// Object position minus pointer position at drag start, both in canvas-local space.
        /// </summary>
        private Vector2 offset;
        private Vector3 originalScale;

        protected override void Start()
        {
            base.Start();
            
            originalScale = transform.localScale;
            // The direct parent must carry the Canvas; its RectTransform is the space that all
            // pointer positions are converted into.
            canvas = transform.parent.GetComponent<Canvas>();
            rectTransform = GetComponent<RectTransform>();
            camera = Camera.main;
            canvasRect = canvas.GetComponent<RectTransform>();
            
            var dragEntry = new EventTrigger.Entry {eventID = EventTriggerType.Drag};
            dragEntry.callback.AddListener(data => OnDrag(data as PointerEventData));
            var beginDragEntry = new EventTrigger.Entry {eventID = EventTriggerType.BeginDrag};
            beginDragEntry.callback.AddListener(data => OnBeginDrag(data as PointerEventData));
            var endDragEntry = new EventTrigger.Entry {eventID = EventTriggerType.EndDrag};
            endDragEntry.callback.AddListener(data => OnEndDrag(data as PointerEventData));
            var pointerUpEntry = new EventTrigger.Entry {eventID = EventTriggerType.PointerUp};
            pointerUpEntry.callback.AddListener(data => OnEndDrag(data as PointerEventData));
            
            // GetComponentInChildren also checks this object itself. Entries added to that trigger
            // route the drag events it receives to the handlers below; without a trigger, the
            // handlers still get events through the drag interfaces.
            var eventTrigger = GetComponentInChildren<EventTrigger>();
            
            if (eventTrigger == null)
            {
                return;
            }
            
            eventTrigger.triggers.Add(dragEntry);
            eventTrigger.triggers.Add(beginDragEntry);
            eventTrigger.triggers.Add(endDragEntry);
        }
        
        [UsedImplicitly]
        public void ResetRotation()
        {
            rectTransform.rotation = Quaternion.identity;
            
            transform.SetAsLastSibling();
        }
        
        public void Enable(bool value)
        {
            canDrag = value;
        }
        
        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!canDrag) { return; }
            
            AudioManager.Instance.Play(dragAudio);
            
            // Enlarges the object by 20% while it is held; OnEndDrag resets it to the scale
            // captured in Start.
            transform.localScale = originalScale * 1.2f;
            
            if(!RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Input.mousePosition, camera, out var newPosition))
            {
                return;
            }
            
            var localPosition = transform.localPosition;
            // Example: an object at (100, 50) and a pointer at (120, 40) give offset (-20, 10).
            // Dragging the pointer to (200, 40) then places the object at (180, 50), so the object
            // does not jump to center on the pointer.
            offset = new Vector2(localPosition.x, localPosition.y) - newPosition;
            
            lastPosition = newPosition;
        }
        public void OnEndDrag(PointerEventData eventData)
        {
            if (!canDrag) { return; }
            
            AudioManager.Instance.Play(dropAudio);
            
            transform.localScale = originalScale;
        }
        public void OnDrag(PointerEventData eventData)
        {
            if (!canDrag) { return; }

            if(!RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Input.mousePosition, camera, out var newPosition))
            {
                return;
            }

            var targetPosition = newPosition + offset;
            targetPosition = ClampToScreen(targetPosition);
            
            rectTransform.localPosition = targetPosition;
            
            // Runs before lastPosition is updated, because it compares the old and new pointer x.
            HandleRotation(newPosition);
            
            lastPosition = newPosition;
        }

        private void HandleRotation(Vector3 position)
        {
            if (!isRotatable) { return; }
            
            // Moving left adds 0.25 degrees; any other movement, including none, subtracts 0.25.
            rectTransform.Rotate(0.0f, 0.0f, lastPosition.x > position.x ? 0.25f : -0.25f);
            
            var angle = rectTransform.eulerAngles.z;
            // eulerAngles.z lies in 0..360, and folding it to -180..180 lets a negative bound
            // work. Example: 340 becomes -20 and stays; 320 becomes -40 and is clamped to -25 with
            // the defaults.
            if (angle > 180f)
            {
                angle -= 360f;
            }
            angle = Mathf.Clamp(angle, clampRotation.x, clampRotation.y);
            rectTransform.rotation = Quaternion.Euler(0f, 0f, angle);
            
            if (randomRotate)
            {
                // Jitters only when the pointer moved since the last drag event, both canvas-local.
                var magnitude = (lastPosition - new Vector3(position.x, position.y, 0)).magnitude;
                
                if (magnitude > 0.05f)
                {
                    rectTransform.Rotate(0f, 0f, Random.Range(-rotationRate,rotationRate));
                }    
            }
        }
        
        private Vector2 ClampToScreen(Vector2 newPos)
        {
            // v0 = bottom left , v1 = top left , v2 = top right , v3 = bottom right
            canvasRect.GetWorldCorners(Corners);
            
            for (var i = 0; i < Corners.Length; i++)
            {
                Corners[i] = camera.WorldToScreenPoint(Corners[i]);
            }
            
            var clickedPointOnCanvas = newPos;
            
            // Because min and max start at the point itself, a side whose conversion fails leaves
            // that axis unclamped.
            var minX = clickedPointOnCanvas.x;
            var maxX = clickedPointOnCanvas.x;
            var minY = clickedPointOnCanvas.y;
            var maxY = clickedPointOnCanvas.y;
            
            var objSize = rectTransform.sizeDelta; // size of the obj you want to drag
            // The screen corners are converted back into canvas-local space and inset by half the
            // object size, so the object's edges stay inside rather than just its center. Example:
            // a bottom-left of (-960, -540) and a size of (200, 100) give minX -860 and minY -490.
            if(RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Corners[0], camera, out var bottomLeftLocal))
            {
                minX = bottomLeftLocal.x + objSize.x / 2;
                minY = bottomLeftLocal.y + objSize.y / 2;
            }

            if(RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Corners[2], camera, out var topRightLocal))
            {
                maxX = topRightLocal.x - objSize.x / 2;
                maxY = topRightLocal.y - objSize.y / 2;
            }
        
            newPos.x = Mathf.Clamp(clickedPointOnCanvas.x, minX, maxX);
            newPos.y = Mathf.Clamp(clickedPointOnCanvas.y, minY, maxY);
            return newPos;
        }
    }
}
