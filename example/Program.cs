// The engine's part for the desk scene: builds its objects from the game's classes with their
// serialized fields set by name, as the scene and its assets set them, runs frames until the
// opening has finished and the start mails have arrived, and prints what the game did.
using System;
using System.Collections.Generic;
using Coffee;
using Mail;
using Mail.ScriptableObjects;
using Plugins.ScriptableVariables;
using Plugins.ScriptableVariables.Generated.IncomingMail;
using SO;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;
using Utils;
using SceneResetHelper = Utils.SceneManagement.ResetHelper;

// Called before any other EngineHost call below, which create the assets, prefabs and resources
// and later step the frames.
EngineHost.Start();

// The selected locale and the string-table entries the mails read.
LocalizationSettings.SelectedLocale = LocalizationSettings.AddLocale("en-GB");
// The table name has to match the one Loc uses, or every LocalizedString below resolves against a
// table that does not exist.
var table = LocalizationSettings.AddTable("Desk", "en-GB");
table.AddEntry("player_signature", "Kind regards,\nJonas Berg");
table.AddEntry("mail_1_subject", "Welcome to the outbreak team");
table.AddEntry("mail_1_text", "Welcome aboard. The first reports are on your desk.");
table.AddEntry("reply_1_subject", "Re: Welcome to the outbreak team");
table.AddEntry("mail_2_subject", "First cases reported");
table.AddEntry("mail_2_text", "Two clinics report the same symptoms. Please find the link.");
table.AddEntry("reply_2_subject", "Re: First cases reported");
table.AddEntry("clue", "Sprouts from one farm");

// Assets: GameSettings and its variables are loaded before anything plays audio or reads settings.
var player = Asset<CharacterData>("Player", ("characterName", "Jonas Berg"), ("mail", "j.berg@health-office.example"), ("signature", Loc("player_signature")));
// One asset shared by GameSettings, the separator prefab and the DateManager, so all of them read
// the same date string.
var fullDate = Asset<StringVar>("FullDate");
var settings = Asset<GameSettings>("GameSettings",
    ("isDebugModeActive", Asset<BoolVar>("IsDebugModeActive")),
    ("autoCollectEvidences", Asset<BoolVar>("AutoCollectEvidences")),
    ("sendMailsDelayed", Asset<BoolVar>("SendMailsDelayed")),
    ("playerData", player),
    ("date", fullDate),
    ("dayNumber", Asset<IntVar>("DayNumber", ("runtimeValue", 1))),
    ("coffeeCounter", Asset<IntVar>("CoffeeCounter", ("runtimeValue", 5))),
    ("coffeeCounterTotal", Asset<IntVar>("CoffeeCounterTotal")),
    ("dayEndScreenDisplayed", Asset<BoolVar>("DayEndScreenDisplayed")),
    ("unseenMails", Asset<IncomingMailCollectionVar>("UnseenMails")),
    ("unansweredAngryMails", Asset<IncomingMailCollectionVar>("UnansweredAngryMails")),
    ("unansweredMails", Asset<IncomingMailCollectionVar>("UnansweredMails")),
    ("unseenAttachments", Asset<IncomingMailCollectionVar>("UnseenAttachments")));

// Both clues carry linkId 1, so EvidenceContainer.Initialize groups them into a single link with
// id 1 holding ClueFarm and ClueClinic.
var evidenceContainer = Asset<EvidenceContainer>("EvidenceContainer", ("evidences", new List<EvidenceData>
{
    Asset<EvidenceData>("ClueFarm", ("linkId", 1), ("evidenceID", 1), ("heading", Loc("clue"))),
    Asset<EvidenceData>("ClueClinic", ("linkId", 1), ("evidenceID", 2), ("heading", Loc("clue")))
}));

var sender = Asset<CharacterData>("Sender", ("characterName", "Dr. Mara Lind"), ("mail", "m.lind@health-office.example"));
// StartMail reads settings and sender, so the compiler only allows calling it after both are
// assigned. The list's count is also what the frame loop waits for.
var startMails = new List<IncomingMail> { StartMail(1), StartMail(2) };
var mailsContainer = Asset<MailsContainer>("MailsContainer");

// The same asset is bound into every inbox entry and into the mail display, so both work on one
// selected mail.
var selectedMail = Asset<IncomingMailVar>("SelectedMail");
var mailBubbleOpen = Asset<BoolVar>("MailBubbleOpen");
// The DateManager and the Inbox are bound to this one event asset.
var onDayEnded = Asset<EventVar>("OnDayEnded");
var onMailAddedToInbox = Asset<EventVar>("OnMailAddedToInbox");
var dayName = Asset<StringVar>("DayName");
var monthName = Asset<StringVar>("MonthName");
// Rises linearly from 0 to 1 and serves most animations; only the black-screen fade gets a falling
// curve.
var curve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

// Prefabs: an inbox entry and a day separator.
var entryPrefab = Prefab("InboxEntry");
var entryImage = entryPrefab.AddComponent<Image>();
// The button uses the entry's own Image as its target graphic.
entryPrefab.AddComponent<Button>().targetGraphic = entryImage;
var entryContainer = Child<RectTransform>(entryPrefab.transform, "Container");
var entry = entryPrefab.AddComponent<InboxEntry>();
Bind(entry, "selectedMail", selectedMail);
Bind(entry, "mailBubbleOpen", mailBubbleOpen);
// Field names are set by string, so each must match the component's serialized field name exactly,
// including case.
Fill(entry, ("subject", Child<TextMeshProUGUI>(entryContainer, "Subject")), ("sender", Child<TextMeshProUGUI>(entryContainer, "Sender")),
    ("icon", Child<Image>(entryContainer, "Icon")), ("container", entryContainer), ("newMarker", Child<Image>(entryContainer, "NewMarker").gameObject),
    ("selectedColor", new Color(0.8f, 0.9f, 1f)));

var separatorPrefab = Prefab("MailListSeparator");
var separator = separatorPrefab.AddComponent<MailListSeparator>();
Bind(separator, "dateVar", fullDate);
Fill(separator, ("arrow", Child<Image>(separatorPrefab.transform, "Arrow").gameObject), ("openBar", Child<Image>(separatorPrefab.transform, "OpenBar").gameObject),
    ("closedBar", Child<Image>(separatorPrefab.transform, "ClosedBar").gameObject), ("date", Child<TextMeshProUGUI>(separatorPrefab.transform, "Date")),
    ("animationTime", 0.3f), ("Animation", curve));

// The desk scene: built inactive, filled, then activated as the scene loader does.
var desk = new GameObject("Desk", typeof(RectTransform));
// Deactivated before any child is added, so components added below stay asleep until every field
// is filled. Activating at the end then wakes them all with their references set, as Unity does
// for an inactive hierarchy.
desk.SetActive(false);
var scene = desk.transform;

Fill(Child<GameManager>(scene, "GameManager"), ("container", evidenceContainer));
Fill(Child<SceneResetHelper>(scene, "ResetHelper"), ("mailsContainer", mailsContainer));

var dateManager = Child<DateManager>(scene, "DateManager");
Bind(dateManager, "onDayEnded", onDayEnded);
Bind(dateManager, "dayName", dayName);
Bind(dateManager, "monthName", monthName);
Bind(dateManager, "fullDate", fullDate);
// Day 2, month 5, year 2011 are the DateManager's starting values.
Bind(dateManager, "day", Asset<IntVar>("Day", ("runtimeValue", 2)));
Bind(dateManager, "month", Asset<IntVar>("Month", ("runtimeValue", 5)));
Bind(dateManager, "year", Asset<IntVar>("Year", ("runtimeValue", 2011)));

var inbox = Child<Inbox>(scene, "Inbox");
var inboxContent = Child<RectTransform>(inbox.transform, "Content");
Bind(inbox, "onDayEnded", onDayEnded);
Bind(inbox, "onMailAddedToInbox", onMailAddedToInbox);
Fill(inbox, ("startMails", startMails), ("content", inboxContent), ("entryPrefab", entryPrefab), ("separatorPrefab", separatorPrefab));

var display = Child<IncomingMailDisplay>(scene, "IncomingMailDisplay");
Bind(display, "selectedMail", selectedMail);
Fill(display, ("logo", Child<Image>(display.transform, "Logo")), ("subject", Child<TextMeshProUGUI>(display.transform, "Subject")),
    ("sender", Child<TextMeshProUGUI>(display.transform, "Sender")), ("date", Child<TextMeshProUGUI>(display.transform, "Date")),
    ("receiver", Child<TextMeshProUGUI>(display.transform, "Receiver")), ("text", Child<TextMeshProUGUI>(display.transform, "Text")),
    ("replyButton", Child<Button>(display.transform, "Reply")), ("closeIfReplyInactiveButton", Child<Button>(display.transform, "Close")),
    ("printAttachmentButton", Child<Button>(display.transform, "PrintAttachment")), ("scrollbar", Child<Scrollbar>(display.transform, "Scrollbar")),
    ("content", Child<RectTransform>(display.transform, "Content")));

var folder = Child<RectTransform>(scene, "WholeFolder");
var coverOutside = Child<RectTransform>(folder, "CoverOutside");
var coverInside = Child<RectTransform>(folder, "CoverInside");
// Starts hidden; the loop below treats the folder as open once the outer cover is hidden and this
// panel has turned to about 180 degrees.
coverInside.gameObject.SetActive(false);
var introPanel = Child<RectTransform>(scene, "IntroPanel").gameObject;
Fill(Child<GameStartAnimationDirector>(scene, "GameStartAnimationDirector"),
    ("EddiLogoFolder", Child<Image>(introPanel.transform, "LogoFolder")), ("EddiLogoShield", Child<Image>(introPanel.transform, "LogoShield")),
    ("EddiLogoText", Child<Image>(introPanel.transform, "LogoText")), ("MaxLogoSizeFactor", 1.5f), ("LogoFadeInTime", 0.5f), ("StayTime", 0.3f),
    ("LogoFadeAnim", curve), ("LogoScaleAnim", curve), ("BlackScreen", Child<Image>(introPanel.transform, "BlackScreen")),
    ("BlackScreenFadeOutTime", 0.4f), ("BlackScreenFadeAnim", AnimationCurve.Linear(0f, 1f, 1f, 0f)), ("WaitTillMoveTime", 0.1f),
    ("WholeFolder", folder), ("TargetPosition", new Vector3(0f, -40f, 0f)), ("MoveTime", 0.5f), ("MoveAnim", curve), ("WaitTillOpenTime", 0.3f),
    ("CoverOutsidePanel", coverOutside), ("CoverInsidePanel", coverInside), ("OpenTime", 0.4f), ("OpenFirstPartAnim", curve),
    ("OpenSecondPartAnim", curve), ("IntroPanel", introPanel));

// From here on, the components built above start running.
desk.SetActive(true);

// The frame loop, until the opening has finished and the start mails have arrived.
while (Time.time < 30f && (introPanel.activeSelf || coverOutside.gameObject.activeSelf || Mathf.Abs(coverInside.eulerAngles.y - 180f) > 0.5f
    || inboxContent.GetComponentsInChildren<InboxEntry>().Length < startMails.Count))
{
    EngineHost.Frame();
}

// Reports opened only when the inner cover is shown and the outer one hidden; both active, or both
// hidden, prints closed.
Console.WriteLine($"Opening finished after {Time.time:0.00} s: intro panel {(introPanel.activeSelf ? "shown" : "hidden")}, "
    + $"cover {(coverInside.gameObject.activeSelf && !coverOutside.gameObject.activeSelf ? "opened" : "closed")} ({coverInside.eulerAngles.y:0} degrees)");
Console.WriteLine("Inbox:");
// Enumerating a Transform walks its direct children in sibling order, so rows print as the inbox
// laid them out, separators included.
foreach (Transform row in inboxContent)
{
    if (row.TryGetComponent<MailListSeparator>(out var rowSeparator))
    {
        // EngineHost.Get reads a component's field by name, here the separator's date text.
        Console.WriteLine($"  --- {EngineHost.Get<TextMeshProUGUI>(rowSeparator, "date").text} ---");
    }
    else if (row.TryGetComponent<InboxEntry>(out var rowEntry))
    {
        Console.WriteLine($"  {EngineHost.Get<TextMeshProUGUI>(rowEntry, "subject").text}  (from {EngineHost.Get<TextMeshProUGUI>(rowEntry, "sender").text})");
    }
}
// These DateManager fields are writer properties, and Value is what the DateManager last wrote
// into them.
Console.WriteLine($"Date: {EngineHost.Get<StringWriter>(dateManager, "dayName").Value}, {EngineHost.Get<StringWriter>(dateManager, "monthName").Value}, "
    + $"{EngineHost.Get<StringWriter>(dateManager, "fullDate").Value}");

// Every key is looked up in the Desk table, which is filled at the top.
LocalizedString Loc(string key) => new LocalizedString("Desk", key);

// Sets each named field in turn and returns the target, so a call can sit inside another
// expression; with no pairs the target is returned unchanged.
T Fill<T>(T target, params (string field, object value)[] fields)
{
    foreach (var (field, value) in fields)
    {
        EngineHost.Set(target, field, value);
    }
    return target;
}

T Asset<T>(string name, params (string field, object value)[] fields) where T : ScriptableObject
{
    // Fields are filled before Load, so the asset is loaded with its values already set.
    var asset = Fill(EngineHost.CreateAsset<T>(name), fields);
    EngineHost.Load(asset);
    return asset;
}

// A reader, writer or event property inside a component, pointed at its variable as the inspector does.
void Bind(Component owner, string field, ScriptableObject variable)
{
    // Fetches the property object stored in the component's field and points its variable and
    // owner at the given asset and component.
    Fill(EngineHost.Get<object>(owner, field), ("variable", variable), ("owner", owner));
}

GameObject Prefab(string name)
{
    var prefab = EngineHost.CreatePrefab(name);
    // Every prefab root gets a 400 by 60 RectTransform.
    prefab.AddComponent<RectTransform>().sizeDelta = new Vector2(400f, 60f);
    return prefab;
}

T Child<T>(Transform parent, string name) where T : Component
{
    var go = new GameObject(name, typeof(RectTransform));
    // Passing false keeps the new object's local position, rotation and scale instead of its world
    // ones. The component is only added after parenting, so under the inactive desk it stays
    // asleep.
    go.transform.SetParent(parent, false);
    return go.AddComponent<T>();
}

// A start mail and its reply, placed under the Resources path the MailsContainer loads.
IncomingMail StartMail(int n)
{
    // The reply's answer has a subject but an empty field-content array; for n = 1 the subject key
    // is reply_1_subject.
    var answer = Fill(new DragAndDropAnswer(), ("subject", Loc($"reply_{n}_subject")), ("answerFieldContents", new AnswerFieldContent[0]));
    // For n = 1 this makes the asset Reply1, which StartMail1 names as its outgoing mail.
    var reply = Asset<OutgoingMail>($"Reply{n}", ("gameSettings", settings), ("answers", new List<IAnswer> { answer }));
    var mail = Asset<IncomingMail>($"StartMail{n}", ("gameSettings", settings), ("characterData", sender), ("subject", Loc($"mail_{n}_subject")),
        ("text", Loc($"mail_{n}_text")), ("hasAnswer", true), ("outgoingMail", reply));
    // Both the mail and its reply go under the Mails resource path.
    EngineHost.AddResource("Mails", mail);
    EngineHost.AddResource("Mails", reply);
    return mail;
}
