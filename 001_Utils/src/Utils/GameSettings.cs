/*
 * Central settings asset that gathers debug switches, player identity, culture, day and coffee
 * counters, audio, status colours and mail collections behind read-only properties. Scalar
 * settings are returned as their current values. The day, coffee and mail variables are handed out
 * as the variable objects themselves, so every caller works on one shared state. When the asset is
 * enabled it sets the current culture and registers itself as the static Instance unless one
 * already exists.
 */
using System.Globalization;
using JetBrains.Annotations;
using Plugins.ScriptableVariables;
using Mail.ScriptableObjects;
using Plugins.ScriptableVariables.Generated.IncomingMail;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Serialization;

namespace Utils
{
    [CreateAssetMenu(menuName = "EDDi/GameSettings")]
    public class GameSettings : ScriptableObject
    {
        [Header("Debug")]
        [SerializeField] 
        private BoolVar isDebugModeActive;
        [SerializeField]
        private BoolVar autoCollectEvidences;
        [SerializeField] 
        private BoolVar sendMailsDelayed;
        
        [Header("Player")]
        [SerializeField]
        private CharacterData playerData;
        
        [Header("Localisation")]
        [SerializeField]
        private string cultureId = "en-GB";
        
        [Header("Time")]
        [SerializeField]
        private StringVar date;
        [SerializeField]
        private IntVar dayNumber;
        [SerializeField]
        private IntVar coffeeCounter;
        [SerializeField]
        private IntVar coffeeCounterTotal;
        [SerializeField]
        private BoolVar dayEndScreenDisplayed;
        
        [Header("Audio")]
        [SerializeField]
        private AudioMixerGroup defaultAudioMixer;
        
        [Header("Color")]
        [SerializeField] 
        private Color ehecColor;
        [SerializeField]
        private Color husColor;
        [SerializeField]
        private Color deathColor;
        [SerializeField]
        private Color curedColor;
        
        [Header("Mail")]
        [SerializeField]
        private IncomingMailCollectionVar unseenMails;
        [SerializeField]
        private IncomingMailCollectionVar unansweredAngryMails;
        [SerializeField]
        private IncomingMailCollectionVar unansweredMails;
        [SerializeField] 
        private IncomingMailCollectionVar unseenAttachments;
        
        public bool IsDebugModeActive => isDebugModeActive.Value;
        /// <summary>
        /// Auto-collecting needs both flags: with debug mode off this is false whatever
        /// autoCollectEvidences holds.
        /// </summary>
        public bool IsAutoCollectEvidencesActive => IsDebugModeActive && autoCollectEvidences.Value;
        public bool SendMailsDelayed => sendMailsDelayed.Value;
        public string PlayerSignature => playerData.Signature;
        public string PlayerName => playerData.CharacterName;
        public string PlayerMail => playerData.Mail;
        public string Date => date.Value;
        
        public Sprite PlayerLogo => playerData.Icon;
        public Sprite PlayerMailLogo => playerData.MailIcon;
        
        public IntVar DayNumber => dayNumber;
        public IntVar CoffeeCounter => coffeeCounter;
        public IntVar CoffeeCounterTotal => coffeeCounterTotal;
        
        public IncomingMailCollectionVar UnseenMails => unseenMails;
        public IncomingMailCollectionVar UnansweredAngryMails => unansweredAngryMails;
        public IncomingMailCollectionVar UnansweredMails => unansweredMails;
        public IncomingMailCollectionVar UnseenAttachments => unseenAttachments;
        public BoolVar DayEndScreenDisplayed => dayEndScreenDisplayed;
        public AudioMixerGroup DefaultAudioMixer => defaultAudioMixer;
        /// <summary>
        /// The day ends only when the coffee counter is exactly zero; any other value, negative
        /// ones included, reads as not over.
        /// </summary>
        public bool IsDayOver => CoffeeCounter.Value == 0;
        public Color EhecColor => ehecColor;
        public Color HusColor => husColor;
        public Color DeathColor => deathColor;
        public Color CuredColor => curedColor;

        /// <summary>
        /// Set by the first asset to be enabled; later enabled instances never replace it.
        /// </summary>
        public static GameSettings Instance { get; private set; }

        private void OnEnable()
        {
            // Runs before the Instance check, so every enabled copy changes the current culture,
            // and the last one enabled decides number and date formatting.
            SetCultureInfo(cultureId);
            if (Instance is null)
            {
                Instance = this;
            }
        }

        private void SetCultureInfo(string id) => CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo(id);
    }
}
