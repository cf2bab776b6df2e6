/*
 * Draws an animated highlight bar behind a piece of evidence text. Initialize places and tints the
 * bar and grows it from zero width to full size. FadeOut reverses a fade-in tween that is built
 * once in Awake.
 */
using System;
using DeskObjects.EvidenceText;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace InformationResources.EvidenceCollection
{
    public class LinkBackground : MonoBehaviour
    {
        [SerializeField] private CanvasGroup canvasGroup;
        [SerializeField] private Image background;        
        [SerializeField] private RectTransform rectTransform;
        [SerializeField] private float alpha = 0.5f;
        
        private Tween tween;

        private void OnValidate()
        {
            background ??= GetComponent<Image>();
            rectTransform ??= GetComponent<RectTransform>();
        }

        public Tween Initialize(Vector3 position, Vector3 size, Color color, float delay, Action onComplete = null)
        {
            // Moving the bar to first sibling draws it behind the other children of its parent.
            transform.SetAsFirstSibling();
            
            // With the left-middle pivot set below, lowering the bar by half its height makes the
            // passed y its top edge.
            position.y -= size.y / 2f;
            // Alpha is scaled by the base alpha jittered by up to 0.1 either way. A base of 0.5
            // gives a factor between 0.4 and 0.6, so neighbouring bars differ slightly.
            color.a *= alpha + UnityEngine.Random.Range(-0.1f, 0.1f);

            // Starting one unit left and widening by two makes the bar overhang each end by one
            // unit.
            position.x -= 1;
            size.x += 2;
            
            rectTransform.position = position;
            rectTransform.pivot = new Vector2(0f, 0.5f);
            rectTransform.sizeDelta = new Vector2(0, size.y);
            background.color = color;

            return rectTransform.DOSizeDelta(size, EvidenceText.DrawDuration).SetDelay(delay).OnComplete(() => onComplete?.Invoke());
        }

        private void Awake()
        {
            // Kept alive with SetAutoKill(false) so that FadeOut can later play it backwards.
            tween = canvasGroup.DOFade(1f, 0.1f).SetAutoKill(false);
        }

        public void FadeOut()
        {
            tween.PlayBackwards();
        }
    }
}
