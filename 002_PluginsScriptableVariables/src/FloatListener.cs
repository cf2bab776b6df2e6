/*
 * MonoBehaviour whose only content is a serialized FloatReader set up in the inspector.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
  public class FloatListener : MonoBehaviour
  {
    [SerializeField, UsedImplicitly]
    private FloatReader floatReader;
  }
}
