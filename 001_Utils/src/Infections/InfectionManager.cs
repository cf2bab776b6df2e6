/*
 * Turns a day-indexed table of infection figures into daily and running totals each time the
 * day-ended event fires. ProcessPatients reads the current day and asks InfectionSettings for that
 * day's EHEC count (only when EHEC is enabled), HUS count and death count. It passes each count
 * through UpdateVariable, which writes today's value, folds in and clears any extra count queued
 * in the matching additional writer, then adds today's value to the total. The cured count is
 * derived last, from today's EHEC figure times the day's cure rate, so it has to run after the
 * EHEC update.
 */
using Plugins.ScriptableVariables;
using UnityEngine;

namespace Infections
{
    public class InfectionManager : MonoBehaviour
    {
        [Header("Day"), SerializeField] private EventReader onDayEnded;
        [SerializeField] private IntReader dayNumber;
        
        [Header("Total"), SerializeField] private IntWriter totalInfectedEhec;
        [SerializeField] private IntWriter totalInfectedHus;
        [SerializeField] private IntWriter totalCured;
        [SerializeField] private IntWriter totalDead;

        [Header("Today"), SerializeField] private IntWriter todayInfectedEhec;
        [SerializeField] private IntWriter todayInfectedHus;
        [SerializeField] private IntWriter todayCured;
        [SerializeField] private IntWriter todayDead;        
        
        [Header("Additional"), SerializeField] private IntWriter additionalNewInfectionsEhec;
        [SerializeField] private IntWriter additionalNewInfectionsHus;
        [SerializeField] private IntWriter additionalNewDead;

        [Header("Settings"), SerializeField] private BoolReader enableEhec;
        [SerializeField] private InfectionSettings infectionSettings;

        private int CurrentDay => dayNumber.Value;

        private void Awake()
        {
            onDayEnded.AutoBindListener(ProcessPatients);
        }

        private void ProcessPatients()
        {            
            if (enableEhec.Value)
            {
                UpdateVariable(todayInfectedEhec, infectionSettings.GetEhecInfectionData(CurrentDay), totalInfectedEhec, additionalNewInfectionsEhec);
            }

            UpdateVariable(todayInfectedHus, infectionSettings.GetHusInfectionData(CurrentDay), totalInfectedHus, additionalNewInfectionsHus);
            UpdateVariable(todayDead, infectionSettings.GetDeathInfectionData(CurrentDay), totalDead, additionalNewDead);
            // Example: 40 EHEC infections today and a rate of 0.25 give RoundToInt(10.0) = 10
            // cured. No additional writer is passed, so nothing extra is folded in.
            UpdateVariable(todayCured, Mathf.RoundToInt(todayInfectedEhec.Value * infectionSettings.GetCuredInfectionData(CurrentDay)), totalCured);
        }

        /// <summary>
        /// Today's value is overwritten rather than accumulated, so the previous day's figure is
        /// replaced. The total keeps growing by each day's final value.
        /// </summary>
        private void UpdateVariable(IntWriter todayVar, int todayNumber, IntWriter totalVar, IntWriter todayAdditionalVar = null)
        {
            todayVar.Value = todayNumber;

            if (todayAdditionalVar != null)
            {
                todayVar.Value += todayAdditionalVar.Value;
                // Clearing after use stops an extra count from being added again on the next day.
                todayAdditionalVar.Value = 0;
            }

            totalVar.Value += todayVar.Value;
        }
    }
}
