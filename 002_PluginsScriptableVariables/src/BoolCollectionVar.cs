/*
 * Bool collection asset that Unity's Assets create menu can make under "Scriptable
 * Variables/Bool/Collection".
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
	[CreateAssetMenu(menuName = "Scriptable Variables/Bool/Collection")]
	public class BoolCollectionVar : ScriptableCollectionVar<bool>
	{
		[UsedImplicitly]
		private const string DisplayType = "Bool";
	}
}
