/*
 * Drives the mail reply screen end to end. Each test builds an OutgoingMailDisplay from scratch,
 * with its subject dropdown, answer-field and slot prefabs, then opens a mail in the inbox, drags
 * notebook cards onto slots and clicks buttons. It checks the reply body, slot tints, cached
 * answers and what a send changes. The shared variables (selected mail, bubble, reply visibility,
 * and the sent and rejected events) are made fresh for each test in the constructor and wired into
 * the components the helpers build before those objects are activated. The final theory checks
 * DragAndDropAnswer on its own, with no scene.
 */
using System.Collections.Generic;
using System.Linq;
using Evidence;
using Mail;
using Mail.ScriptableObjects;
using Plugins.ScriptableVariables;
using Plugins.ScriptableVariables.Generated.IncomingMail;
using SO;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Localization;
using UnityEngine.UI;
using Utils;
using Utils.Moduls;
using Utils.UI;
using Xunit;

namespace Tests
{
    public class AnsweringTests : SceneTest
    {
        private static readonly Color Red = new Color(1f, 0f, 0f);

        private readonly GameSettings settings;
        private readonly IncomingMailVar selected;
        private readonly BoolVar bubbleOpen;
        private readonly BoolVar showReply;
        private readonly EventVar sent;
        private readonly EventVar rejected;
        private readonly UnityEvent perfect = new UnityEvent();
        private readonly EvidenceData anna;
        private readonly EvidenceData bob;
        private readonly EvidenceData farm;

        public AnsweringTests()
        {
            settings = MailScene.Settings();
            selected = Asset<IncomingMailVar>();
            bubbleOpen = Asset<BoolVar>();
            showReply = Asset<BoolVar>();
            sent = Asset<EventVar>();
            rejected = Asset<EventVar>();
            // anna and bob share one category and farm has another. This makes farm the clue of
            // another category in the drop tests, and a wrong clue for the first field in the
            // theory.
            var person = Asset<CategoryType>("color", new Color(0f, 0f, 1f));
            anna = Clue("anna", person);
            bob = Clue("bob", person);
            farm = Clue("farm", Asset<CategoryType>("color", new Color(0f, 1f, 0f)));
        }

        /// <summary>
        /// The tests read the heading back as the plain name: a slot shows "anna", and Named
        /// matches Heading against "anna", "bob" or "farm".
        /// </summary>
        private static EvidenceData Clue(string name, CategoryType category)
            => Asset<EvidenceData>("heading", new LocalizedString("Mails", MailScene.Entry(name, name)), "category", category);

        /// <summary>
        /// Each inner array becomes one answer field with a slot for each clue, so { anna, bob } is
        /// one field of two slots. Every answer raises the shared perfect event.
        /// </summary>
        private DragAndDropAnswer Answer(string subject, EvidenceData[][] fields, params string[] texts)
            => Set(new DragAndDropAnswer(), "subject", new LocalizedString("Mails", MailScene.Entry(subject, subject)),
                "texts", texts.Select(t => new LocalizedString("Mails", MailScene.Entry(t, t))).ToList(),
                "answerFieldContents", fields.Select(f => new AnswerFieldContent { evidenceDatas = f }).ToArray(),
                "coffeeSips", 2, "onPerfectAnswerWasSent", perfect);

        /// <summary>A mail answered by the given replies, arrived in the inbox, selected and its reply opened.</summary>
        private IncomingMail Open(OutgoingMailDisplay display, params DragAndDropAnswer[] answers)
        {
            var outgoing = Asset<OutgoingMail>("gameSettings", settings, "answers", answers.Cast<IAnswer>().ToList());
            // As MailsContainer leaves the mails: reset, with one empty slot for each expected clue.
            outgoing.Reset();
            var mail = MailScene.Mail(settings, "Well", "hasAnswer", true, "outgoingMail", outgoing);
            MailScene.Inbox(settings, selected, bubbleOpen, Asset<EventVar>(), mail);
            // The mail is selected and the reply shown only after the inbox has run two frames.
            // One more frame then runs, so the body is ready when callers read it.
            Frames(2);
            selected.Value = mail;
            showReply.Value = true;
            Frames();
            return mail;
        }

        /// <summary>
        /// Builds the reply screen on an inactive object. It has a scroll view whose Body holds the
        /// layout group the reply is built in, and a dropdown whose Items list holds one Item
        /// toggle as a template.
        /// </summary>
        private OutgoingMailDisplay Display()
        {
            var go = Inactive("Reply");
            var scroll = MailScene.Child<ScrollRect>(go, "Scroll");
            scroll.viewport = MailScene.Child<RectTransform>(scroll.gameObject, "Viewport");
            var body = MailScene.Child<RectTransform>(scroll.viewport.gameObject, "Body").gameObject.AddComponent<VerticalLayoutGroup>();

            var dropdownObject = MailScene.Child(go, "Dropdown");
            var list = MailScene.Child<ScrollRect>(dropdownObject, "List");
            list.content = MailScene.Child<RectTransform>(list.gameObject, "Items");
            // The Item template stays under Items, so tests skip the first Toggle found there to
            // reach the real options.
            var item = MailScene.Child<Toggle>(list.content.gameObject, "Item");
            MailScene.Child<TextMeshProUGUI>(item.gameObject, "Label");
            var dropdown = Add<CustomTMPDropdown>(dropdownObject, "content", list, "itemPrefab", item,
                "textMesh", MailScene.Child<TextMeshProUGUI>(dropdownObject, "Label"), "arrow", MailScene.Child<Image>(dropdownObject, "Arrow"));

            // Slot and Field are prefabs that the display instantiates per field. rejectColor is
            // red, so a rejection shows as a slot background other than white until the tint
            // passes.
            var slotPrefab = EngineHost.CreatePrefab("Slot");
            var slot = Set(slotPrefab.AddComponent<AnswerFieldEvidence>(), "text", MailScene.Child<TextMeshProUGUI>(slotPrefab, "Text"),
                "background", MailScene.Child<Image>(slotPrefab, "Background"), "frame", MailScene.Child<Image>(slotPrefab, "Frame"),
                "highlightFrame", MailScene.Child<Image>(slotPrefab, "Highlight"), "deleteButton", MailScene.Child<Button>(slotPrefab, "Delete"),
                "scaleModule", Add<VfxScaleModule>(slotPrefab, "scaleFx", Asset<ScaleFx>("duration", 0.2f, "scale", Vector3.one * 0.1f)),
                "rejectColor", Red);
            Wire(slot, "selectedMail", selected);
            Wire(slot, "onAnswerRejected", rejected);
            var fieldPrefab = EngineHost.CreatePrefab("Field");
            var field = Add<AnswerField>(fieldPrefab, "evidenceParent", fieldPrefab.transform, "evidencePrefab", slot);
            Wire(field, "selectedMail", selected);

            var display = Add<OutgoingMailDisplay>(go, "logo", MailScene.Child<Image>(go, "Logo"),
                "sender", MailScene.Child<TextMeshProUGUI>(go, "Sender"), "date", MailScene.Child<TextMeshProUGUI>(go, "Date"),
                "receiver", MailScene.Child<TextMeshProUGUI>(go, "Receiver"), "scrollbar", MailScene.Child<Scrollbar>(go, "Scrollbar"),
                "layoutGroup", body, "content", body.transform, "singleSubject", MailScene.Child(go, "SingleSubject"),
                "singleSubjectText", MailScene.Child<TextMeshProUGUI>(go, "Subject"), "dropdown", dropdown,
                "foregroundBlocker", MailScene.Child<Image>(go, "Blocker"), "dayOverMessage", MailScene.Child<RectTransform>(go, "DayOver"),
                "emptySubjectDescription", new LocalizedString("Mails", MailScene.Entry("choose", "Choose a subject")),
                "textPrefab", EngineHost.CreatePrefab("Text").AddComponent<TextMeshProUGUI>(), "answerFieldPrefab", field);
            Wire(display, "showOutgoingMailDisplay", showReply);
            Wire(display, "selectedMail", selected);
            Wire(display, "onSubjectChanged", Asset<EventVar>());
            Wire(display, "bubbleOpen", bubbleOpen);
            Wire(display, "onAnswerWasSend", sent);
            Wire(display, "onCoffeeEmpty", Asset<EventVar>());
            // Activated only after every field and variable is set, so the components' Awake and
            // OnEnable already see them all.
            go.SetActive(true);
            return display;
        }

        /// <summary>The reply's body, texts as they read and answer fields as their number of slots.</summary>
        private static string[] Body(OutgoingMailDisplay display) => Get<VerticalLayoutGroup>(display, "layoutGroup").transform.Cast<Transform>()
            .Select(t => t.GetComponent<TextMeshProUGUI>()?.text ?? "slots " + t.GetComponentsInChildren<AnswerFieldEvidence>().Length)
            .ToArray();

        /// <summary>
        /// Found in hierarchy order, so index 0 is the first slot of the first field.
        /// </summary>
        private static AnswerFieldEvidence[] Slots(OutgoingMailDisplay display) => display.GetComponentsInChildren<AnswerFieldEvidence>();

        private static Image Background(AnswerFieldEvidence slot) => Get<Image>(slot, "background");

        /// <summary>
        /// Tests that drop cards create this first, and the rejection test reads it to check that
        /// no clue is left held.
        /// </summary>
        private static EvidenceSelectedCursor Cursor()
        {
            var go = Inactive("Cursor");
            go.AddComponent<CanvasGroup>();
            var cursor = Add<EvidenceSelectedCursor>(go, "textMesh", MailScene.Child<TextMeshProUGUI>(go, "Text"), "background", MailScene.Child<Image>(go, "Background"));
            go.SetActive(true);
            return cursor;
        }

        /// <summary>A notebook card of the clue dragged and dropped on the slot.</summary>
        private static void Drop(EvidenceData clue, AnswerFieldEvidence slot)
        {
            var go = Inactive("Card");
            var icon = MailScene.Child<EvidenceIcon>(go, "Icon");
            Set(icon, "icon", MailScene.Child<Image>(icon.gameObject, "Image"));
            var card = Add<Evidence.Evidence>(go, "header", MailScene.Child<TextMeshProUGUI>(go, "Header"), "background", MailScene.Child<Image>(go, "Background"),
                "icon", icon, "deleteButton", MailScene.Child<Button>(go, "Delete"), "recycleButton", MailScene.Child<Button>(go, "Recycle"));
            go.SetActive(true);
            card.Initialize(clue);
            // Begin-drag on the card is followed straight by a drop on the slot, with no drag or
            // end-drag calls between them.
            Send<IBeginDragHandler>(card, h => h.OnBeginDrag(Pointer()));
            Send<IDropHandler>(slot, h => h.OnDrop(Pointer()));
        }

        [Fact]
        public void ReplyShowsItsTextsAndAnswerFieldsInTurnAndTheSignatureLast()
        {
            var display = Display();
            // With a single answer, the subject shows as plain text and the dropdown stays hidden.
            Open(display, Answer("Re: Well", new[] { new[] { anna, bob } }, "The well", "is poisoned."));

            // Texts and fields come in the answer's order: "The well", the { anna, bob } field as
            // 2 slots, "is poisoned.", and the signature as the last child.
            Assert.Equal(new[] { "The well", "slots 2", "is poisoned.", "\n\n\nDr. Me, Lab" }, Body(display));
            Assert.Equal("Re: Well", Get<TextMeshProUGUI>(display, "singleSubjectText").text);
            Assert.False(Get<CustomTMPDropdown>(display, "dropdown").gameObject.activeSelf);
            Assert.Equal("Dr. Me <me@lab>", Get<TextMeshProUGUI>(display, "sender").text);
            Assert.Equal("Anna", Get<TextMeshProUGUI>(display, "receiver").text);
        }

        [Fact]
        public void SeveralAnswersOfferASubjectDropdownAndTheChosenOneIsBuilt()
        {
            var display = Display();
            var mail = Open(display, Answer("Ask", new[] { new[] { anna } }, "Who?"), Answer("Tell", new[] { new[] { farm } }, "The farm", "did it."));
            var dropdown = Get<CustomTMPDropdown>(display, "dropdown");
            // Skip(1) drops the Item template, leaving the two built options, "Ask" and "Tell".
            var items = Get<ScrollRect>(dropdown, "content").content.GetComponentsInChildren<Toggle>(true).Skip(1).ToArray();
            // With two answers and none chosen yet, the body is empty, the dropdown shows the
            // placeholder, and the blocker still catches raycasts.
            Assert.Empty(Body(display));
            Assert.Equal("Choose a subject", Get<TextMeshProUGUI>(dropdown, "textMesh").text);
            Assert.Equal(new[] { "Ask", "Tell" }, items.Select(i => i.GetComponentInChildren<TextMeshProUGUI>(true).text));
            Assert.True(Get<Image>(display, "foregroundBlocker").raycastTarget);

            // Pointer down opens the list; clicking items[1] then picks the second option, "Tell".
            Send<IPointerDownHandler>(dropdown, h => h.OnPointerDown(Pointer()));
            Send<IPointerClickHandler>(items[1], h => h.OnPointerClick(Pointer()));
            Frames();

            Assert.Equal("Tell", Get<TextMeshProUGUI>(dropdown, "textMesh").text);
            Assert.Equal("Tell", mail.outgoingMail.CurrentSubject);
            // "Tell" has one field of { farm }, so one slot sits between its two texts, and the
            // blocker no longer catches raycasts.
            Assert.Equal(new[] { "The farm", "slots 1", "did it.", "\n\n\nDr. Me, Lab" }, Body(display));
            Assert.False(Get<Image>(display, "foregroundBlocker").raycastTarget);
        }

        [Fact]
        public void DropdownCallsTheCallbackOfItsLatestOptionsForReusedItems()
        {
            var dropdown = Get<CustomTMPDropdown>(Display(), "dropdown");
            dropdown.gameObject.SetActive(true);
            var picked = new List<string>();
            // The same two options are added twice, so the second call reuses the item toggles.
            // Only its callback may run: clicking items[1] must record exactly "latest 1".
            dropdown.AddOptions(new List<string> { "Ask", "Tell" }, i => picked.Add("first " + i));
            dropdown.AddOptions(new List<string> { "Ask", "Tell" }, i => picked.Add("latest " + i));
            var items = Get<ScrollRect>(dropdown, "content").content.GetComponentsInChildren<Toggle>(true).Skip(1).ToArray();

            Send<IPointerDownHandler>(dropdown, h => h.OnPointerDown(Pointer()));
            Send<IPointerClickHandler>(items[1], h => h.OnPointerClick(Pointer()));

            Assert.Equal(new[] { "latest 1" }, picked);
        }

        [Fact]
        public void DroppedClueOfAnotherCategoryIsRejectedTheRightOneTakenAndADuplicateFlashesItsHolder()
        {
            var cursor = Cursor();
            var display = Display();
            var mail = Open(display, Answer("Re: Well", new[] { new[] { anna, bob } }, "Who?"));
            var slots = Slots(display);
            var answer = (DragAndDropAnswer)mail.outgoingMail.CurrentAnswer;

            // farm's category differs from that of anna and bob, so this drop is rejected: slot 0
            // is tinted, nothing is cached and the cursor holds no clue.
            Drop(farm, slots[0]);
            Frames(5);
            Assert.NotEqual(Color.white, Background(slots[0]).color);
            // Arguments are field then slot, so (0, 0) is the first slot of the { anna, bob }
            // field.
            Assert.False(answer.GetCachedAnswer(0, 0, out _));
            Assert.False(cursor.TryGetEvidence(out _));

            // Lets the rejection tint pass before the next drop.
            Run(0.5f);
            Drop(anna, slots[0]);
            Assert.Equal("anna", Get<TextMeshProUGUI>(slots[0], "text").text);
            Assert.True(Get<Button>(slots[0], "deleteButton").interactable);
            Assert.True(answer.GetCachedAnswer(0, 0, out var cached) && cached == anna);

            Run(0.5f);
            Assert.Equal(Color.white, Background(slots[0]).color);
            // anna already sits in slot 0, so this duplicate leaves slot 1 white, empty and
            // uncached, and flashes slot 0, which holds anna.
            Drop(anna, slots[1]);
            Frames(5);
            Assert.NotEqual(Color.white, Background(slots[0]).color);
            Assert.Equal(Color.white, Background(slots[1]).color);
            Assert.Equal("", Get<TextMeshProUGUI>(slots[1], "text").text);
            Assert.False(answer.GetCachedAnswer(0, 1, out _));
        }

        [Fact]
        public void AnswerButtonRejectsWhileASlotIsEmptyAndSendsOnceAllAreFilled()
        {
            Cursor();
            var display = Display();
            // The counter, the send button and AnswerButton are built inactive and wired to the
            // same sent and rejected events before they are activated.
            var counter = Add<EvidenceCounter>(Inactive("Counter"));
            Wire(counter, "onAnswerRejected", rejected);
            counter.gameObject.SetActive(true);
            var go = Inactive("Send");
            var button = go.AddComponent<Button>();
            var answerButton = Add<AnswerButton>(go);
            Wire(answerButton, "sendAnswersWithoutEvidences", Asset<BoolVar>());
            Wire(answerButton, "onAnswerWasSent", sent);
            Wire(answerButton, "onAnswerRejected", rejected);
            Wire(answerButton, "selectedMail", selected);
            EngineHost.AddPersistentListener(button.onClick, new UnityAction(answerButton.ButtonPressed));
            go.SetActive(true);
            var perfectSent = 0;
            perfect.AddListener(() => perfectSent++);
            var mail = Open(display, Answer("Re: Well", new[] { new[] { anna, bob } }, "Who?"));
            var slots = Slots(display);
            Drop(anna, slots[0]);
            Run(0.5f);

            // Slot 1 is still empty, so the press is rejected. The counter's scale changes, only
            // the empty slot flashes, and the mail stays unanswered.
            Send<IPointerClickHandler>(button, h => h.OnPointerClick(Pointer()));
            Frames(5);
            Assert.NotEqual(Vector3.one, counter.transform.localScale);
            Assert.Equal(Color.white, Background(slots[0]).color);
            Assert.NotEqual(Color.white, Background(slots[1]).color);
            Assert.False(mail.Answered);

            Drop(bob, slots[1]);
            // Both slots now hold expected clues. No frame runs between this click and the checks,
            // so the send completes within the click.
            Send<IPointerClickHandler>(button, h => h.OnPointerClick(Pointer()));

            Assert.Equal(2, settings.CoffeeCounter.Value);
            // Both clues are right, so the perfect event fires once. The mail then leaves the
            // unanswered list, and the selection and bubble are cleared.
            Assert.Equal(1, perfectSent);
            Assert.True(mail.Answered);
            Assert.False(settings.UnansweredMails.Contains(mail));
            Assert.Null(selected.Value);
            Assert.False(bubbleOpen.Value);
        }

        [Fact]
        public void ASlotRestoredWhenTheReplyIsReopenedKeepsItsClueDeletableAndQuietOnRejection()
        {
            Cursor();
            var display = Display();
            var mail = Open(display, Answer("Re: Well", new[] { new[] { anna, bob } }, "Who?"));
            Drop(anna, Slots(display)[0]);
            // Selecting another mail and then this one again makes the display rebuild the reply,
            // so the slots are fetched again below.
            selected.Value = MailScene.Mail(settings, "Farm");
            selected.Value = mail;
            showReply.Value = true;
            Frames();
            var slots = Slots(display);
            Assert.Equal("anna", Get<TextMeshProUGUI>(slots[0], "text").text);
            Assert.True(Get<Button>(slots[0], "deleteButton").interactable);

            // The rejection event flashes only slot 1, which is still empty; the restored slot 0
            // stays white.
            rejected.Dispatch();
            Frames(5);
            Assert.Equal(Color.white, Background(slots[0]).color);
            Assert.NotEqual(Color.white, Background(slots[1]).color);
        }

        /// <summary>
        /// The fields are { anna, bob } and { farm }, three slots in all. The rows expect POOR when
        /// no clue is in its field, AVERAGE for one or two of three, and PERFECT for all three.
        /// Order within a field doesn't matter, and anna twice in the first field still counts as
        /// perfect. Sending needs all three slots filled.
        /// </summary>
        [Theory]
        [InlineData(null, null, null, false, AnswerQuality.POOR)]
        [InlineData("anna", "bob", null, false, AnswerQuality.AVERAGE)]
        [InlineData("bob", "anna", "farm", true, AnswerQuality.PERFECT)]
        [InlineData("anna", "farm", "bob", true, AnswerQuality.AVERAGE)]
        [InlineData("farm", "farm", "anna", true, AnswerQuality.POOR)]
        [InlineData("anna", "anna", "farm", true, AnswerQuality.PERFECT)]
        public void QualityCountsCluesInTheirFieldAndSendingNeedsEverySlotFilled(string first, string second, string third, bool canSend, AnswerQuality quality)
        {
            var clues = new[] { anna, bob, farm };
            // A null name matches no heading and gives null, which leaves that slot empty.
            EvidenceData Named(string name) => clues.FirstOrDefault(c => c.Heading == name);
            var answer = Answer("Re", new[] { new[] { anna, bob }, new[] { farm } });
            answer.Reset();
            answer.AddCachedAnswer(0, 0, Named(first));
            answer.AddCachedAnswer(0, 1, Named(second));
            answer.AddCachedAnswer(1, 0, Named(third));

            Assert.Equal(canSend, answer.CanSendAnswer);
            Assert.Equal(quality, answer.GetQuality());

            // Clearing (0, 0) must leave (0, 1) as it was. When second is null that slot was never
            // filled, so false is expected.
            answer.ClearCachedAnswer(0, 0);
            Assert.False(answer.GetCachedAnswer(0, 0, out _));
            Assert.Equal(second != null, answer.GetCachedAnswer(0, 1, out var kept) && kept == Named(second));

            // An answer with no fields has nothing to fill, so it can be sent and rates as
            // perfect.
            var free = Answer("Thanks", new EvidenceData[0][]);
            free.Reset();
            Assert.True(free.CanSendAnswer);
            Assert.Equal(AnswerQuality.PERFECT, free.GetQuality());
        }
    }
}
