/*
 * Serializable UnityEvent with a Vector3 argument, for use in the Inspector.
 */
using UnityEngine;

namespace Plugins.ScriptableVariables
{
    [System.Serializable]
    public class Vector3Event : UnityEngine.Events.UnityEvent<Vector3>
    {

    }
}
