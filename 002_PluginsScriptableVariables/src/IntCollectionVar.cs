/*
 * Int collection asset that Unity's Assets create menu can make under "Scriptable
 * Variables/Int/Collection".
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
	[CreateAssetMenu(menuName = "Scriptable Variables/Int/Collection")]
	public class IntCollectionVar : ScriptableCollectionVar<int>
	{
		[UsedImplicitly]
		private const string DisplayType = "Int";
	}
}
