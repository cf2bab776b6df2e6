/*
 * MonoBehaviour whose only content is a serialized Vector2Reader set up in the inspector.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Plugins.ScriptableVariables
{
  public class Vector2Listener : MonoBehaviour
  {
    [SerializeField, UsedImplicitly]
    private Vector2Reader vector2Reader;
  }
}
