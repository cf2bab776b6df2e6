/*
 * A tab button for one notebook category. Selecting it raises its canvas above the others, slides
 * its content ten units left, opens the matching page and plays a sound. A static field shared by
 * all tabs tracks the last selected tab, so selecting a new tab slides the previous one back and
 * restores its sorting order.
 */
using DG.Tweening;
using SO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils.Audio;

namespace Notebook
{

    public class NotebookPageNavigationButton : Button
    {

        [SerializeField]
        private CategoryType category;

        [SerializeField]
        private Canvas canvas;

        [SerializeField]
        private RectTransform content;

        // sound
        [SerializeField]
        private OneShotAudio onSelectedSound;

        private Tween slideOutTween;
        private Tween slideInTween;
        private int defaultSortingOrder;
        private static NotebookPageNavigationButton lastSelected;

        // -- Properties --

        public CategoryType Type => category;


        // -- Methods --

        public void UpdateColor()
        {
            if (category != null)
            {
                targetGraphic.color = category.Color;
            }
        }

        // -- Overridden Methods --

        protected override void Awake()
        {
            base.Awake();
            defaultSortingOrder = canvas.sortingOrder;

            Vector2 posLeft = content.anchoredPosition;
            posLeft.x -= 10;

            // Both tweens are created once, paused and kept alive, so each selection can restart
            // them. The slide-in target is the starting position captured here.
            slideInTween  = content.DOAnchorPos(content.anchoredPosition, 0.1f)
                                   .SetAutoKill(false).Pause();
            slideOutTween = content.DOAnchorPos(posLeft, 0.1f)
                                   .SetAutoKill(false).Pause();
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);

            // Reselecting the current tab stops after the base handling, so the page is not
            // reopened and the sound does not replay.
            if (lastSelected == this)
            {
                return;
            }

            canvas.sortingOrder = 9;
            slideInTween.Pause();
            slideOutTween.Restart();

            Notebook.Instance.OpenPage(category);

            if (lastSelected != null)
            {
                lastSelected.Deselect();
            }

            lastSelected = this;
            //sound on selected
            AudioManager.Instance.Play(onSelectedSound);
        }

        private void Deselect()
        {
            canvas.sortingOrder = defaultSortingOrder;
            slideOutTween.Pause();
            slideInTween.Restart();
        }
    }
}
