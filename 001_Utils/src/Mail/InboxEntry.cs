/*
 * Drives one row of the mail list. It shows the mail's icon, subject, sender and status sprites,
 * highlights itself while its mail is selected, and slides in from the left on Start. Setup must
 * run right after instantiation, because it stores the mail that the click handler, the highlight
 * check and OnDestroy all use. A click selects the mail and opens the bubble, or toggles the
 * bubble if the mail is already selected.
 */
using DG.Tweening;
using Plugins.ScriptableVariables;
using Plugins.ScriptableVariables.Generated.IncomingMail;
using Mail.ScriptableObjects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Mail
{
	public class InboxEntry : MonoBehaviour
	{
		[Header("Variables")]
		[SerializeField] private IncomingMailWriter selectedMail;
		[SerializeField] private BoolWriter mailBubbleOpen;
		[Header("References")]
		[SerializeField] private Image attachmentPrompt;
		[SerializeField] private Image answeredPrompt;
		[SerializeField] private TextMeshProUGUI subject;
		[SerializeField] private TextMeshProUGUI sender;
		[SerializeField] private Image icon;
		[SerializeField] private RectTransform container;
		[Header("Pictures")]
		[SerializeField] private Sprite attachmentOpenedSprite;
		[SerializeField] private Sprite mailAnsweredSprite;
		[Header("Highlighting")]
		[SerializeField] private Color selectedColor;
		[SerializeField] private GameObject newMarker;

		private Color defaultColor;
		private bool CurrentlySelected => selectedMail.Value == incomingMail;
		private IncomingMail incomingMail;
		private Button button;

		private void Awake()
		{
			button = GetComponent<Button>();
			defaultColor = button.image.color;
		}

		private void Start()
		{
			selectedMail.AutoBindListener(() => RefreshBackground(CurrentlySelected), ScriptableVarUtils.AutoBindingMode.ENABLE_DISABLE, ScriptableVarUtils.CallMode.ON_ENABLE);
			button.onClick.AddListener(Select);
			Vector2 rowSize = ((RectTransform) transform).sizeDelta;
			// From combined with SetRelative starts the container one row width to the left and
			// eases it back into place over 0.3 s with a slight overshoot.
			container.DOLocalMoveX(-rowSize.x, 0.3f).From().SetRelative().SetEase(Ease.OutBack);
		}

		private void OnDestroy()
		{
			// Removing a handler that was never added does nothing for C# events, so all three can
			// be removed whatever Setup subscribed.
			incomingMail.onSeenChanged -= SetNewMarker;
			incomingMail.onAnsweredChanged -= SetAnsweredImage;
			incomingMail.onPrintedChanged -= SetAttachmentImage;
		}

		public void Setup(IncomingMail mail)
		{
			incomingMail = mail;
			SetupUi(mail);
			incomingMail.onSeenChanged += SetNewMarker;
		}

		private void Select()
		{
			if (CurrentlySelected)
			{
				mailBubbleOpen.Value = !mailBubbleOpen.Value;
				return;
			}
			selectedMail.Value = incomingMail;
			mailBubbleOpen.Value = true;
		}

		private void RefreshBackground(bool highlight)
		{
			button.image.color = highlight ? selectedColor : defaultColor;
		}

		private void SetNewMarker(bool seen)
		{
			// Only a change to seen has an effect: the marker is hidden and the text unbolded, and
			// nothing here shows it again.
			if (!seen)
			{
				return;
			}
			newMarker.SetActive(false);
			subject.fontStyle = FontStyles.Normal;
			sender.fontStyle = FontStyles.Normal;
		}

		private void SetupUi(IncomingMail mail)
		{
			SetUpAttachment(mail);
			SetUpAnswered(mail);
			newMarker.SetActive(!mail.Seen);
			icon.sprite = mail.Icon;
			subject.text = mail.CurrentSubject;
			sender.text = mail.Sender;
		}

		private void SetUpAnswered(IncomingMail mail)
		{
			// A mail without an answer is passed true and starts with the answered sprite; a mail
			// with an answer starts plain and listens for changes.
			SetAnsweredImage(!mail.HasAnswer);
			if (mail.HasAnswer)
			{
				mail.onAnsweredChanged += SetAnsweredImage;
			}
		}

		private void SetUpAttachment(IncomingMail mail)
		{
			// In the same way, a mail without an attachment shows the opened sprite at once.
			SetAttachmentImage(!mail.hasAttachment);
			if (mail.hasAttachment)
			{
				mail.onPrintedChanged += SetAttachmentImage;
			}
		}

		private void SetAttachmentImage(bool printed)
		{
			// The prompt images are optional, so rows without them skip the update.
			if (attachmentPrompt == null)
			{
				return;
			}
			attachmentPrompt.overrideSprite = printed ? attachmentOpenedSprite : null;
		}

		private void SetAnsweredImage(bool answered)
		{
			if (answeredPrompt == null)
			{
				return;
			}
			answeredPrompt.overrideSprite = answered ? mailAnsweredSprite : null;
		}
	}
}
