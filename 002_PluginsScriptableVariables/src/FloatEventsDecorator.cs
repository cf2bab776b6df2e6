/*
 * Returns float values unchanged and dispatches an increased or decreased EventVar by comparing
 * the new value with the original.
 */
using UnityEngine;

namespace Plugins.ScriptableVariables
{
  public class FloatEventsDecorator : BaseDecorator<float>
  {
    [SerializeField]
    private EventVar valueIncreased;

    [SerializeField]
    private EventVar valueDecreased;

    /// <summary>
    /// Equal values dispatch nothing; with valueIncreased unset, an increase also dispatches
    /// nothing, because the else branch needs a decrease.
    /// </summary>
    public override float ValueChanged(float newValue, float originalValue)
    {
      if (valueIncreased != null && newValue > originalValue)
      {
        valueIncreased.Dispatch();
      }

      else if (valueDecreased != null && newValue < originalValue)
      {
        valueDecreased.Dispatch();
      }

      return newValue;
    }
  }
}
