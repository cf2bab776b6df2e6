/*
 * Shows either a page number or a day-and-month label in a TextMeshPro text; SetNumber writes only
 * on its first call, while Initialize and SetText overwrite the text every time.
 */
using Plugins.ScriptableVariables;
using TMPro;
using UnityEngine;

namespace DeskObjects.Textbook {
    public class AttachmentNumber : MonoBehaviour {
        [SerializeField] TextMeshProUGUI textMesh;
        [SerializeField] IntWriter day;
        [SerializeField] StringReader month;
        bool isNumberInitialized;

        public void SetNumber(int number) {
            // Once set, later numbers are ignored, though SetText or Initialize can still replace
            // the text.
            if (isNumberInitialized) return;
            textMesh.SetText("{0}", number);
            isNumberInitialized = true;
        }

        public void SetActive(bool isActive) { gameObject.SetActive(isActive); }

        public void Initialize() => SetText($"{day.Value}\\n{month.Value}");

        public void SetText(string text) { textMesh.SetText(text); }
    }
}
