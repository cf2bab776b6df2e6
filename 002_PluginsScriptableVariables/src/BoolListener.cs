/*
 * MonoBehaviour whose only content is a serialized BoolReader set up in the inspector.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
  public class BoolListener : MonoBehaviour
  {
    [SerializeField, UsedImplicitly]
    private BoolReader boolReader;
  }
}
