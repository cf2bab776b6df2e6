using TMPro;
using UnityEngine;

namespace Notebook
{

    public class TrashCategoryText : MonoBehaviour
    {

        [SerializeField]
        private TextMeshProUGUI text;

        /// <summary>
        /// Update the category text
        /// </summary>
        /// <param name="text">New text</param>
        public void UpdateText(string text) => this.text.text = text;
    }
}
