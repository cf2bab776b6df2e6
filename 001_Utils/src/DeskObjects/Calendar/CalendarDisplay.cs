/*
 * Each time the day-ended event fires, spawns a flip page at this object's position and rotation
 * as its child; that page animates and then destroys itself.
 */
using DG.Tweening;
using Plugins.ScriptableVariables;
using UnityEngine;
using TMPro;
using UnityEngine.Serialization;

namespace DeskObjects.Calendar
{
    public class CalendarDisplay : MonoBehaviour
    {
        [SerializeField] private GameObject flipPagePrefab;
        [SerializeField] private EventReader onDayEnded;

        public void Awake()
        {
            onDayEnded.AutoBindListener(FlipAnimation);
        }

        private void FlipAnimation()
        {
            Instantiate(flipPagePrefab, transform.position, transform.rotation, gameObject.transform);
        }
    }
}
