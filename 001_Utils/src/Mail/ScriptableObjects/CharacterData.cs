/*
 * Holds a mail sender's display name, address, signature and two sprites as an editor-created
 * asset. Name and address return the plain serialized string when it has text, and fall back to
 * the localized string only when it is null or empty.
 */
using UnityEngine;
using UnityEngine.Localization;
using Utils.Localization;

namespace Mail.ScriptableObjects
{
    [CreateAssetMenu(menuName = "Mail/CharacterData")]
    public class CharacterData : ScriptableObject
    {
        public string CharacterName =>
            string.IsNullOrEmpty(characterName)
                ? LocalizationUtils.GetLocalizedStringImmediate(characterNameLocalized, "")
                : characterName;

        public string Mail =>
            string.IsNullOrEmpty(mail)
                ? LocalizationUtils.GetLocalizedStringImmediate(mailLocalized, "")
                : mail;

        /// <summary>
        /// Unlike name and address, the signature has no plain-string override and is always
        /// resolved through localization.
        /// </summary>
        public string Signature => LocalizationUtils.GetLocalizedStringImmediate(signature, "");

        public Sprite Icon => icon;

        public Sprite MailIcon => mailIcon;

        [SerializeField]
        private string characterName;

        [SerializeField]
        private string mail;

        [SerializeField]
        private LocalizedString characterNameLocalized;

        [SerializeField]
        private LocalizedString mailLocalized;

        [SerializeField]
        private LocalizedString signature;

        [SerializeField]
        private Sprite icon;

        [SerializeField]
        private Sprite mailIcon;
    }
}
