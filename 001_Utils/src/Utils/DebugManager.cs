/*
 * Flips the debug BoolWriter each time D is released while left Shift is held, checked every
 * frame.
 */
using Plugins.ScriptableVariables;
using UnityEngine;

namespace Utils
{
    public class DebugManager : MonoBehaviour
    {
        [SerializeField] private BoolWriter debugVar;

        void Update()
        {
            if (Input.GetKey(KeyCode.LeftShift))
            {
                if (Input.GetKeyUp(KeyCode.D))
                {
                    debugVar.Value = !debugVar.Value;
                }
            }
        }
    }
}
