/*
 * Tints the marker image on an evidence card with a category colour, and can switch that image's
 * object off.
 */
using Plugins.ScriptableVariables;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Evidence
{
    public class EvidenceIcon : MonoBehaviour
    {
        [FormerlySerializedAs("favIcon")] [SerializeField] private Image icon;


        public void Initialize(Color color)
        {
            icon.color = color;
        }

        public void Hide()
        {
            icon.gameObject.SetActive(false);
        }
    }
}
