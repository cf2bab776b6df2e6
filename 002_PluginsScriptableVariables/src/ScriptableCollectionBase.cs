/*
 * A non-generic base class, so code can refer to any ScriptableCollectionVar whatever its element
 * type.
 */
namespace Plugins.ScriptableVariables
{
    public class ScriptableCollectionBase : ScriptableBase
    {
    }
}
