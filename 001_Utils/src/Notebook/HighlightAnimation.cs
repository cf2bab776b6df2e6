/*
 * Makes a UI element pulse from Start on by looping a 0.4 second punch-scale tween indefinitely,
 * started after a 0.3 second delay.
 */
using DG.Tweening;
using UnityEngine;

namespace Notebook
{

    public class HighlightAnimation : MonoBehaviour
    {

        // -- Unity Methods --
        
        private void Start()
        {
            GetComponent<RectTransform>().DOPunchScale(Vector3.one * 0.07f, 0.4f)
                                         .SetLoops(-1)
                                         .SetDelay(0.3f);
        }
    }
}
