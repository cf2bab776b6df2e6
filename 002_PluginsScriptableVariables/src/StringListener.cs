/*
 * MonoBehaviour whose only content is a serialized StringReader set up in the inspector.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
  public class StringListener : MonoBehaviour
  {
    [SerializeField, UsedImplicitly]
    private StringReader stringReader;
  }
}
