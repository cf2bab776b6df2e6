/*
 * Holds a reference to an evidence card and to a rating display made of a background image and a
 * text. The private Enable and Disable switch both graphics on or off together.
 */
using DG.Tweening;
using Plugins.ScriptableVariables;
using UnityEngine;
using UnityEngine.UI;

namespace Evidence
{
    public class EvidenceRatingView : MonoBehaviour
    {
        [SerializeField] private Evidence evidence;
        [SerializeField] private Image background;
        [SerializeField] private Text text;

        public void UpdateDisplayedRating()
        {
            
        }

        private void Disable()
        {
            text.enabled = false;
            background.enabled = false;
        }
        
        private void Enable()
        {
            text.enabled = true;
            background.enabled = true;
        }
    }
}
