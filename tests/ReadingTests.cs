/*
 * Exercises the mail reading flow: showing a selected mail, the mail bubble opening and closing,
 * the attachment highlight and printing. xUnit makes a new instance per test, so the settings, the
 * selected-mail variable and the bubble flag built in the constructor are fresh each time. They
 * are shared by the inbox, the bubble and whatever else a test wires to them. Tests drive the
 * pieces by clicking inbox rows, setting the shared variables and stepping frames or time.
 */
using System.Linq;
using DeskObjects;
using DeskObjects.Phone;
using DeskObjects.Textbook;
using Mail;
using Mail.ScriptableObjects;
using Plugins.ScriptableVariables;
using Plugins.ScriptableVariables.Generated.IncomingMail;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using Utils;
using Xunit;

namespace Tests
{
    public class ReadingTests : SceneTest
    {
        /// <summary>
        /// Holds the unseen lists that are checked after reading and printing.
        /// </summary>
        private readonly GameSettings settings;
        private readonly IncomingMailVar selected;
        private readonly BoolVar bubbleOpen;

        public ReadingTests()
        {
            settings = MailScene.Settings();
            selected = Asset<IncomingMailVar>();
            bubbleOpen = Asset<BoolVar>();
        }

        /// <summary>
        /// Every inbox gets the shared settings, selection and bubble flag, plus a fresh event
        /// variable.
        /// </summary>
        private Inbox Inbox(params IncomingMail[] startMails) => MailScene.Inbox(settings, selected, bubbleOpen, Asset<EventVar>(), startMails);

        /// <summary>The bubble, its large part 100 above and its small part 50 beside it.</summary>
        private MailBubbleBehaviour Bubble()
        {
            var go = Inactive("Bubble");
            var minimized = MailScene.Child(go, "Minimized");
            var maximized = MailScene.Child(go, "Maximized");
            minimized.transform.localPosition = new Vector3(50f, 0f, 0f);
            maximized.transform.localPosition = new Vector3(0f, 100f, 0f);
            // The linear curve makes the scale change evenly over the animation. minSizeScale is
            // the scale the large part shrinks to.
            var bubble = Add<MailBubbleBehaviour>(go, "minimizedBubble", minimized, "maximizedBubble", maximized,
                "minSizeScale", new Vector3(0.2f, 0.2f, 1f), "growthAnimation", AnimationCurve.Linear(0, 0, 1, 1));
            Wire(bubble, "isOpen", bubbleOpen);
            go.SetActive(true);
            // One frame after activation lets the bubble start before tests toggle bubbleOpen.
            Frames();
            return bubble;
        }

        [Fact]
        public void DisplayShowsTheSelectedMailInTheSelectedLocaleAndMarksItSeen()
        {
            var mail = MailScene.Mail(settings, "Well");
            var inbox = Inbox(mail);
            var de = LocalizationSettings.AddTable("Mails", "de");
            de.AddEntry("Well", "Brunnen");
            de.AddEntry("Well_text", "Der Brunnen ist verseucht.");
            de.AddEntry("sender", "Anna");
            de.AddEntry("sender_mail", "anna@hof");
            // The German table and locale are added before the display is built, so its texts
            // resolve in German.
            LocalizationSettings.SelectedLocale = LocalizationSettings.AddLocale("de");
            var go = Inactive("Display");
            var display = Add<IncomingMailDisplay>(go, "logo", MailScene.Child<Image>(go, "Logo"),
                "subject", MailScene.Child<TextMeshProUGUI>(go, "Subject"), "sender", MailScene.Child<TextMeshProUGUI>(go, "Sender"),
                "date", MailScene.Child<TextMeshProUGUI>(go, "Date"), "receiver", MailScene.Child<TextMeshProUGUI>(go, "Receiver"),
                "text", MailScene.Child<TextMeshProUGUI>(go, "Text"), "replyButton", MailScene.Child<Button>(go, "Reply"),
                "closeIfReplyInactiveButton", MailScene.Child<Button>(go, "Close"), "printAttachmentButton", MailScene.Child<Button>(go, "Print"),
                "scrollbar", MailScene.Child<Scrollbar>(go, "Scrollbar"), "content", MailScene.Child(go, "Content").transform);
            Wire(display, "selectedMail", selected);
            go.SetActive(true);
            // Two frames let the inbox rows and the display finish starting before the click.
            Frames(2);
            var entry = MailScene.EntryOf(inbox, mail);

            // Clicking the row selects the mail, and the display shows it through the shared
            // selection variable.
            Send<IPointerClickHandler>(entry, h => h.OnPointerClick(Pointer()));

            Assert.Equal("Brunnen", Get<TextMeshProUGUI>(display, "subject").text);
            Assert.Equal("Anna <anna@hof>", Get<TextMeshProUGUI>(display, "sender").text);
            // The sender's signature is an empty LocalizedString: the caller's "" stands in for it.
            Assert.Equal("Der Brunnen ist verseucht.\n\n\n", Get<TextMeshProUGUI>(display, "text").text);
            Assert.Equal("Dr. Me", Get<TextMeshProUGUI>(display, "receiver").text);
            Assert.Equal("1 May", Get<TextMeshProUGUI>(display, "date").text);
            // With no reply available, only the close button is shown.
            Assert.True(Get<Button>(display, "closeIfReplyInactiveButton").gameObject.activeSelf);
            Assert.False(Get<Button>(display, "replyButton").gameObject.activeSelf);
            // Reading marks the mail seen everywhere: its own flag, the settings' unseen list, the
            // row's new marker and the row subject's font style.
            Assert.True(mail.Seen);
            Assert.False(settings.UnseenMails.Contains(mail));
            Assert.False(Get<GameObject>(entry, "newMarker").activeSelf);
            Assert.Equal(FontStyles.Normal, Get<TextMeshProUGUI>(entry, "subject").fontStyle);
        }

        [Fact]
        public void MailBubbleGrowsWhenOpenedAndShrinksBackWhenClosed()
        {
            var bubble = Bubble();
            var minimized = Get<GameObject>(bubble, "minimizedBubble");
            var maximized = Get<GameObject>(bubble, "maximizedBubble");
            Assert.False(maximized.activeSelf);

            // Opening swaps the parts at once. The growth then finishes within 0.8 s, at full
            // scale and at the large part's own position.
            bubbleOpen.Value = true;
            Assert.True(maximized.activeSelf);
            Assert.False(minimized.activeSelf);
            Run(0.8f);
            Assert.Equal(Vector3.one, maximized.transform.localScale);
            Assert.Equal(new Vector3(0f, 100f, 0f), maximized.transform.localPosition);

            bubbleOpen.Value = false;
            // While shrinking, the large part stays shown. Afterwards it is hidden and left at
            // minSizeScale, at the small part's position.
            Assert.True(maximized.activeSelf);
            Run(0.8f);
            Assert.False(maximized.activeSelf);
            Assert.True(minimized.activeSelf);
            Assert.Equal(new Vector3(0.2f, 0.2f, 1f), maximized.transform.localScale);
            Assert.Equal(new Vector3(50f, 0f, 0f), maximized.transform.localPosition);

            bubbleOpen.Value = true;
            // An opened bubble becomes the last scalable desk object, and scaling it that way
            // closes the bubble. Opening it again registers it again.
            ScalableDeskObject.LastScalable.Scale();
            Assert.False(bubbleOpen.Value);
            bubbleOpen.Value = true;
            Assert.Same(bubble, ScalableDeskObject.LastScalable);
        }

        [Fact]
        public void ARowOpensClosesAndOpensTheBubbleAgainWhichItsNextClickCloses()
        {
            var mail = MailScene.Mail(settings, "Well");
            var inbox = Inbox(mail);
            var maximized = Get<GameObject>(Bubble(), "maximizedBubble");
            Frames();
            var row = MailScene.EntryOf(inbox, mail);

            // Two quick clicks open and then close the bubble. After 0.8 s the shrink is over and
            // a third click opens it again.
            Send<IPointerClickHandler>(row, h => h.OnPointerClick(Pointer()));
            Send<IPointerClickHandler>(row, h => h.OnPointerClick(Pointer()));
            Run(0.8f);
            Send<IPointerClickHandler>(row, h => h.OnPointerClick(Pointer()));
            Assert.True(bubbleOpen.Value);
            Assert.True(maximized.activeSelf);

            // A fourth click on the same row closes the bubble, and once the shrink ends the large
            // part is hidden.
            Send<IPointerClickHandler>(row, h => h.OnPointerClick(Pointer()));
            Run(0.8f);
            Assert.False(maximized.activeSelf);
        }

        [Fact]
        public void AttachmentHighlightChecksTheMailSelectedWhileTheBubbleWasClosed()
        {
            var go = Inactive("Maximized");
            var circle = MailScene.Child<Image>(go, "Circle");
            circle.gameObject.SetActive(false);
            var highlight = Add<AttachmentButtonHighlight>(go, "circle", circle, "attachmentButton", MailScene.Child<RectTransform>(go, "Print"));
            Wire(highlight, "selectedMail", selected);
            // Enabling and then disabling once means the mail selected next arrives while the
            // highlight is inactive.
            go.SetActive(true);
            go.SetActive(false);

            selected.Value = MailScene.Mail(settings, "Well", "hasAttachment", true);
            // Re-enabling checks the current selection. The mail has an attachment, so the circle
            // shows and is hidden again within a second.
            go.SetActive(true);

            Assert.True(circle.gameObject.activeSelf);
            Run(1f);
            Assert.False(circle.gameObject.activeSelf);
        }

        [Fact]
        public void PrinterPrintsTheSelectedMailsAttachmentOnce()
        {
            var attachment = EngineHost.CreatePrefab("Report");
            var mail = MailScene.Mail(settings, "Well", "hasAttachment", true, "attachment", attachment);
            Inbox(mail);
            var print = Asset<EventVar>();
            var go = Inactive("Printer");
            var tray = MailScene.Child(go, "Tray").transform;
            var slot = MailScene.Child(go, "Slot").transform;
            // The slot's world position is where the printed copy must land.
            slot.position = new Vector3(30f, 40f, 0f);
            var printer = Add<Printer>(go, "parent", tray, "printPositions", new[] { slot });
            Wire(printer, "onPrintAttachment", print);
            Wire(printer, "selectedMail", selected);
            Wire(printer, "mailBubbleOpen", bubbleOpen);
            go.SetActive(true);
            Frames(2);
            // After two frames the inbox has listed the mail as having an unseen attachment.
            Assert.True(settings.UnseenAttachments.Contains(mail));
            selected.Value = mail;
            bubbleOpen.Value = true;

            // The second dispatch adds nothing, so the tray keeps a single copy.
            print.Dispatch();
            print.Dispatch();

            // Printing marks the attachment printed, removes it from the unseen list and closes
            // the bubble.
            Assert.True(mail.AttachmentPrinted);
            Assert.False(settings.UnseenAttachments.Contains(mail));
            Assert.False(bubbleOpen.Value);
            var copy = Assert.Single(tray.Cast<Transform>());
            Assert.Equal("Report(Clone)", copy.name);
            // The copy is an instance of the prefab, parented under the tray and placed at the
            // slot's position.
            Assert.Equal(new Vector3(30f, 40f, 0f), copy.position);
        }
    }
}
