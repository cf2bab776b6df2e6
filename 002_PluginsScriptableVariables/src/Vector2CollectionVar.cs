/*
 * Vector2 collection asset that Unity's Assets create menu can make under "Scriptable
 * Variables/Vector2/Collection".
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
	[CreateAssetMenu(menuName = "Scriptable Variables/Vector2/Collection")]
	public class Vector2CollectionVar : ScriptableCollectionVar<Vector2>
	{
		[UsedImplicitly]
		private const string DisplayType = "Vector2";
	}
}
