/*
 * Int variable asset whose arithmetic helpers each write their result back through Value.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
	[CreateAssetMenu(menuName = "Scriptable Variables/Int/Variable")]
  	public class IntVar : ScriptableVar<int>
  	{
		[UsedImplicitly]
	    private const string DisplayType = "Int";

    public void Add(int amount)
    {
      Value += amount;
    }

    public void Subtract(int amount)
    {
      Value -= amount;
    }

    public void Multiply(int amount)
    {
      Value *= amount;
    }

    /// <summary>
    /// Integer division truncates toward zero (7 / 2 gives 3, -7 / 2 gives -3) and throws
    /// DivideByZeroException for 0.
    /// </summary>
    public void Divide(int amount)
    {
      Value /= amount;
    }
  }
}
