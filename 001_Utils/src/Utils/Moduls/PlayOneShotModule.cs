/*
 * Plays the serialized one-shot clip through the shared AudioManager instance whenever PlayOneShot
 * is called.
 */
using Utils.Audio;
using UnityEngine;

namespace Utils.Moduls
{
    public class PlayOneShotModule : MonoBehaviour
    {
        [SerializeField] private OneShotAudio oneShotAudio;

        public void PlayOneShot()
        {
            AudioManager.Instance.Play(oneShotAudio);
        }
    }
}
