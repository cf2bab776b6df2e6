using UnityEngine;

namespace SO
{
    /// <summary>
    /// A instance of this class represents a type of materials.
    /// </summary>
    [CreateAssetMenu(menuName = "EDDi/Resources and Information/Resource Type")]
    public class ResourceType : ScriptableObject
    {
    }
}
