/*
 * Sets this object's Canvas sorting layer to the configured name on Awake, and does nothing if no
 * Canvas is attached.
 */
using UnityEngine;

namespace Mail
{
    public class DropdownCanvasWorkaround : MonoBehaviour
    {
        [SerializeField] private string sortingLayerName;

        private void Awake()
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas != null)
            {
                canvas.sortingLayerName = sortingLayerName;
            }
        }
    }
}
