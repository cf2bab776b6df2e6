/*
 * Vector2 variable asset that Unity's create menu can make under "Scriptable
 * Variables/Vector2/Variable".
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
	[CreateAssetMenu(menuName = "Scriptable Variables/Vector2/Variable")]
  	public class Vector2Var : ScriptableVar<Vector2>
  	{
		[UsedImplicitly]
	    private const string DisplayType = "Vector2";
  }
}
