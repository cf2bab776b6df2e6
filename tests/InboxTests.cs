/*
 * Tests the inbox that MailScene builds. Each test gets fresh shared settings, a selected-mail
 * var, a bubble-open flag and a day-ended event. Listed flattens the inbox's children into
 * strings, showing entries by subject and separators as "|" plus their date, so order and grouping
 * are compared in one assertion. The tests cover start mails, mails delayed by day, counter,
 * trigger or real time, selection by clicking, and folding under a separator.
 */
using System;
using System.Linq;
using Mail;
using Mail.Requirements;
using Mail.ScriptableObjects;
using Plugins.ScriptableVariables;
using Plugins.ScriptableVariables.Generated.IncomingMail;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using Xunit;

namespace Tests
{
    public class InboxTests : SceneTest
    {
        /// <summary>
        /// These are created in the constructor; since xUnit constructs the class once per test, no
        /// state leaks between tests.
        /// </summary>
        private readonly GameSettings settings;
        private readonly IncomingMailVar selected;
        private readonly BoolVar bubbleOpen;
        private readonly EventVar dayEnded;

        public InboxTests()
        {
            settings = MailScene.Settings();
            selected = Asset<IncomingMailVar>();
            bubbleOpen = Asset<BoolVar>();
            dayEnded = Asset<EventVar>();
        }

        /// <summary>
        /// Every inbox in a test shares this instance's settings, selection, bubble flag and
        /// day-ended event.
        /// </summary>
        private Inbox Inbox(params IncomingMail[] startMails) => MailScene.Inbox(settings, selected, bubbleOpen, dayEnded, startMails);

        /// <summary>
        /// InGameTimeDelay is a non-public enum nested in IncomingMail, so its values are parsed by
        /// name through reflection; DAY, COFFEE and VARIABLE are the names used here.
        /// </summary>
        private static object Delay(string name) => Enum.Parse(typeof(IncomingMail).GetNestedType("InGameTimeDelay", System.Reflection.BindingFlags.NonPublic), name);

        /// <summary>
        /// Children without an InboxEntry are separators; the "|" prefix tells them apart from
        /// subjects in the expected arrays.
        /// </summary>
        private static string[] Listed(Inbox inbox) => inbox.transform.Cast<Transform>()
            .Select(t => t.GetComponent<InboxEntry>() is { } e ? Get<TextMeshProUGUI>(e, "subject").text : "|" + t.GetComponentInChildren<TextMeshProUGUI>().text)
            .ToArray();

        private static void Click(InboxEntry entry) => Send<IPointerClickHandler>(entry, h => h.OnPointerClick(Pointer()));

        [Fact]
        public void StartMailsArriveNewestFirstUnderOneSeparator()
        {
            // Only this mail expects an answer, so it alone should land in UnansweredMails.
            var first = MailScene.Mail(settings, "Well", "hasAnswer", true, "outgoingMail", Asset<OutgoingMail>());
            var second = MailScene.Mail(settings, "Farm");
            var inbox = Inbox(first, second);
            Frames();

            // The later start mail is listed first, both under a single separator for the current
            // date.
            Assert.Equal(new[] { "|1 May", "Farm", "Well" }, Listed(inbox));
            Assert.Equal("Anna", Get<TextMeshProUGUI>(MailScene.EntryOf(inbox, first), "sender").text);
            Assert.True(settings.UnseenMails.Contains(first) && settings.UnseenMails.Contains(second));
            Assert.True(settings.UnansweredMails.Contains(first) && !settings.UnansweredMails.Contains(second));
        }

        [Fact]
        public void DayDelayedMailArrivesOnItsDayUnderANewSeparator()
        {
            var inbox = Inbox(MailScene.Mail(settings, "Well"), MailScene.Mail(settings, "Later", "inGameTimeDelayType", Delay("DAY"), "inGameTimeDelayDuration", 1));
            Frames();
            Assert.Equal(new[] { "|1 May", "Well" }, Listed(inbox));

            // The date is changed before the dispatch, so the new separator reads "2 May" while
            // the old one keeps "1 May"; the delayed mail is listed once all three steps have run.
            Get<StringVar>(settings, "date").Value = "2 May";
            dayEnded.Dispatch();
            settings.DayNumber.Value = 2;

            Assert.Equal(new[] { "|2 May", "Later", "|1 May", "Well" }, Listed(inbox));
        }

        [Fact]
        public void MailTriggeredBySeenArrivesOnceItsTriggerMailIsSeen()
        {
            var first = MailScene.Mail(settings, "Well");
            var trigger = Asset<SeenRequirementComponent>("mail", first);
            var inbox = Inbox(first);
            // Reply is created after the inbox but before the first frame, and its trigger
            // requires the first mail to be seen.
            MailScene.Mail(settings, "Reply", "hasTrigger", true, "trigger", trigger);
            Frames();
            Assert.Equal(new[] { "|1 May", "Well" }, Listed(inbox));

            // MarkAsSeen alone brings Reply in without another frame, and it turns off the New
            // marker on the seen entry.
            first.MarkAsSeen();

            Assert.Equal(new[] { "|1 May", "Reply", "Well" }, Listed(inbox));
            Assert.False(Get<GameObject>(MailScene.EntryOf(inbox, first), "newMarker").activeSelf);
        }

        [Fact]
        public void ClickingAnEntrySelectsItsMailAndTogglesTheBubble()
        {
            var well = MailScene.Mail(settings, "Well");
            var farm = MailScene.Mail(settings, "Farm");
            var inbox = Inbox(well, farm);
            Frames(2);
            var wellRow = MailScene.EntryOf(inbox, well).GetComponent<Image>();
            var farmRow = MailScene.EntryOf(inbox, farm).GetComponent<Image>();

            // The first click selects the mail, opens the bubble and tints only this row with
            // selectedColor.
            Click(wellRow.GetComponent<InboxEntry>());
            Assert.Same(well, selected.Value);
            Assert.True(bubbleOpen.Value);
            Assert.Equal(new Color(1f, 0.8f, 0f), wellRow.color);
            Assert.Equal(Color.white, farmRow.color);

            // Clicking the selected row again toggles the bubble closed, and a third click opens
            // it again.
            Click(wellRow.GetComponent<InboxEntry>());
            Assert.False(bubbleOpen.Value);
            Click(wellRow.GetComponent<InboxEntry>());
            Assert.True(bubbleOpen.Value);

            // Clicking another row keeps the bubble open and moves the tint to that row.
            Click(farmRow.GetComponent<InboxEntry>());
            Assert.Same(farm, selected.Value);
            Assert.True(bubbleOpen.Value);
            Assert.Equal(Color.white, wellRow.color);
            Assert.Equal(new Color(1f, 0.8f, 0f), farmRow.color);
        }

        [Fact]
        public void SeparatorHidesAndShowsItsMailsAndShownRowsFollowTheSelection()
        {
            var well = MailScene.Mail(settings, "Well");
            var inbox = Inbox(well, MailScene.Mail(settings, "Farm"));
            Frames();
            var separator = inbox.GetComponentInChildren<MailListSeparator>();
            var rows = inbox.GetComponentsInChildren<InboxEntry>();
            selected.Value = well;

            // 0.3 s outlasts the 0.2 s animationTime, so the fold has finished: the rows are
            // inactive and the open bar is off.
            separator.Toggle();
            Run(0.3f);
            Assert.All(rows, r => Assert.False(r.gameObject.activeSelf));
            Assert.False(Get<GameObject>(separator, "openBar").activeSelf);

            // With no selection, unfolding shows every row again in white.
            selected.Value = null;
            separator.Toggle();
            Run(0.3f);
            Assert.All(rows, r => Assert.True(r.gameObject.activeSelf));
            Assert.True(Get<GameObject>(separator, "openBar").activeSelf);
            Assert.All(rows, r => Assert.Equal(Color.white, r.GetComponent<Image>().color));
        }

        [Theory]
        [InlineData("COFFEE")]
        [InlineData("VARIABLE")]
        public void CounterDelayedMailArrivesOnceItsCounterGrewByTheDuration(string delay)
        {
            // COFFEE watches the settings' CoffeeCounterTotal, while VARIABLE watches the IntVar
            // passed as intVarInGameTimeDelay; in the COFFEE case that field gets an unrelated
            // IntVar.
            var counter = delay == "COFFEE" ? settings.CoffeeCounterTotal : Asset<IntVar>();
            counter.Value = 3;
            var inbox = Inbox(MailScene.Mail(settings, "Later", "inGameTimeDelayType", Delay(delay), "inGameTimeDelayDuration", 2,
                "intVarInGameTimeDelay", delay == "VARIABLE" ? counter : Asset<IntVar>()));
            Frames();

            // From 3 with a duration of 2, the counter at 4 still leaves the inbox empty; after 5
            // and 6 exactly one entry is listed.
            counter.Value = 4;
            Assert.Empty(inbox.GetComponentsInChildren<InboxEntry>());
            counter.Value = 5;
            counter.Value = 6;
            Assert.Single(inbox.GetComponentsInChildren<InboxEntry>());
        }

        [Theory]
        [InlineData(true, true, true)]
        [InlineData(true, false, false)]
        [InlineData(false, true, false)]
        public void RealtimeDelayAppliesOnlyWhenTheSettingAndTheMailAskForIt(bool sendDelayed, bool mailDelayed, bool waits)
        {
            Set(settings, "sendMailsDelayed", Asset<BoolVar>("runtimeValue", sendDelayed));
            var inbox = Inbox(MailScene.Mail(settings, "Later", "hasRealtimeDelay", mailDelayed, "realtimeDelayDuration", 1f));
            Frames();
            // The mail waits only when both the setting and the mail ask for a delay; after 1 s
            // every case has exactly one entry.
            Assert.Equal(waits ? 0 : 1, inbox.GetComponentsInChildren<InboxEntry>().Length);

            Run(1f);
            Assert.Single(inbox.GetComponentsInChildren<InboxEntry>());
        }
    }
}
