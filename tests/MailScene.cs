/*
 * Builds the mail scene pieces on top of EngineHost. Asset creates and loads a ScriptableObject
 * with named fields, Set assigns alternating name/value pairs, and Wire points a component's
 * variable wrapper at an asset and back at its owner. Entry registers each text under a key so the
 * LocalizedString fields resolve. Settings, Mail and Inbox combine these helpers into the objects
 * the tests use, and EntryOf finds the row that shows a given mail.
 */
using System.Collections.Generic;
using System.Linq;
using Mail;
using Mail.ScriptableObjects;
using Plugins.ScriptableVariables;
using Plugins.ScriptableVariables.Generated.IncomingMail;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using Utils;

namespace Tests
{
    /// <summary>
    /// The mail part of the desk scene shared by the inbox, reading and answering tests: settings
    /// with their vars, mails whose texts sit in the "Mails" table of "en", the inbox with its
    /// entry and separator prefabs.
    /// </summary>
    internal static class MailScene
    {
        public static T Asset<T>(params object[] fields) where T : ScriptableObject
        {
            // The fields are assigned before the asset is loaded.
            var asset = Set(EngineHost.CreateAsset<T>(), fields);
            EngineHost.Load(asset);
            return asset;
        }

        public static T Set<T>(T target, params object[] fields)
        {
            // fields alternates a string field name with its value; an odd count fails when
            // fields[i + 1] is read.
            for (var i = 0; i < fields.Length; i += 2)
                EngineHost.Set(target, (string)fields[i], fields[i + 1]);
            return target;
        }

        /// <summary>
        /// The named field holds an object whose variable and owner are both set, linking the asset
        /// to this component.
        /// </summary>
        public static void Wire(Component component, string field, ScriptableObject variable)
            => Set(EngineHost.Get<object>(component, field), "variable", variable, "owner", component);

        public static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        public static T Child<T>(GameObject parent, string name) where T : Component => Child(parent, name).AddComponent<T>();

        public static string Entry(string key, string text)
        {
            // The key is returned so a call can pass straight into a LocalizedString.
            LocalizationSettings.AddTable("Mails", "en").AddEntry(key, text);
            return key;
        }

        /// <summary>Day 1, "1 May", 4 coffees, the player "Dr. Me" signing as "Dr. Me, Lab".</summary>
        public static GameSettings Settings()
        {
            var player = Asset<CharacterData>("characterName", "Dr. Me", "mail", "me@lab", "signature", new LocalizedString("Mails", Entry("signature", "Dr. Me, Lab")));
            // Every var the mail code reads gets its own asset here; the mail collections start
            // empty.
            return Asset<GameSettings>("isDebugModeActive", Asset<BoolVar>(), "autoCollectEvidences", Asset<BoolVar>(),
                "sendMailsDelayed", Asset<BoolVar>(), "playerData", player, "date", Asset<StringVar>("runtimeValue", "1 May"),
                "dayNumber", Asset<IntVar>("runtimeValue", 1), "coffeeCounter", Asset<IntVar>("runtimeValue", 4),
                "coffeeCounterTotal", Asset<IntVar>(), "dayEndScreenDisplayed", Asset<BoolVar>(),
                "unseenMails", Asset<IncomingMailCollectionVar>(), "unansweredAngryMails", Asset<IncomingMailCollectionVar>(),
                "unansweredMails", Asset<IncomingMailCollectionVar>(), "unseenAttachments", Asset<IncomingMailCollectionVar>());
        }

        /// <summary>A mail from Anna whose subject is key and whose text is key + " text".</summary>
        public static IncomingMail Mail(GameSettings settings, string key, params object[] fields)
        {
            // Every mail shares the "sender" and "sender_mail" keys, so all of them come from
            // Anna.
            var sender = Asset<CharacterData>("characterNameLocalized", new LocalizedString("Mails", Entry("sender", "Anna")),
                "mailLocalized", new LocalizedString("Mails", Entry("sender_mail", "anna@farm")));
            var all = new List<object> { "gameSettings", settings, "characterData", sender,
                "subject", new LocalizedString("Mails", Entry(key, key)), "text", new LocalizedString("Mails", Entry(key + "_text", key + " text")) };
            // The extra fields come after the defaults and Set assigns in order, so a caller's
            // value for the same field wins.
            all.AddRange(fields);
            return Asset<IncomingMail>(all.ToArray());
        }

        /// <summary>The inbox, its mails listed as its own children; start mails arrive on the next frame.</summary>
        public static Inbox Inbox(GameSettings settings, IncomingMailVar selected, BoolVar bubbleOpen, EventVar dayEnded, params IncomingMail[] startMails)
        {
            var entryPrefab = EngineHost.CreatePrefab("Entry");
            entryPrefab.AddComponent<Image>();
            entryPrefab.AddComponent<Button>();
            var entry = Set(entryPrefab.AddComponent<InboxEntry>(), "subject", Child<TextMeshProUGUI>(entryPrefab, "Subject"),
                "sender", Child<TextMeshProUGUI>(entryPrefab, "Sender"), "icon", Child<Image>(entryPrefab, "Icon"),
                "container", Child<RectTransform>(entryPrefab, "Container"), "newMarker", Child(entryPrefab, "New"),
                "attachmentPrompt", Child<Image>(entryPrefab, "Attachment"), "selectedColor", new Color(1f, 0.8f, 0f));
            // Every entry cloned from this prefab shares the test's selection and bubble-open
            // vars.
            Wire(entry, "selectedMail", selected);
            Wire(entry, "mailBubbleOpen", bubbleOpen);

            var separatorPrefab = EngineHost.CreatePrefab("Separator");
            var separator = Set(separatorPrefab.AddComponent<MailListSeparator>(), "arrow", Child(separatorPrefab, "Arrow"),
                "openBar", Child(separatorPrefab, "Open"), "closedBar", Child(separatorPrefab, "Closed"),
                "date", Child<TextMeshProUGUI>(separatorPrefab, "Date"), "animationTime", 0.2f);
            // The separator reads the settings' own date var, which is the one the day-delay test
            // changes.
            Wire(separator, "dateVar", EngineHost.Get<StringVar>(settings, "date"));

            var go = new GameObject("Inbox");
            // The inbox stays inactive until its fields and vars are wired, then activates so its
            // startup sees them.
            go.SetActive(false);
            // content is the inbox's own transform, so entries and separators become its direct
            // children, which is what Listed walks.
            var inbox = Set(go.AddComponent<Inbox>(), "startMails", startMails.ToList(), "content", go.transform,
                "entryPrefab", entryPrefab, "separatorPrefab", separatorPrefab);
            Wire(inbox, "onDayEnded", dayEnded);
            Wire(inbox, "onMailAddedToInbox", Asset<EventVar>());
            go.SetActive(true);
            return inbox;
        }

        public static InboxEntry EntryOf(Inbox inbox, IncomingMail mail)
            => inbox.GetComponentsInChildren<InboxEntry>(true).Single(e => EngineHost.Get<IncomingMail>(e, "incomingMail") == mail);
    }
}
