/*
 * Keeps references to every IncomingMail and OutgoingMail asset under a Resources path so they can
 * be reset together. With autoLoad on, the arrays are filled from Resources when the asset is
 * enabled. When it is disabled, every mail is reset and the arrays are reloaded.
 */
using UnityEngine;

namespace Mail.ScriptableObjects
{
    /// <summary>
    /// When the app starts, this SO stores all Mails inside the Resources folder
    /// </summary>
    [CreateAssetMenu(menuName = "Mail/Container")]
    public class MailsContainer : ScriptableObject
    {
        [SerializeField] private bool autoLoad = true;
        [SerializeField] private string path = "Mails";
        
        [SerializeField] private IncomingMail[] incomingMails;
        [SerializeField] private OutgoingMail[] outgoingMails;
        
        private void OnEnable()
        {
            if(autoLoad) LoadMails();
        }

        private void OnDisable()
        {
            // Reset runs over the current arrays before the reload replaces them. With autoLoad
            // off, it uses the serialized arrays as they are.
            Reset();
            if(autoLoad) LoadMails();
        }

        public void Reset()
        {
            foreach (var incoming in incomingMails)
            {
                incoming.Reset();
            }

            foreach (var outgoing in outgoingMails)
            {
                outgoing.Reset();
            }
        }

        private void LoadMails()
        {
            // LoadAll searches the path inside every Resources folder and returns all assets of
            // the requested type.
            incomingMails = Resources.LoadAll<IncomingMail>(path);
            outgoingMails = Resources.LoadAll<OutgoingMail>(path);
        }
    }
}
