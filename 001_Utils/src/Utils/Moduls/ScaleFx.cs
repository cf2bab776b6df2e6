/*
 * Data-only asset holding a duration, delay, scale vector and a punch-scale flag that defaults to
 * on.
 */
using UnityEngine;

namespace Utils.Moduls
{
    [CreateAssetMenu]
    public class ScaleFx : ScriptableObject
    {
        public float duration;
        public float delay;
        public Vector3 scale;
        public bool usePunchScale = true;
    }
}
