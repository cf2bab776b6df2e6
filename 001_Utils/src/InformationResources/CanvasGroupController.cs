/*
 * Lets other code set the alpha of the CanvasGroup on the same object, and does nothing if Awake
 * found no CanvasGroup.
 */
using UnityEngine;

namespace InformationResources
{
    public class CanvasGroupController: MonoBehaviour
    {
        private CanvasGroup _canvasGroup;

        private void Awake()
        {
            _canvasGroup = transform.GetComponent<CanvasGroup>();
        }

        public void SetCanvasGroupAlpha(float newAlpha)
        {
            if(!_canvasGroup) return;
        
            _canvasGroup.alpha = newAlpha;
        }
    }
}
