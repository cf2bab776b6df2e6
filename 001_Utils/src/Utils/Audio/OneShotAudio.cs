using System;
using UnityEngine;

namespace Utils.Audio
{
    /// <summary>
    /// A clip and the volume AudioManager plays it at; without a clip nothing is played.
    /// </summary>
    [Serializable]
    public class OneShotAudio
    {
        public AudioClip clip;
        public float volume = 1f;
    }
}
