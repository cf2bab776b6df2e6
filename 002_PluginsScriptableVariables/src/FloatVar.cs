/*
 * Float variable asset whose arithmetic helpers each read Value, apply one operation and write the
 * result back.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
	[CreateAssetMenu(menuName = "Scriptable Variables/Float/Variable")]
  	public class FloatVar : ScriptableVar<float>
  	{
		[UsedImplicitly]
	    private const string DisplayType = "Float";

    public void Add(float amount)
    {
      Value += amount;
    }

    public void Subtract(float amount)
    {
      Value -= amount;
    }

    public void Multiply(float amount)
    {
      Value *= amount;
    }

    /// <summary>
    /// Float division by zero does not throw; 1 / 0 gives positive infinity and 0 / 0 gives NaN.
    /// </summary>
    public void Divide(float amount)
    {
      Value /= amount;
    }
  }
}
