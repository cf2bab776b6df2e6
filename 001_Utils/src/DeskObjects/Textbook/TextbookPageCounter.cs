/*
 * Holds the current and maximum page numbers for a localized counter and refreshes its text when
 * both are set.
 */
using UnityEngine;

namespace DeskObjects.Textbook
{
    public class TextbookPageCounter : MonoBehaviour
    {
        [SerializeField] private UnityEngine.Localization.Components.LocalizeStringEvent stringEvent;
        
        public int Current { get; set; }
        public int Max { get; set; }

        public void Initialize(int current, int max)
        {
            Current = current;
            Max = max;
            stringEvent.StringReference.RefreshString();
        }
    }
}
