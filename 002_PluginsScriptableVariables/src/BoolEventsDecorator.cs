/*
 * Passes bool values through unchanged and dispatches an EventVar when the value turns true or
 * turns false.
 */
using UnityEngine;

namespace Plugins.ScriptableVariables
{
  public class BoolEventsDecorator : BaseDecorator<bool>
  {
    [SerializeField]
    private EventVar valueChangedToTrue;

    [SerializeField]
    private EventVar valueChangedToFalse;

    /// <summary>
    /// The two tests exclude each other, so at most one event fires; equal values fire none.
    /// </summary>
    public override bool ValueChanged(bool newValue, bool originalValue)
    {
      if (newValue && !originalValue && valueChangedToTrue != null)
      {
        valueChangedToTrue.Dispatch();
      }

      if (!newValue && originalValue && valueChangedToFalse != null)
      {
        valueChangedToFalse.Dispatch();
      }

      return newValue;
    }
  }
}
