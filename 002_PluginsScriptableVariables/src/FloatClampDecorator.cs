/*
 * Clamps float values between the FloatValue of two NumericComponent references and dispatches
 * EventVars when a bound is reached or left. The atMin and atMax flags record whether the last
 * result sat on a bound, so a reached event fires once per arrival and later values at that bound
 * stay silent. Both flags start false, so the first value at a bound raises its reached event. On
 * destroy it also destroys both referenced NumericComponents.
 */
using UnityEngine;

namespace Plugins.ScriptableVariables
{
  public class FloatClampDecorator : BaseDecorator<float>
  {
    [SerializeField]
    private NumericComponent minValue;
    
    [SerializeField]
    private NumericComponent maxValue;

    [SerializeField]
    private EventVar onMinValueReached;

    [SerializeField]
    private EventVar onNoLongerAtMinValue;

    [SerializeField]
    private EventVar onMaxValueReached;

    [SerializeField]
    private EventVar onNoLongerAtMaxValue;

    private bool atMin;
    private bool atMax;

    public override float ValueChanged(float newValue, float originalValue)
    {
      // Example with min 0, max 10 and atMax true: newValue -5 clears atMax, sends
      // no-longer-at-max, sets atMin, sends min-reached and returns 0.
      if (newValue <= minValue.FloatValue)
      {
        // A value that drops from max straight to min leaves max first.
        if (atMax)
        {
          atMax = false;
          DispatchOnNoLongerAtMaxValue();
        }

        if (atMin)
        {
          return minValue.FloatValue;
        }

        atMin = true;
        DispatchOnMinValueReached();

        return minValue.FloatValue;
      }

      // A following value of 3 then clears atMin, sends no-longer-at-min and, being below 10 with
      // atMax false, comes back as 3.
      if (atMin && newValue > minValue.FloatValue)
      {
        atMin = false;
        DispatchOnNoLongerAtMinValue();
      }

      if (newValue >= maxValue.FloatValue)
      {
        if (atMax)
        {
          return maxValue.FloatValue;
        }

        atMax = true;
        DispatchOnMaxValueReached();

        return maxValue.FloatValue;
      }

      if (atMax && newValue < maxValue.FloatValue)
      {
        atMax = false;
        DispatchOnNoLongerAtMaxValue();
      }

      return newValue;
    }

    private void DispatchOnMinValueReached()
    {
      if (onMinValueReached != null)
      {
        onMinValueReached.Dispatch();
      }
    }

    private void DispatchOnMaxValueReached()
    {
      if (onMaxValueReached != null)
      {
        onMaxValueReached.Dispatch();
      }
    }

    private void DispatchOnNoLongerAtMinValue()
    {
      if (onNoLongerAtMinValue != null)
      {
        onNoLongerAtMinValue.Dispatch();
      }
    }

    private void DispatchOnNoLongerAtMaxValue()
    {
      if (onNoLongerAtMaxValue != null)
      {
        onNoLongerAtMaxValue.Dispatch();
      }
    }

    /// <summary>
    /// The true argument lets DestroyImmediate remove the referenced objects even when they are
    /// assets.
    /// </summary>
    private void OnDestroy()
    {
      if (minValue != null)
      {
        DestroyImmediate(minValue, true);
      }

      if (maxValue != null)
      {
        DestroyImmediate(maxValue, true);
      }
    }
  }
}
