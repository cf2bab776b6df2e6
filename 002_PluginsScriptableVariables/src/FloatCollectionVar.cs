/*
 * Float collection asset that Unity's Assets create menu can make under "Scriptable
 * Variables/Float/Collection".
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
	[CreateAssetMenu(menuName = "Scriptable Variables/Float/Collection")]
	public class FloatCollectionVar : ScriptableCollectionVar<float>
	{
		[UsedImplicitly]
		private const string DisplayType = "Float";
	}
}
