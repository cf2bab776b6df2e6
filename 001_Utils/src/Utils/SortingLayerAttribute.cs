/*
 * Empty PropertyAttribute subclass; it only marks fields and carries no data or behaviour.
 */
using UnityEngine;

namespace Utils
{
    public class SortingLayerAttribute : PropertyAttribute
    {
    }
}
