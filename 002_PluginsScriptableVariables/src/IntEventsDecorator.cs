/*
 * Returns int values unchanged and dispatches an increased or decreased EventVar by comparing the
 * new value with the original.
 */
using UnityEngine;

namespace Plugins.ScriptableVariables
{
  public class IntEventsDecorator : BaseDecorator<int>
  {
    [SerializeField]
    private EventVar valueIncreased;

    [SerializeField]
    private EventVar valueDecreased;

    /// <summary>
    /// Equal values dispatch nothing; with valueIncreased unset, an increase also dispatches
    /// nothing, because the else branch needs a decrease.
    /// </summary>
    public override int ValueChanged(int newValue, int originalValue)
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
