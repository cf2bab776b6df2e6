/*
 * Spawns a printed copy of the selected mail's attachment when the print event fires, closing the
 * mail bubble first.
 */
using System;
using UnityEngine;
using Plugins.ScriptableVariables;

namespace DeskObjects.Textbook
{
    public class Printer : MonoBehaviour
    {
        [Header("Variables")]
        [SerializeField] private EventReader onPrintAttachment;
        [SerializeField] private Plugins.ScriptableVariables.Generated.IncomingMail.IncomingMailReader selectedMail;
        [SerializeField] private BoolWriter mailBubbleOpen;
        [SerializeField] private Transform parent;
        [SerializeField] private Transform[] printPositions;
        
        private void Awake()
        {
            onPrintAttachment.AutoBindListener(Print);
        }

        private void Print()
        {
            // An unprintable attachment leaves the bubble open and spawns nothing.
            if (!selectedMail.Value.AttachmentPrintable)
            {
                return;
            }
            
            mailBubbleOpen.Value = false;
            Instantiate(selectedMail.Value.PrintAttachment(), GetPrintPosition, Quaternion.identity, parent);
        }
        
        /// <summary>
        /// Integer Random.Range excludes its upper bound, so any entry can be picked; the array
        /// needs at least one entry.
        /// </summary>
        private Vector3 GetPrintPosition => printPositions[UnityEngine.Random.Range(0, printPositions.Length)].position;
    }
}
