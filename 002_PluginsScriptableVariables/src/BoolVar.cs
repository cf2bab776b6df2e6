/*
 * Bool variable asset, under "Scriptable Variables/Bool/Variable"; Negate reads Value and writes
 * back its opposite.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
	[CreateAssetMenu(menuName = "Scriptable Variables/Bool/Variable")]
  	public class BoolVar : ScriptableVar<bool>
  	{
		[UsedImplicitly]
	    private const string DisplayType = "Bool";

	    public void Negate()
	    {
			Value = !Value;
	    }
  	}
}
