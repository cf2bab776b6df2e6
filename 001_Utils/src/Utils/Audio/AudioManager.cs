using UnityEngine;

namespace Utils.Audio
{
    /// <summary>
    /// The game's one audio player. It is created on first access and kept across scenes, so no
    /// scene has to hold one.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        private static AudioManager instance;

        private AudioSource source;

        public static AudioManager Instance
        {
            get
            {
                // A destroyed instance compares equal to null, so it is replaced as well.
                if (instance == null)
                {
                    var audioObject = new GameObject(nameof(AudioManager));
                    DontDestroyOnLoad(audioObject);
                    instance = audioObject.AddComponent<AudioManager>();
                }
                return instance;
            }
        }

        private void Awake()
        {
            source = gameObject.AddComponent<AudioSource>();
        }

        /// <summary>
        /// Plays the clip once through the default mixer group; one-shots may overlap.
        /// </summary>
        public void Play(OneShotAudio oneShot)
        {
            if (oneShot.clip == null)
            {
                return;
            }
            source.outputAudioMixerGroup = GameSettings.Instance.DefaultAudioMixer;
            source.PlayOneShot(oneShot.clip, oneShot.volume);
        }
    }
}
