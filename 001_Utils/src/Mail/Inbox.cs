/*
 * Builds the mail list at runtime. Each added mail becomes an entry placed directly under a
 * separator at the top of the content, so the newest mails come first. A separator is created for
 * the first mail after a day ends and is then forgotten, so the next day's mails get a new
 * separator above the older groups.
 */
using System.Collections.Generic;
using Mail.ScriptableObjects;
using Plugins.ScriptableVariables;
using UnityEngine;

namespace Mail
{
    public class Inbox : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake; an Inbox that wakes later overwrites it.
        /// </summary>
        public static Inbox instance;

        [Header("Variables")]
        [SerializeField] private EventReader onDayEnded;
        [SerializeField] private EventWriter onMailAddedToInbox;
        [Header("References")]
        [SerializeField] private List<IncomingMail> startMails;
        [SerializeField] private Transform content;
        [Header("Prefabs")]
        [SerializeField] private GameObject entryPrefab;
        [SerializeField] private GameObject separatorPrefab;

        private MailListSeparator separator;

        private bool HasSeparator => separator != null;

        private void Awake()
        {
            instance = this;
            onDayEnded.AutoBindListener(() => separator = null);
        }

        private void Start()
        {
            startMails.ForEach(x => x.TriggerMail());
        }

        private void AddSeparator()
        {
            separator = Instantiate(separatorPrefab, content).GetComponent<MailListSeparator>();
            separator.transform.SetSiblingIndex(0);
        }

        public void AddMail(IncomingMail mail)
        {
            if (!HasSeparator)
            {
                AddSeparator();
            }
            onMailAddedToInbox?.Dispatch();
            GameObject entry = Instantiate(entryPrefab, content);
            // Index 1 sits just below the separator kept at index 0, which pushes earlier entries
            // down.
            entry.transform.SetSiblingIndex(1);
            entry.GetComponent<InboxEntry>().Setup(mail);
            separator.AddMail(entry);
        }
    }
}
