/*
 * String collection asset that Unity's Assets create menu can make under "Scriptable
 * Variables/String/Collection".
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
	[CreateAssetMenu(menuName = "Scriptable Variables/String/Collection")]
	public class StringCollectionVar : ScriptableCollectionVar<string>
	{
		[UsedImplicitly]
		private const string DisplayType = "String";
	}
}
