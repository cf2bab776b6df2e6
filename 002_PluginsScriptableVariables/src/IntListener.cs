/*
 * MonoBehaviour whose only content is a serialized IntReader set up in the inspector.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
  public class IntListener : MonoBehaviour
  {
    [SerializeField, UsedImplicitly]
    private IntReader intReader;
  }
}
