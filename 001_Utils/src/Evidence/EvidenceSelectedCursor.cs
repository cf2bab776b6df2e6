/*
 * Shows the heading and category colour of the selected evidence in a single UI element that
 * follows the mouse while evidence is dragged. The first instance becomes the static Instance and
 * starts hidden. Selecting evidence or starting a drag shows it, and ending a drag hides it.
 * OnDragEvidence places it in the local space of the CustomCursor.Instance canvas. The held
 * evidence outlives hiding until RemoveEvidence clears it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.UI;
using Plugins.ScriptableVariables;

namespace Evidence
{
    public class EvidenceSelectedCursor : MonoBehaviour
    {
        public static EvidenceSelectedCursor Instance { get; private set; }

        [SerializeField] private EventWriter onEvidenceDrop;
        [SerializeField] private TextMeshProUGUI textMesh;
        [SerializeField] private Image background;

        private CanvasGroup canvasGroup;
        private Camera camera;
        private Evidence evidence;

        /// <summary>
        /// Returns false only when nothing is held, since the reference is not cleared when the
        /// cursor fades out.
        /// </summary>
        public bool TryGetEvidence(out Evidence evidence)
        {
            evidence = this.evidence;
            return evidence != null;
        }

        public void RemoveEvidence() => evidence = null;

        private void Awake()
        {
            // A later copy destroys its own GameObject and leaves Instance pointing at the first.
            if (Instance != null)
            {
                Destroy(gameObject);

                return;
            }
            Instance = this;
            
            canvasGroup = GetComponent<CanvasGroup>();
            // Starts invisible and not blocking raycasts, so it does not catch pointer events
            // meant for what lies under it.
            FadeOut();
            
            camera = Camera.main;
        }

        private void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
        }

        /// <summary>
        /// With null, the previous evidence, text and colour stay and the cursor is only shown
        /// again.
        /// </summary>
        public void OnEvidenceSelected(Evidence data = null)
        {
            if (data != null)
            {
                evidence = data;
                textMesh.text = data.EvidenceData.Heading;

                var color = data.EvidenceData.category.Color;
                // Keeps the background's own alpha, so only the hue comes from the category.
                color.a = background.color.a;
                background.color = color;
            }

            FadeIn();
        }

        public void OnBeginEvidenceToDrag()
        {
            FadeIn();
        }

        private void FadeOut()
        {
            canvasGroup.blocksRaycasts = false;
            canvasGroup.alpha = 0.0f;
        }

        public void OnEndEvidenceToDrag()
        {
            FadeOut();
        }

        public void FadeIn()
        {
            canvasGroup.blocksRaycasts = true;
            canvasGroup.alpha = 1.0f;
        }

        public void OnDragEvidence(PointerEventData eventData)
        {
            // If the mouse position cannot be mapped onto the canvas rectangle, the cursor keeps
            // its last position.
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(
                (RectTransform)CustomCursor.Instance.Canvas.transform,
                Input.mousePosition,
                camera,
                out var localPoint))
                return;

            transform.localPosition = localPoint;
        }
    }
}
