/*
 * String variable asset that Unity's create menu can make under "Scriptable
 * Variables/String/Variable".
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
	[CreateAssetMenu(menuName = "Scriptable Variables/String/Variable")]
  	public class StringVar : ScriptableVar<string>
  	{
		[UsedImplicitly]
	    private const string DisplayType = "String";
  }
}
