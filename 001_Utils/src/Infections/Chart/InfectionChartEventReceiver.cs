/*
 * On each trigger event, reads four counters and passes them as a new column to the
 * InfectionChartManager on the same object.
 */
using Plugins.ScriptableVariables;
using UnityEngine;

namespace Infections.Chart
{
    [RequireComponent(typeof(InfectionChartManager))]
    public class InfectionChartEventReceiver : MonoBehaviour
    {
        [SerializeField] private EventReader triggerEvent;
        
        [SerializeField] private IntReader ehecVar;
        [SerializeField] private IntReader husVar;
        [SerializeField] private IntReader curedVar;
        [SerializeField] private IntReader deathVar;

        [SerializeField, HideInInspector] private InfectionChartManager manager;
        
        private void Awake()
        {
            triggerEvent.AutoBindListener(AddColumn);
        }

        private void AddColumn()
        {
            // The argument order follows AddColumn's signature, with death before cured.
            manager.AddColumn(ehecVar.Value, husVar.Value, deathVar.Value, curedVar.Value);
        }

        private void OnValidate()
        {
            // Runs in the editor. The reference is serialized but hidden, and RequireComponent
            // guarantees the manager is present.
            manager = GetComponent<InfectionChartManager>();
        }
    }
}
